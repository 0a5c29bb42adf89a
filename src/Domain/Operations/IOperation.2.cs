namespace dalrimex.Agency.Core.Domain.Operations
{
    using dalrimex.Core.Interfaces.Entity;

    /// <summary>
    /// Event is 0, so an unset nature reads as Event.
    /// </summary>
    public enum Nature
    {
        Event,
        Community,
        Project,
    }

    public interface IOperation : IExternalReference, IAuditable
    {
        Guid Id { get; set; }
        string Key { get; set; }
        string Reference { get; set; }
        string Name { get; set; }
        Nature Nature { get; set; }
        Guid ClientId { get; set; }
        string Culture { get; set; }
        string TimeZone { get; set; }
        string Domain { get; set; }
        /// <summary>
        /// Null means the operation has not been archived.
        /// </summary>
        DateTime? ArchivalDate { get; set; }
        /// <summary>
        /// Credit is a double while support time is an integer.
        /// </summary>
        double CreditUsed { get; set; }
        int SupportTimeUsed { get; set; }
    }
}
