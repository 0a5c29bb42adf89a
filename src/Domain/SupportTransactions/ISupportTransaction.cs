/*
 * Records a support-time movement for a client, optionally scoped to an operation and a platform
 * module version, typed as purchase, discount, regulation or invoicing, with a description.
 */
namespace dalrimex.Agency.Core.Domain.SupportTransactions
{
    using dalrimex.Core.Interfaces.Entity;

    public enum SupportTransactionType
    {
        Purchase = 0,
        Discount,
        Regulation,
        Invoicing
    }

    public interface ISupportTransaction : IAuditable
    {
        Guid Id { get; set; }
        Guid ClientId { get; set; }
        Guid? OperationId { get; set; }
        Guid? PlatformModuleVersionId { get; set; }
        SupportTransactionType Type { get; set; }
        int Time { get; set; }
        string Description { get; set; }
    }
}
