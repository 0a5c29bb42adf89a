/*
 * Saga activity for an OperationGetAll response: the operation consumer service adds or updates
 * the operations the response carries, then the base activity runs with the same context and next
 * behavior, and the inserted and updated collections are returned.
 */
using dalrimex.Agency.Core.Bus.Replication.Operations;
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Bus.Saga;
using dalrimex.Bus.Saga.Persistence.Base;
using MassTransit;

namespace dalrimex.Agency.Core.Bus.Saga.Operations;

public class OperationGetAllActivityBase : ActivityBase<SagaState, OperationGetAll.Response>
{
    private readonly IOperationConsumerService _consumerService;
    public OperationGetAllActivityBase(IOperationConsumerService consumerService)
    {
        _consumerService = consumerService;
    }

    public override async Task<(IEnumerable<IOperation> entitiesInserted, IEnumerable<IOperation> entitiesUpdated)> Execute(BehaviorContext<SagaState, OperationGetAll.Response> context, IBehavior<SagaState, OperationGetAll.Response> next)
    {
        // The context's cancellation token is passed to the upsert, and if the upsert throws,
        // base.Execute is never reached.
        var (entitiesInserted, entitiesUpdated) = await _consumerService.AddOrUpdateRangeAsync<OperationGetAll.Response, OperationGetAll.Data>(context.Message, context.CancellationToken);
        await base.Execute(context, next);

        return (entitiesInserted, entitiesUpdated);
    }
}
