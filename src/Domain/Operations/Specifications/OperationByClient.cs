/*
 * Ardalis specification that keeps only operations whose ClientId equals the given client id.
 */
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Operations.Specifications;

public class OperationByClient 
    : Specification<IOperation>
{
    public OperationByClient(Guid clientId)
    {
        Query.Where(x => x.ClientId == clientId);
    }
}
