/*
 * Handles client replication events from MassTransit by passing each message to an
 * IClientConsumerService through the shared MessageConsumerBase.Consume wrapper. Created and
 * Updated both call AddOrUpdateAsync and yield the resulting IClient. Deleted passes only the
 * message Id to RemoveAsync and yields a bool. Each consumer hands its SagaBusContext to the base
 * class and forwards the consume context's cancellation token.
 */
using dalrimex.Agency.Core.Domain.Clients;
using dalrimex.Bus.Replication;
using dalrimex.Bus.Saga.Services;

namespace dalrimex.Agency.Core.Bus.Replication.Clients
    {
    /// <summary>
    /// Only a static container; the nested consumer classes carry all the behaviour.
    /// </summary>
    public static class ClientEventConsumerBase
        {
        #region Event Consumer
        public class Created : MessageConsumerBase<ClientEvent.Created, IClient>
            {
            private readonly IClientConsumerService _consumerService;

            public Created ( SagaBusContext sagaBusContext , IClientConsumerService consumerService ) : base(sagaBusContext)
                {
                _consumerService = consumerService;
                }

            public override Task<IClient?> Consume ( MassTransit.ConsumeContext<ClientEvent.Created> context )
                {
                // Calls the same AddOrUpdateAsync as Updated, so this consumer handles both events
                // identically.
                return base.Consume(context , ctx => _consumerService.AddOrUpdateAsync(ctx.Message , ctx.CancellationToken));
                }
            }

        public class Updated : MessageConsumerBase<ClientEvent.Updated, IClient>
            {
            private readonly IClientConsumerService _consumerService;

            public Updated ( SagaBusContext sagaBusContext , IClientConsumerService consumerService ) : base(sagaBusContext)
                {
                _consumerService = consumerService;
                }

            public override Task<IClient?> Consume ( MassTransit.ConsumeContext<ClientEvent.Updated> context )
                {
                return base.Consume(context , ctx => _consumerService.AddOrUpdateAsync(ctx.Message , ctx.CancellationToken));
                }
            }

        public class Deleted : MessageConsumerBase<ClientEvent.Deleted, bool>
            {
            private readonly IClientConsumerService _consumerService;

            public Deleted ( SagaBusContext sagaBusContext , IClientConsumerService consumerService ) : base(sagaBusContext)
                {
                _consumerService = consumerService;
                }

            public override Task<bool> Consume ( MassTransit.ConsumeContext<ClientEvent.Deleted> context )
                {
                // Only the Id is read here; other fields of the Deleted message are not passed on.
                return base.Consume(context , ctx => _consumerService.RemoveAsync(ctx.Message.Id , ctx.CancellationToken));
                }
            }
        #endregion
        }
    }
