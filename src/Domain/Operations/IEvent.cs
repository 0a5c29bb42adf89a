/*
 * An operation with start and end dates, place, city and country, and optional community and
 * reference-event identifiers.
 */
namespace dalrimex.Agency.Core.Domain.Operations
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IEvent : IOperation
    {
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
        Guid? CommunityId { get; set; }
        string Place { get; set; }
        string City { get; set; }
        string Country { get; set; }
        Guid? ReferenceEventId { get; set; }
    }
}
