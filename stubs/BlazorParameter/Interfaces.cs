// Stand-in for the maker's BlazorParameter.Commons.Interfaces (generic CRUD contracts), which are not served.

using System.Linq.Expressions;
using Nabu.Data.Querying;

namespace BlazorParameter.Commons.Interfaces;

/// <summary>A model read from the entity through its Mapper.</summary>
public interface IReadModel<TEntity, TModel> : ISelectMapper<TEntity, TModel>
{
}

/// <summary>A model that builds a new entity to store.</summary>
public interface ICreateModel<TEntity>
{
    Task<TEntity> GetEntity();
}

/// <summary>A model that writes its values onto the stored entity of the same Id.</summary>
public interface IUpdateModel<TEntity>
{
    string Id { get; }
    void EntityUpdater(TEntity entity);
}

/// <summary>A filter that builds the Specification selecting its entities.</summary>
public interface IFilter<TEntity> where TEntity : class
{
    Specification<TEntity> GetSpecification();
}

/// <summary>A model of a parameter screen: read, created and updated through the same class.</summary>
public abstract class AbstractParametrable<TEntity, TModel> : IReadModel<TEntity, TModel>, ICreateModel<TEntity>, IUpdateModel<TEntity>
{
    public abstract string Id { get; set; }
    public abstract Expression<Func<TEntity, TModel>> Mapper { get; }
    public abstract Task<TEntity> GetEntity();
    public abstract void EntityUpdater(TEntity entity);
}
