// Stand-in for the maker's dalrimex.Bus library (namespace dalrimex.Bus.Contracts), which no registry
// serves: only the members this project's code uses.
using MassTransit;

namespace dalrimex.Bus.Contracts;

/// <summary>A message that carries a list of items.</summary>
public interface IDataMessage<T>
{
    IList<T> Data { get; set; }
}

/// <summary>An acknowledgement; a null ErrorMessage means success.</summary>
public interface IAck
{
    string? ErrorMessage { get; set; }
}

/// <summary>A message matched to another by its Guid correlation id.</summary>
public record CorrelatedByGuid : CorrelatedBy<Guid>
{
    public Guid CorrelationId { get; set; }
}
