// Stand-in for the maker's dalrimex.Bus library (namespace dalrimex.Bus.Replication), which no
// registry serves: only the members this project's code uses.
using dalrimex.Bus.Saga.Services;
using MassTransit;

namespace dalrimex.Bus.Replication;

/// <summary>
/// Base of the replication consumers: each overrides Consume and runs its work through the
/// protected Consume, which returns the work's result.
/// </summary>
public abstract class MessageConsumerBase<TMessage, TResult> : IConsumer<TMessage>
    where TMessage : class
{
    protected readonly SagaBusContext SagaBusContext;

    protected MessageConsumerBase(SagaBusContext sagaBusContext)
    {
        SagaBusContext = sagaBusContext;
    }

    public abstract Task Consume(ConsumeContext<TMessage> context);

    protected Task<TResult> Consume(ConsumeContext<TMessage> context, Func<ConsumeContext<TMessage>, Task<TResult>> handler)
        => handler(context);
}
