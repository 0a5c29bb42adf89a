/*
 * Builds an Ardalis specification that selects transactions with one given identifier or with any
 * identifier in a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Transactions.Specifications;

public class TransactionByIdSpec : Specification<ITransaction>
{
    public TransactionByIdSpec(Guid id)
    {
        Query.Where(x => x.Id == id);
    }

    public TransactionByIdSpec(IEnumerable<Guid> ids)
    {
        // Repeated ids change nothing; empty ids match nothing.
        Query.Where(x => ids.Contains(x.Id));
    }
}
