/*
 * Builds an Ardalis specification that filters contracts down to one identifier or to any
 * identifier in a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Contracts.Specifications;

public class ContractByIdSpec : Specification<IContract>
{
    public ContractByIdSpec(Guid id)
    {
        Query.Where(x => x.Id == id);
    }

    public ContractByIdSpec(IEnumerable<Guid> ids)
    {
        // An empty ids set matches no contract.
        Query.Where(x => ids.Contains(x.Id));
    }
}
