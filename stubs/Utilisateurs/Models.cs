// Stand-in for the Utilisateurs models (Dravotra.Utilisateurs.Models), which belong to the maker and are
// not served: the validation marker and the grid filter contracts.

namespace Dravotra.Utilisateurs.Models
{
    /// <summary>A model validated with its DataAnnotations before it is written.</summary>
    public interface IValidable
    {
    }
}

namespace Dravotra.Utilisateurs.Models.Dto.Filters
{
    using BlazorParameter.Commons.Interfaces;

    /// <summary>A filter of a screen, which can be emptied or reset.</summary>
    public interface IFilterData
    {
        IFilterData GetNewFilterEmpty();
        void ReinitFilters();
    }

    public interface IFilterData<TEntity> : IFilterData, IFilter<TEntity> where TEntity : class
    {
    }

    /// <summary>Sorting and paging of a data grid.</summary>
    public abstract class ADataGridFilterData
    {
        /// <summary>The sorted column, then "desc" when descending (e.g. "Name desc").</summary>
        public string? OrderedBy { get; set; }

        public string? OrderField => OrderedBy?.Split(" ")[0].Replace("@", "");

        public bool IsOrderByDescending => OrderedBy?.Contains("desc") ?? false;

        public int PageSize { get; set; } = 10;

        public int Skip { get; set; }
    }
}
