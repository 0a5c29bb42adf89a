/*
 * Saga activity for a ClientGetAll response: it adds or updates the response's clients through the
 * client consumer service, then runs the base activity with the same context and next behavior,
 * and returns the inserted and updated clients.
 */
using dalrimex.Agency.Core.Bus.Replication.Clients;
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Bus.Saga;
using dalrimex.Bus.Saga.Persistence.Base;
using MassTransit;

namespace dalrimex.Agency.Core.Bus.Saga.Clients;

public class ClientGetAllActivityBase : ActivityBase<SagaState, ClientGetAll.Response>
{
    private readonly IClientConsumerService _consumerService;
    public ClientGetAllActivityBase(IClientConsumerService consumerService)
    {
        _consumerService = consumerService;
    }

    public override async Task<(IEnumerable<IClient> entitiesInserted, IEnumerable<IClient> entitiesUpdated)> Execute(BehaviorContext<SagaState, ClientGetAll.Response> context, IBehavior<SagaState, ClientGetAll.Response> next)
    {
        // The upsert comes first, so the base step runs only after it completes without throwing.
        var (entitiesInserted, entitiesUpdated) = await _consumerService.AddOrUpdateRangeAsync<ClientGetAll.Response, ClientGetAll.Data>(context.Message, context.CancellationToken);
        await base.Execute(context, next);

        return (entitiesInserted, entitiesUpdated);
    }
}
