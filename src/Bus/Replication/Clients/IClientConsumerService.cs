/*
 * Declares the asynchronous, cancellable contract for applying client messages: upsert of one
 * message that is itself a client, batch upsert from a data message whose items are clients, and
 * removal by identifier.
 */
namespace dalrimex.Agency.Core.Bus.Replication.Clients
{
    using Domain.Clients;
    using dalrimex.Bus.Contracts;

    public interface IClientConsumerService
    {
        Task<IClient> AddOrUpdateAsync<TMessage>(TMessage message, CancellationToken cancellationToken)
            where TMessage : IClient;

        Task<(IEnumerable<IClient>, IEnumerable<IClient>)>
            AddOrUpdateRangeAsync<TMessage, TData>(TMessage message, CancellationToken cancellationToken)
            where TMessage : IDataMessage<TData>
            where TData : IClient;

        Task<bool> RemoveAsync(Guid id, CancellationToken cancellationToken);
    }
}
