/*
 * Query helpers: AddIf adds filters only when a condition holds, and SumIfAny and MinIfAny give 0
 * or null on an empty source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace MileLio.Commons.Utils
{
    public static class LinqExtensions
    {
        /// <summary>Aplica los filtros sólo si se cumple la condición.</summary>
        public static IQueryable<T> AddIf<T>(this IQueryable<T> source, bool condition, params Expression<Func<T, bool>>[] predicates)
        {
            // Each predicate is added with its own Where, so they combine with AND; when condition
            // is false the source comes back unchanged.
            if (condition)
                foreach (var predicate in predicates)
                    source = source.Where(predicate);
            return source;
        }

        /// <summary>Suma, dando 0 si no hay elementos (también en consultas a la base de datos).</summary>
        public static decimal SumIfAny<T>(this IEnumerable<T> source, Func<T, decimal> selector)
        {
            // Any is checked first so Sum never sees an empty source; an in-memory sequence may
            // then be enumerated twice.
            return source.Any() ? source.Sum(selector) : 0;
        }

        public static double SumIfAny<T>(this IEnumerable<T> source, Func<T, double> selector)
        {
            return source.Any() ? source.Sum(selector) : 0;
        }

        public static decimal SumIfAny<T>(this IQueryable<T> source, Expression<Func<T, decimal>> selector)
        {
            // On a database query, Any and Sum each run as a separate query.
            return source.Any() ? source.Sum(selector) : 0;
        }

        public static double SumIfAny<T>(this IQueryable<T> source, Expression<Func<T, double>> selector)
        {
            return source.Any() ? source.Sum(selector) : 0;
        }

        /// <summary>Mínimo, dando null si no hay elementos.</summary>
        public static TResult? MinIfAny<T, TResult>(this IEnumerable<T> source, Func<T, TResult> selector) where TResult : struct
        {
            // Min over an empty sequence of a value type throws, so emptiness is checked first;
            // values {3, 1} give 1, and none give null.
            return source.Any() ? source.Min(selector) : (TResult?)null;
        }
    }
}
