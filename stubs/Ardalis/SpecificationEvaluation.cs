// Stand-in for Ardalis.Specification.EntityFrameworkCore, which no registry serves here: only the
// member this project's code uses. It hands the criteria on to Ardalis.Specification's WhereEvaluator.
namespace Ardalis.Specification.EntityFrameworkCore;

public static class SpecificationQueryableExtensions
{
    /// <summary>Applies the specification's criteria to the query.</summary>
    public static IQueryable<T> WithSpecification<T>(this IQueryable<T> source, ISpecification<T> specification)
        where T : class
        => WhereEvaluator.Instance.GetQuery(source, specification);
}
