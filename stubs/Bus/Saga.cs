// Stand-in for the maker's dalrimex.Bus library (namespaces dalrimex.Bus.Saga, .Saga.Contracts,
// .Saga.Persistence.Base and .Saga.Services), which no registry serves: only the members this
// project's code uses.
using dalrimex.Bus.Contracts;
using MassTransit;

namespace dalrimex.Bus.Saga
{
    /// <summary>Base of the GetAll responses: the list of every entity, empty to begin with.</summary>
    public abstract record EntityResponseGetAllBase<T> : IDataMessage<T>
    {
        public IList<T> Data { get; set; } = new List<T>();
    }

    /// <summary>
    /// Base of the saga activities: Execute hands on to the next behavior, and so does Faulted.
    /// </summary>
    public abstract class ActivityBase<TInstance, TData> : IStateMachineActivity<TInstance, TData>
        where TInstance : class, SagaStateMachineInstance
        where TData : class
    {
        public virtual Task Execute(BehaviorContext<TInstance, TData> context, IBehavior<TInstance, TData> next)
            => next.Execute(context);

        public virtual Task Faulted<TException>(BehaviorExceptionContext<TInstance, TData, TException> context,
            IBehavior<TInstance, TData> next) where TException : Exception
            => next.Faulted(context);

        public void Probe(ProbeContext context) => context.CreateScope(GetType().Name);

        public void Accept(StateMachineVisitor visitor) => visitor.Visit(this);
    }
}

namespace dalrimex.Bus.Saga.Contracts
{
    /// <summary>Tells that a service is up; each service derives its own.</summary>
    public record IsUpCommand;
}

namespace dalrimex.Bus.Saga.Persistence.Base
{
    /// <summary>The state of a saga instance.</summary>
    public class SagaState : SagaStateMachineInstance
    {
        public Guid CorrelationId { get; set; }
        public string? CurrentState { get; set; }
    }
}

namespace dalrimex.Bus.Saga.Services
{
    /// <summary>What a consumer is handed of the saga's bus; the consumers here use nothing of it.</summary>
    public class SagaBusContext
    {
    }
}
