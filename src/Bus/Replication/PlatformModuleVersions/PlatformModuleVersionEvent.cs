/*
 * Defines message records that carry platform module version data: single-item Created, Updated
 * and Deleted shapes, plus Bulk wrappers that batch each of them through IDataMessage<T>. Created
 * and Updated carry the full IPlatformModuleVersion field set, while Deleted holds only the Id.
 */
using System;
using System.Collections.Generic;
using dalrimex.Agency.Core.Domain.PlatformModuleVersions;
using dalrimex.Bus.Contracts;

namespace dalrimex.Agency.Core.Bus.Replication.PlatformModuleVersions;

public static class PlatformModuleVersionEvent
{
    /// <summary>
    /// Version, CreatedBy and LastModifiedBy are required members, so object initializers must set
    /// them; the Guid, double and DateTime properties fall back to their defaults when omitted.
    /// </summary>
    public sealed record Created : IPlatformModuleVersion
    {
        public Guid Id { get; set; }
        public Guid PlatformId { get; set; }
        public Guid ModuleId { get; set; }
        public required string Version { get; set; }
        public double ActivationCost { get; set; }
        public required string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public required string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
    }

    /// <summary>
    /// Same shape as Created, but record equality also compares type, so an Updated never equals a
    /// Created with identical values.
    /// </summary>
    public sealed record Updated : IPlatformModuleVersion
    {
        public Guid Id { get; set; }
        public Guid PlatformId { get; set; }
        public Guid ModuleId { get; set; }
        public required string Version { get; set; }
        public double ActivationCost { get; set; }
        public required string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public required string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }
    }

    public sealed record Deleted
    {
        public Guid Id { get; set; }
    }

    public sealed record BulkCreated : IDataMessage<Created>
    {
        /// <summary>
        /// Starts as an empty list, so a new batch reads as zero items rather than null unless the
        /// setter replaces it.
        /// </summary>
        public IList<Created> Data { get; set; } = new List<Created>();
    }

    public sealed record BulkUpdated : IDataMessage<Updated>
    {
        public IList<Updated> Data { get; set; } = new List<Updated>();
    }

    public sealed record BulkDeleted : IDataMessage<Deleted>
    {
        public IList<Deleted> Data { get; set; } = new List<Deleted>();
    }
}
