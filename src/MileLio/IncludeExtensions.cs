using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace MileLio
{
    /// <summary>
    /// Include with a lambda path, as the managers write it: an index into a collection, or its
    /// First/FirstOrDefault/ElementAt, steps into its elements, so x => x.Lineas[0].SKUEmpresa includes
    /// "Lineas.SKUEmpresa" (x => x.Lineas.Select(l => l.SKUEmpresa) gives the same path). In the
    /// root namespace, so the parts find it before Entity Framework's own Include.
    /// </summary>
    public static class IncludeExtensions
    {
        public static IQueryable<T> Include<T, TProperty>(this IQueryable<T> query, Expression<Func<T, TProperty>> path)
        {
            return QueryableExtensions.Include(query, IncludePath(path.Body));
        }

        static string IncludePath(Expression e)
        {
            switch (e)
            {
                case ParameterExpression _:
                    return "";
                case MemberExpression m:
                    string parent = IncludePath(m.Expression);
                    return parent.Length == 0 ? m.Member.Name : parent + "." + m.Member.Name;
                case MethodCallExpression c when c.Method.Name == "get_Item":
                    return IncludePath(c.Object);
                case MethodCallExpression c when (c.Method.Name == "First" || c.Method.Name == "FirstOrDefault") && c.Arguments.Count == 1:
                    return IncludePath(c.Arguments[0]);
                case MethodCallExpression c when c.Method.Name == "ElementAt" && c.Arguments.Count == 2:
                    return IncludePath(c.Arguments[0]);
                case MethodCallExpression c when c.Method.Name == "Select" && c.Arguments.Count == 2:
                    return IncludePath(c.Arguments[0]) + "." + IncludePath(((LambdaExpression)c.Arguments[1]).Body);
                case BinaryExpression b when b.NodeType == ExpressionType.ArrayIndex:
                    return IncludePath(b.Left);
                case UnaryExpression u when u.NodeType == ExpressionType.Convert || u.NodeType == ExpressionType.ConvertChecked:
                    return IncludePath(u.Operand);
            }
            throw new ArgumentException("The Include path must be made of navigation properties: " + e);
        }
    }
}
