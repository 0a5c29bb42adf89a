/*
 * Describes an auditable, externally referenced client with identity and names, a credit balance
 * with alert and blocking thresholds, a sales manager, and support time with its own blocking
 * threshold.
 */
namespace dalrimex.Agency.Core.Domain.Clients
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IClient : IExternalReference, IAuditable
    {
        Guid Id { get; set; }
        string Key { get; set; }
        string ShortName { get; set; }
        string FullName { get; set; }
        double Credit { get; set; }
        Guid SalesManagerId { get; set; }
        double LowCreditBalanceAlert { get; set; }
        double BlockingThreshold { get; set; }
        int SupportTime { get; set; }
        int SupportBlockingThreshold { get; set; }
    }
}
