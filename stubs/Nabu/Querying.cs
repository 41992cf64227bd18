// Stand-in for the maker's data layer (Nabu.Data.Querying), which is not served: mappers, the
// Specification a filter builds, and the piece that applies a Specification to an IQueryable.

using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;

namespace Nabu.Data.Querying;

/// <summary>A model whose Mapper projects an entity into it inside the query.</summary>
public interface ISelectMapper<TEntity, TModel>
{
    Expression<Func<TEntity, TModel>> Mapper { get; }
}

/// <summary>A mapper that reads a context (the filter) set before the query is built.</summary>
public interface ISelectMapperWithContext<TEntity, TModel, TContext> : ISelectMapper<TEntity, TModel>
{
    TContext MapperContext { get; set; }
}

/// <summary>Criteria, includes, orderings and paging to apply to a query.</summary>
public class Specification<T> where T : class
{
    internal readonly List<Func<IQueryable<T>, IQueryable<T>>> Includes = [];
    internal readonly List<Func<IQueryable<T>, IQueryable<T>>> Orderings = [];

    public Expression<Func<T, bool>>? Criteria { get; set; }
    public int Take { get; set; }
    public int Skip { get; set; }
    public bool IsPagingEnabled { get; set; }

    public OrderedSpecification<T> OrderBy<TKey>(Expression<Func<T, TKey>> key, bool descending)
    {
        Orderings.Add(q => descending ? q.OrderByDescending(key) : q.OrderBy(key));
        return new OrderedSpecification<T>(this);
    }

    /// <summary>Loads a navigation with the entity; asNoTracking leaves what is loaded untracked.</summary>
    public Specification<T> Include<TProperty>(Expression<Func<T, TProperty>> navigation, bool asNoTracking)
    {
        Includes.Add(q => asNoTracking ? q.Include(navigation).AsNoTracking() : q.Include(navigation));
        return this;
    }
}

/// <summary>A specification already ordered, to which further orderings are added.</summary>
public class OrderedSpecification<T>(Specification<T> specification) where T : class
{
    public OrderedSpecification<T> ThenBy<TKey>(Expression<Func<T, TKey>> key, bool descending)
    {
        specification.Orderings.Add(q => descending
            ? ((IOrderedQueryable<T>)q).ThenByDescending(key)
            : ((IOrderedQueryable<T>)q).ThenBy(key));
        return this;
    }
}

public static class SpecificationEvaluator
{
    /// <summary>Applies criteria, includes, orderings, then paging when it is enabled.</summary>
    public static IQueryable<T> Apply<T>(this IQueryable<T> query, Specification<T> specification) where T : class
    {
        if (specification.Criteria != null)
            query = query.Where(specification.Criteria);
        foreach (var step in specification.Includes.Concat(specification.Orderings))
            query = step(query);
        return specification.IsPagingEnabled ? query.Skip(specification.Skip).Take(specification.Take) : query;
    }
}
