/*
 * Builds an Ardalis specification that restricts products to one identifier or to any identifier
 * in a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Products.Specifications;

public class ProductByIdSpec : Specification<IProduct>
{
    public ProductByIdSpec(Guid id)
    {
        Query.Where(x => x.Id == id);
    }

    public ProductByIdSpec(IEnumerable<Guid> ids)
    {
        // An empty ids set yields no product.
        Query.Where(x => ids.Contains(x.Id));
    }
}
