/*
 * Auditable license belonging to a contract and optionally to an operation; the navigation variant
 * exposes the contract and a possibly null operation.
 */
namespace dalrimex.Agency.Core.Domain.Licenses
{
    using dalrimex.Core.Interfaces.Entity;

    public interface ILicense : IAuditable
    {
        Guid Id { get; set; }
        Guid ContractId { get; set; }
        Guid? OperationId { get; set; }
    }

    public interface ILicenseWithNavigation : ILicense
    {
        Contracts.IContractWithNavigation Contract { get; }
        Operations.IOperation? Operation { get; }
    }
}
