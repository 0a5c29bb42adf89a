/*
 * Declares the message records for two exchanges that fetch all items. IdsCommand is answered by
 * IdsResponse, whose items are Guid values. Command is answered by Response, whose items are Data
 * records. Both responses derive from EntityResponseGetAllBase with their item type, and the
 * commands carry no members. Data is a flat, mutable record that implements IOperation and
 * IAuditable, holding operation fields plus creation and modification audit fields.
 */
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Bus.Saga;
using dalrimex.Core.Interfaces.Entity;

namespace dalrimex.Agency.Core.Bus.Saga.Operations;

public static class OperationGetAll
{
    #region Ids Records

    /// <summary>
    /// Has no members, so it carries no input, and any two instances compare equal under record
    /// value equality.
    /// </summary>
    public sealed record IdsCommand
    {
        /// <summary>
        /// Serves as the record's copy constructor, which with expressions call; there is nothing
        /// to copy.
        /// </summary>
        private IdsCommand(IdsCommand original)
        {
        }

        public IdsCommand()
        {
        }
    }

    public sealed record IdsResponse : EntityResponseGetAllBase<Guid>
    {
        /// <summary>
        /// Chains to the base copy constructor so that a with copy also keeps whatever the base
        /// record holds.
        /// </summary>
        private IdsResponse(IdsResponse original)
            : base(original)
        {
        }

        public IdsResponse()
        {
        }
    }

    #endregion

    #region Records

    /// <summary>
    /// Like IdsCommand, it has no members, so every instance is equal to every other.
    /// </summary>
    public sealed record Command
    {
        private Command(Command original)
        {
        }

        public Command()
        {
        }
    }

    public sealed record Response : EntityResponseGetAllBase<Data>
    {
        private Response(Response original)
            : base(original)
        {
        }

        public Response()
        {
        }
    }

    public sealed record Data : IOperation, IAuditable
    {
        #region Constructors

        /// <summary>
        /// Replaces the synthesized copy constructor used by with expressions, so all 26 properties
        /// are copied by hand; a property added to Data but not assigned here comes out as its
        /// default in any copy.
        /// </summary>
        private Data(Data original)
        {
            Id = original.Id;
            Nature = original.Nature;
            Key = original.Key;
            Reference = original.Reference;
            Name = original.Name;
            ClientId = original.ClientId;
            Culture = original.Culture;
            TimeZone = original.TimeZone;
            Domain = original.Domain;
            ArchivalDate = original.ArchivalDate;
            CreditUsed = original.CreditUsed;
            SupportTimeUsed = original.SupportTimeUsed;
            ExternalReference = original.ExternalReference;
            StartDate = original.StartDate;
            EndDate = original.EndDate;
            CommunityId = original.CommunityId;
            Place = original.Place;
            City = original.City;
            Country = original.Country;
            ReferenceEventId = original.ReferenceEventId;
            IconUrl = original.IconUrl;
            CanBugBeInvoiced = original.CanBugBeInvoiced;
            CreatedBy = original.CreatedBy;
            CreatedAt = original.CreatedAt;
            LastModifiedBy = original.LastModifiedBy;
            LastModifiedAt = original.LastModifiedAt;
        }

        /// <summary>
        /// Sets only these seven string properties to empty; the other properties keep the default
        /// of their type until assigned.
        /// </summary>
        public Data()
        {
            Key = string.Empty;
            Reference = string.Empty;
            Name = string.Empty;
            Culture = string.Empty;
            TimeZone = string.Empty;
            CreatedBy = string.Empty;
            LastModifiedBy = string.Empty;
        }

        #endregion

        #region Properties

        public Guid Id { get; set; }
        public Nature Nature { get; set; }
        public string Key { get; set; }
        public string Reference { get; set; }
        public string Name { get; set; }
        public Guid ClientId { get; set; }
        public string Culture { get; set; }
        public string TimeZone { get; set; }
        public string Domain { get; set; }
        public DateTime? ArchivalDate { get; set; }
        public double CreditUsed { get; set; }
        public int SupportTimeUsed { get; set; }
        public string? ExternalReference { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public Guid? CommunityId { get; set; }
        public string Place { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public Guid? ReferenceEventId { get; set; }
        public string IconUrl { get; set; }
        public bool? CanBugBeInvoiced { get; set; }
        public string CreatedBy { get; set; }
        public DateTime CreatedAt { get; set; }
        public string LastModifiedBy { get; set; }
        public DateTime LastModifiedAt { get; set; }

        #endregion
    }

    #endregion
}
