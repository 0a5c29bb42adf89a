/*
 * Builds an Ardalis specification that narrows licenses to a single identifier or to a set of
 * identifiers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ardalis.Specification;

namespace dalrimex.Agency.Core.Domain.Licenses.Specifications;

public class LicenseByIdSpec : Specification<ILicense>
{
    public LicenseByIdSpec(Guid id)
    {
        Query.Where(x => x.Id == id);
    }

    public LicenseByIdSpec(IEnumerable<Guid> ids)
    {
        // Duplicate ids are harmless; empty ids match nothing.
        Query.Where(x => ids.Contains(x.Id));
    }
}
