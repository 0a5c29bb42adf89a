/*
 * Three record types describe client changes: Created and Updated carry the full client state
 * along with audit fields, and Deleted carries only the client Id. Created and Updated declare
 * identical members, so a consumer can tell them apart only by their type. Because they are
 * records, equality compares the runtime type and every property, so a Created and an Updated
 * holding the same values are still not equal.
 */
using System;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Replication.Clients;

/// <summary>
/// Event types published when a client entity changes.
/// </summary>
public static class ClientEvent
{
    /// <summary>Published when a new client is created.</summary>
    public sealed record Created : IClient, IExternalReference, IAuditable
    {
        /// <summary>
        /// Id is not marked required, so an initializer that omits it leaves it as Guid.Empty.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Key, ShortName and FullName are required, so an object initializer that omits any of
        /// them fails to compile.
        /// </summary>
        public required string Key { get; set; }
        public required string ShortName { get; set; }
        public required string FullName { get; set; }
        /// <summary>
        /// ExternalReference is the only string here that may be null.
        /// </summary>
        public string? ExternalReference { get; set; }
        public double Credit { get; set; }
        public Guid SalesManagerId { get; set; }
        public double LowCreditBalanceAlert { get; set; }
        public double BlockingThreshold { get; set; }
        public int SupportTime { get; set; }
        public int SupportBlockingThreshold { get; set; }
        /// <summary>
        /// The audit names default to an empty string rather than null when left unset.
        /// </summary>
        public string CreatedBy { get; set; } = string.Empty;
        /// <summary>
        /// If left unset, the audit timestamps stay at DateTime.MinValue.
        /// </summary>
        public DateTime CreatedAt { get; set; }
        public string LastModifiedBy { get; set; } = string.Empty;
        public DateTime LastModifiedAt { get; set; }
    }

    /// <summary>Published when an existing client is updated.</summary>
    public sealed record Updated : IClient, IExternalReference, IAuditable
    {
        /// <summary>
        /// Updated repeats Created's members one for one, so a field added to one record is not
        /// picked up by the other.
        /// </summary>
        public Guid Id { get; set; }
        public required string Key { get; set; }
        public required string ShortName { get; set; }
        public required string FullName { get; set; }
        public string? ExternalReference { get; set; }
        public double Credit { get; set; }
        public Guid SalesManagerId { get; set; }
        public double LowCreditBalanceAlert { get; set; }
        public double BlockingThreshold { get; set; }
        public int SupportTime { get; set; }
        public int SupportBlockingThreshold { get; set; }
        public string CreatedBy { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        public string LastModifiedBy { get; set; } = string.Empty;
        public DateTime LastModifiedAt { get; set; }
    }

    /// <summary>Published when a client is deleted.</summary>
    public sealed record Deleted
    {
        /// <summary>
        /// A deletion carries only the identifier, with no key, name or audit data.
        /// </summary>
        public Guid Id { get; set; }
    }
}
