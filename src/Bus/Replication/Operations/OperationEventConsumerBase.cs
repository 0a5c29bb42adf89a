/*
 * Declares three MassTransit consumers for operation replication events. Each one runs its work
 * through the shared base Consume and forwards the context's cancellation token to the service
 * call. Created and Updated both pass the whole message to AddOrUpdateAsync and return the
 * resulting operation. Deleted passes only the message Id to RemoveAsync and returns its boolean
 * result.
 */
using dalrimex.Agency.Core.Domain.Operations;
using dalrimex.Bus.Replication;
using dalrimex.Bus.Saga.Services;
using MassTransit;

namespace dalrimex.Agency.Core.Bus.Replication.Operations
{
    public static class OperationEventConsumerBase
    {
        /// <summary>
        /// The consumer service from the primary constructor is captured by the lambda that the
        /// base Consume invokes with the consume context.
        /// </summary>
        public class Created(SagaBusContext sagaBusContext, IOperationConsumerService consumerService)
            : MessageConsumerBase<OperationEvent.Created, IOperation>(sagaBusContext)
        {
            public override Task<IOperation> Consume(ConsumeContext<OperationEvent.Created> context)
                => base.Consume(context, ctx => consumerService.AddOrUpdateAsync(ctx.Message, ctx.CancellationToken));
        }

        public class Updated(SagaBusContext sagaBusContext, IOperationConsumerService consumerService)
            : MessageConsumerBase<OperationEvent.Updated, IOperation>(sagaBusContext)
        {
            public override Task<IOperation> Consume(ConsumeContext<OperationEvent.Updated> context)
                => base.Consume(context, ctx => consumerService.AddOrUpdateAsync(ctx.Message, ctx.CancellationToken));
        }

        /// <summary>
        /// Only the Id of the deleted message is used. The base result type is bool, matching what
        /// RemoveAsync returns.
        /// </summary>
        public class Deleted(SagaBusContext sagaBusContext, IOperationConsumerService consumerService)
            : MessageConsumerBase<OperationEvent.Deleted, bool>(sagaBusContext)
        {
            public override Task<bool> Consume(ConsumeContext<OperationEvent.Deleted> context)
                => base.Consume(context, ctx => consumerService.RemoveAsync(ctx.Message.Id, ctx.CancellationToken));
        }
    }
}
