/*
 * Auditable invoice record tied to a client by identifier and carrying a reference string.
 */
namespace dalrimex.Agency.Core.Domain.Invoices
{
    using dalrimex.Core.Interfaces.Entity;

    public interface IInvoice : IAuditable
    {
        Guid Id { get; set; }
        Guid ClientId { get; set; }
        string Reference { get; set; }
    }
}
