/*
 * Records a credit movement for a client, optionally tied to an operation and a platform module
 * version, with a transaction type, a credit amount and a description.
 */
namespace dalrimex.Agency.Core.Domain.Transactions
{
    using dalrimex.Core.Interfaces.Entity;

    public enum TransactionType
    {
        Purchase = 0,
        Discount,
        RightOfUse,
        Activation,
        Collection,
        Regulation,
    }

    public interface ITransaction : IAuditable
    {
        Guid Id { get; set; }
        Guid ClientId { get; set; }
        Guid? OperationId { get; set; }
        Guid? PlatformModuleVersionId { get; set; }
        TransactionType Type { get; set; }
        double CreditAmount { get; set; }
        string Description { get; set; }
    }
}
