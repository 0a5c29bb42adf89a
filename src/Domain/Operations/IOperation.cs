/*
 * Declares the settable identity, locale, usage, schedule, location and invoicing properties of an
 * operation, extending IExternalReference.
 */
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Domain.Operations;

public partial interface IOperation : IExternalReference
{
    /// <summary>
    /// Data in OperationGetAll implements these members, so a member added here must also be added
    /// there and to its copy constructor.
    /// </summary>
    Guid Id { get; set; }
    Nature Nature { get; set; }
    string Key { get; set; }
    string Name { get; set; }

    Guid ClientId { get; set; }

    string Culture { get; set; }
    string TimeZone { get; set; }
    string Domain { get; set; }
    
    DateTime? ArchivalDate { get; set; }
    double CreditUsed { get; set; }
    int SupportTimeUsed { get; set; }
    
    DateTime? StartDate { get; set; }
    DateTime? EndDate { get; set; }
    
    Guid? CommunityId { get; set; }
    
    string Place { get; set; }
    string City { get; set; }
    string Country { get; set; }
    
    Guid? ReferenceEventId { get; set; }
    
    string IconUrl { get; set; }
    
    bool? CanBugBeInvoiced { get; set; }
}
