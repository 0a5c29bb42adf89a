/*
 * Specification matching clients whose Id equals the given id.
 */
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Clients.Specifications;

public class ClientByIdSpec : Specification<IClient>
{
    public ClientByIdSpec(Guid id)
    {
        Query
            .Where(x => x.Id == id);
    }
}
