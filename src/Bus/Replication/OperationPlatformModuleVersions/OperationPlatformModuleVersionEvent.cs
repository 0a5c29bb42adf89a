/*
 * Defines the Created and Updated event messages for the pairing of an operation with a platform
 * module version. Both carry the same mode, optional configuration strings and audit fields.
 * Because both implement the same two interfaces, code written against those interfaces can read
 * either event the same way.
 */
using dalrimex.Agency.Core.Domain.Modules;
using dalrimex.Agency.Core.Domain.OperationPlatformModuleVersions;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Replication.OperationPlatformModuleVersions
{
    public static class OperationPlatformModuleVersionEvent
    {
        /// <summary>
        /// As a sealed record, two instances with equal property values compare equal. CreatedBy
        /// and LastModifiedBy are required, so an object initializer that leaves either unset does
        /// not compile.
        /// </summary>
        public sealed record Created : IOperationPlatformModuleVersion, IAuditable
        {
            public Guid OperationId { get; set; }
            public Guid PlatformModuleVersionId { get; set; }
            public ModuleMode Mode { get; set; }
            /// <summary>
            /// Both configuration strings are nullable, so readers must handle their absence.
            /// </summary>
            public string? Configuration { get; set; }
            public string? ReplicationConfiguration { get; set; }
            public required string CreatedBy { get; set; }
            public DateTime CreatedAt { get; set; }
            public required string LastModifiedBy { get; set; }
            public DateTime LastModifiedAt { get; set; }
        }

        /// <summary>
        /// Same fields as Created. A separate message type lets the bus deliver an update to a
        /// different consumer than a creation.
        /// </summary>
        public sealed record Updated : IOperationPlatformModuleVersion, IAuditable
        {
            public Guid OperationId { get; set; }
            public Guid PlatformModuleVersionId { get; set; }
            public ModuleMode Mode { get; set; }
            public string? Configuration { get; set; }
            public string? ReplicationConfiguration { get; set; }
            public required string CreatedBy { get; set; }
            public DateTime CreatedAt { get; set; }
            public required string LastModifiedBy { get; set; }
            public DateTime LastModifiedAt { get; set; }
        }
    }
}
