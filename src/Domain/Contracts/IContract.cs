/*
 * Defines an auditable client contract with a name, a service level tier, and start and end dates,
 * plus a variant that exposes the owning client as a navigation property.
 */
namespace dalrimex.Agency.Core.Domain.Contracts
{
    using dalrimex.Core.Interfaces.Entity;

    public enum ClientServiceLevel
    {
        Essential,
        Plus,
        Premium
    }

    public interface IContract : IAuditable
    {
        Guid Id { get; set; }
        string Name { get; set; }
        Guid ClientId { get; set; }
        ClientServiceLevel ServiceLevel { get; set; }
        DateTime StartDate { get; set; }
        DateTime EndDate { get; set; }
    }

    public interface IContractWithNavigation : IContract
    {
        Clients.IClient Client { get; }
    }
}
