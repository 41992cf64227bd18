// Stand-in for the maker's Hydra.LinQ helpers, which are not served.

using System.Linq.Expressions;

namespace Hydra.LinQ;

public static class LinQUtils
{
    /// <summary>ANDs two predicates into one lambda over a single parameter, translatable to SQL.</summary>
    public static Expression<Func<T, bool>> CombineWithAnd<T>(this Expression<Func<T, bool>> left, Expression<Func<T, bool>> right)
    {
        var parameter = left.Parameters[0];
        var body = new ParameterReplacer(right.Parameters[0], parameter).Visit(right.Body);
        return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(left.Body, body), parameter);
    }

    /// <summary>ANDs every predicate of the array, in order.</summary>
    public static Expression<Func<T, bool>> CombineWithAnd<T>(params Expression<Func<T, bool>>[] predicates)
        => predicates.Aggregate(CombineWithAnd);

    private class ParameterReplacer(ParameterExpression from, ParameterExpression to) : ExpressionVisitor
    {
        protected override Expression VisitParameter(ParameterExpression node) => node == from ? to : node;
    }
}
