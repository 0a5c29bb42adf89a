/*
 * Declares the asynchronous, cancellable contract for applying operation messages: upsert of one
 * message that is itself an operation, batch upsert from a data message whose items are
 * operations, and removal by identifier.
 */
namespace dalrimex.Agency.Core.Bus.Replication.Operations
{
    using Domain.Operations;
    using dalrimex.Bus.Contracts;

    public interface IOperationConsumerService
    {
        Task<IOperation> AddOrUpdateAsync<TMessage>(TMessage message, CancellationToken cancellationToken)
            where TMessage : IOperation;

        Task<(IEnumerable<IOperation>, IEnumerable<IOperation>)> AddOrUpdateRangeAsync<TMessage, TData>(
            TMessage message, CancellationToken cancellationToken)
            where TMessage : IDataMessage<TData>
            where TData : IOperation;

        Task<bool> RemoveAsync(Guid id, CancellationToken cancellationToken);
    }
}
