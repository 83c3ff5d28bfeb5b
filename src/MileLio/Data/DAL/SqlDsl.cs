using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MileLio.Data.DAL
{
    /// <summary>
    /// Markers of the raw-select filters: <c>SelectRaw&lt;T&gt;().Where(x =&gt; SqlDsl.Where(cond))</c>.
    /// Select(value).GroupBy(key) gives the rows of the query being filtered that share the value.
    /// </summary>
    public static class SqlDsl
    {
        [ThreadStatic] internal static IList Rows;

        public static bool Where(bool condition) => condition;

        public static SqlColumn Select(object value) => new SqlColumn(value, Rows);

        public static bool GT(this int count, int value) => count > value;
    }

    public class SqlColumn
    {
        private readonly object value;
        private readonly IList rows;

        internal SqlColumn(object value, IList rows)
        {
            this.value = value;
            this.rows = rows;
        }

        public IEnumerable<object> GroupBy(Func<dynamic, object> key) => rows.Cast<object>().Where(r => Equals(key(r), value));
    }

    /// <summary>Rows of a raw select; Where filters them with every row visible to SqlDsl.Select.</summary>
    public class RawQuery<T>
    {
        private readonly Func<IEnumerable<T>> source;

        public RawQuery(Func<IEnumerable<T>> source)
        {
            this.source = source;
        }

        public List<T> Where(Func<T, bool> predicate)
        {
            var rows = source().ToList();
            var previous = SqlDsl.Rows;
            SqlDsl.Rows = rows;
            try { return rows.Where(predicate).ToList(); }
            finally { SqlDsl.Rows = previous; }
        }
    }

    /// <summary>A page of results: Page counts from 1; a PageSize of 0 means no paging.</summary>
    public class PaginationBE
    {
        public int Page { get; set; }
        public int PageSize { get; set; }

        public IEnumerable<T> Apply<T>(IEnumerable<T> rows) =>
            PageSize <= 0 ? rows : rows.Skip(Math.Max(Page - 1, 0) * PageSize).Take(PageSize);
    }

    /// <summary>Paging of a DAL query.</summary>
    public class QueryParams : PaginationBE
    {
    }

    /// <summary>SKU filter of a DAL query: the product filter of the managers.</summary>
    public class SkuEmpresaQueryParams : MileLio.Common.BL.ParamObjects.ProductoFilterParam
    {
    }
}
