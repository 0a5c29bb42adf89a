/*
 * Defines the records put on the bus when an operation changes. Created and Updated carry the
 * whole operation with its audit fields and implement IOperation and IAuditable, so code written
 * against those interfaces can read either one. Deleted carries only the Id. Being records, each
 * compares by value, so two messages with equal members are equal.
 */
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Replication.Operations;

/// <summary>
/// Event types published when an operation entity changes.
/// </summary>
public static class OperationEvent
{
    /// <summary>Published when a new operation is created.</summary>
    public sealed record Created : IOperation, IAuditable
    {
        /// <summary>
        /// Strings start as string.Empty and never as null, except ExternalReference; the nullable
        /// members stay null when a sender leaves them unset.
        /// </summary>
        public Guid Id { get; set; }
        /// <summary>
        /// Nature is the value the test context uses as the operation discriminator (Event,
        /// Community or Project), so it tells which kind of operation the other members describe.
        /// </summary>
        public Nature Nature { get; set; }
        public string Key { get; set; } = string.Empty;
        public string Reference { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public Guid ClientId { get; set; }
        public string Culture { get; set; } = string.Empty;
        public string TimeZone { get; set; } = string.Empty;
        public string Domain { get; set; } = string.Empty;
        public DateTime? ArchivalDate { get; set; }
        public double CreditUsed { get; set; }
        public int SupportTimeUsed { get; set; }
        public string? ExternalReference { get; set; }
        /// <summary>
        /// From StartDate to CanBugBeInvoiced the members belong to only some natures: IEvent
        /// re-declares the first seven and IProject the last two. They are nullable so that one
        /// record can carry an operation of any nature.
        /// </summary>
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Guid? CommunityId { get; set; }
        public string Place { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string Country { get; set; } = string.Empty;
        public Guid? ReferenceEventId { get; set; }
        public string IconUrl { get; set; } = string.Empty;
        public bool? CanBugBeInvoiced { get; set; }
        public string CreatedBy { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        public string LastModifiedBy { get; set; } = string.Empty;
        public DateTime LastModifiedAt { get; set; }
    }

    /// <summary>Published when an existing operation is updated; it mirrors Created.</summary>
    public sealed record Updated : IOperation, IAuditable
    {
        /// <summary>
        /// Updated declares the same members as Created, one for one; a field added to one record
        /// has to be added to the other, or updates and creations will carry different data.
        /// </summary>
        public Guid Id { get; set; }
        public Nature Nature { get; set; }
        public string Key { get; set; } = string.Empty;
        public string Reference { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public Guid ClientId { get; set; }
        public string Culture { get; set; } = string.Empty;
        public string TimeZone { get; set; } = string.Empty;
        public string Domain { get; set; } = string.Empty;
        public DateTime? ArchivalDate { get; set; }
        public double CreditUsed { get; set; }
        public int SupportTimeUsed { get; set; }
        public string? ExternalReference { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Guid? CommunityId { get; set; }
        public string Place { get; set; } = string.Empty;
        public string City { get; set; } = string.Empty;
        public string Country { get; set; } = string.Empty;
        public Guid? ReferenceEventId { get; set; }
        public string IconUrl { get; set; } = string.Empty;
        public bool? CanBugBeInvoiced { get; set; }
        public string CreatedBy { get; set; } = string.Empty;
        public DateTime CreatedAt { get; set; }
        public string LastModifiedBy { get; set; } = string.Empty;
        public DateTime LastModifiedAt { get; set; }
    }

    /// <summary>Published when an operation is deleted; it carries only the Id.</summary>
    public sealed record Deleted
    {
        /// <summary>
        /// Deleted implements neither IOperation nor IAuditable, so code that reads those
        /// interfaces cannot take it.
        /// </summary>
        public Guid Id { get; set; }
    }
}
