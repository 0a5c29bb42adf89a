/*
 * Ardalis specification that matches operations whose Id equals the given id.
 */
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Operations.Specifications;

public class OperationByIdSpec 
    : Specification<IOperation>
{
    public OperationByIdSpec(Guid id)
    {
        Query.Where(x => x.Id == id);
    }
}
