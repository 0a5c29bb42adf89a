/*
 * Builds an Ardalis specification filtering modules by one identifier or by membership in an
 * identifier set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Modules.Specifications;

public class ModuleByIdSpec : Specification<IModule>
{
    public ModuleByIdSpec(Guid id)
    {
        Query.Where(x => x.Id == id);
    }

    public ModuleByIdSpec(IEnumerable<Guid> ids)
    {
        // With an empty ids set, no module matches.
        Query.Where(x => ids.Contains(x.Id));
    }
}
