using System;
using System.Collections.Generic;
using System.Linq;

namespace ModelGenerator
{
    static partial class Program
    {
        // Store names that the code's raw SQL spells otherwise than the naming rule: tables by type
        // (or many-to-many association) name, columns by "Type.Property".
        static readonly Dictionary<string, string> TableOverrides = new Dictionary<string, string>
        {
            // ProductoCommonMgr.SKUsPuntoDeVenta: Producto_Valores_Asignados(ID_PRODUCTO, id_valor_categoria), SKU_Valores_Asignados(ID_SKU, ...).
            { "Producto_ValoresCategoria", "Producto_Valores_Asignados" },
            { "SKU_Valores", "SKU_Valores_Asignados" },
            // FacturacionMgr.ImpresionYMora: Transactional.FacturaVencimiento (below).
            { "FacturaVencimiento", "FacturaVencimiento" },
        };
        // Foreign keys whose rows go with the row they point at: CommonFacade.DeleteInventario deletes the
        // stock-taking alone; StockCommonMgr.BorrarRemito deletes the note with its lines loaded;
        // BranchFacade.DeleteFacturaSuspendida/ReanudarFactura delete the suspended invoice with its lines (and their
        // applied promotions), payments and terms; PromocionesCommonMgr.DeletePromocionesGrupo deletes the group alone
        // (its members go with it, and with them their links to plans, financial promotions and excluded rules);
        // FacturacionCommonMgr.DeleteRecibo deletes the receipt with its payments loaded.
        static readonly HashSet<string> CascadeDeletes = new HashSet<string>
        {
            "FK_InventarioSKU_Inventario", "FK_RemitoLinea_Remito", "FK_FacturaLinea_Factura", "FK_PromocionAplicada_FacturaLinea",
            "FK_PromocionAplicada_Factura", "FK_FacturaMedioPago_Factura", "FK_Factura_TerminosPago", "FK_PromocionEnGrupo_PromocionesGrupo",
            "FK_Promocion_En_Grupo_Promocion_En_Grupo_Promocion_En_Grupo", "FK_Promocion_En_Grupo_Promocion_En_Grupo_Promocion_En_Grupo1",
            "FK_Plan_Pagos_Promocion_En_Grupo_Promocion_En_Grupo", "FK_Promocion_En_Grupo_Promocion_Financiera_Promocion_En_Grupo",
            "FK_ReciboMedioPago_Recibo",
        };
        static readonly Dictionary<string, string> ColumnOverrides = new Dictionary<string, string>
        {
            // BranchFacade.CAEsRecibosYCupones and EFacturaFacturante: Documento.ID_Sucursal_Emision, the branch that issued it.
            { "Documento.IDSucursal", "ID_Sucursal_Emision" },
            // ProductoCommonMgr.SKUsPuntoDeVenta: valor_categoria val ... val.ID_CATEGORIA_PRODUCTO.
            { "ValorCategoria.IDCategoria", "ID_Categoria_Producto" },
            // EFacturaFacturante: UPDATE CFE_DATA SET Estado=@Estado.
            { "CFEData.tEstado", "Estado" },
        };
        // Tables in another schema. FacturacionMgr.ImpresionYMora reads "select * from Transactional.FacturaVencimiento
        // WHERE IDFacturaVencimiento IN (...)" into FacturaVencimiento by ExecuteStoreQuery, which matches
        // columns to property names: its columns are named as the properties.
        static readonly Dictionary<string, string> SchemaOverrides = new Dictionary<string, string>
        {
            { "FacturaVencimiento", "Transactional" },
        };
        static readonly HashSet<string> PropertyNamedColumns = new HashSet<string> { "FacturaVencimiento" };

        static readonly Dictionary<string, string> TableSchema = new Dictionary<string, string>();
        static string SchemaOf(string table) => TableSchema.TryGetValue(table, out var s) ? s : "dbo";

        static void StoreNames()
        {
            foreach (Ent e in Ents.Values)
            {
                if (e.Base == null && e.StoreObjectOnly) e.Table = e.SetName;
                else if (!TableOverrides.TryGetValue(e.Name, out e.Table)) e.Table = Naming.Store(e.Name);
                if (SchemaOverrides.TryGetValue(e.Name, out var schema)) TableSchema[e.Table] = schema;
                foreach (Prop p in e.Props)
                    if (!ColumnOverrides.TryGetValue(e.Name + "." + p.Name, out p.Column))
                        p.Column = PropertyNamedColumns.Contains(e.Name) ? p.Name : Naming.Store(p.Name);
            }
            // Two properties that the rule gives one column name: the later one gets a "1".
            foreach (Ent e in Ents.Values)
            {
                var seen = new HashSet<string>();
                foreach (Prop p in TableProps(e))
                {
                    if (seen.Add(p.Column.ToLowerInvariant())) continue;
                    string c = p.Column + "1";
                    for (int i = 2; !seen.Add(c.ToLowerInvariant()); i++) c = p.Column + i;
                    Notes.Add($"column of {e.Name}.{p.Name} would repeat {p.Column}: it is {c}");
                    p.Column = c;
                }
            }
            // CUPON_PROMO, a table that the code writes, numbers its coupons itself.
            foreach (Ent e in Ents.Values.Where(x => x.Base == null))
            {
                var key = e.Key;
                bool keyIsFk = Assocs.Any(a => a.Fk.Any(f => f.Item2.IsKey && f.Item2.Owner == e));
                if (key.Count == 1 && (key[0].Clr == typeof(long) || key[0].Clr == typeof(int)) && !keyIsFk && (!e.StoreObjectOnly || e.Name == "CuponPromo"))
                    key[0].Identity = true;
            }
            foreach (var g in Ents.Values.GroupBy(e => e.Table.ToLowerInvariant()).Where(g => g.Count() > 1))
                Notes.Add("ERROR: two types in table " + g.Key + ": " + string.Join(", ", g.Select(e => e.Name)));

            // Independent associations: the key columns of end 1 in the table of end 2.
            foreach (Assoc a in Assocs.Where(x => !x.ManyToMany && x.Fk.Count == 0))
            {
                var taken = new HashSet<string>(Columns(a.E2).Select(c => c.ToLowerInvariant()));
                string stem = a.N2 != null ? a.N2.Name : a.E1.Name;
                foreach (Prop k in a.E1.Key)
                {
                    string col = a.E1.Key.Count == 1 ? "ID_" + Naming.Store(stem) : Naming.Store(stem) + "_" + k.Column;
                    if (taken.Contains(col.ToLowerInvariant())) col = col + "_Ref";
                    for (int i = 2; taken.Contains(col.ToLowerInvariant()); i++) col = col + i;
                    taken.Add(col.ToLowerInvariant());
                    a.IndepCols.Add(col);
                }
                Notes.Add($"independent association {a.Name}: column(s) {string.Join(", ", a.IndepCols)} in {a.E2.Table}");
            }
            // Many-to-many: a link table of both keys.
            foreach (Assoc a in Assocs.Where(x => x.ManyToMany))
            {
                a.LinkTable = TableOverrides.TryGetValue(a.Name, out var t) ? t : a.E1.Table + "_" + a.E2.Table;
                foreach (Prop k in a.E1.Key) a.LinkCols1.Add(k.Column);
                foreach (Prop k in a.E2.Key) a.LinkCols2.Add(a.LinkCols1.Contains(k.Column) ? k.Column + "_" + Naming.Store((a.N2 ?? a.N1).Name) : k.Column);
                Notes.Add($"many-to-many {a.E1.Name}.{a.N1.Name} / {a.E2.Name}.{a.N2?.Name}: link table {a.LinkTable}({string.Join(", ", a.LinkCols1.Concat(a.LinkCols2))})");
            }
        }

        /// <summary>The columns of the own table of e: the root key, then its declared properties.</summary>
        static IEnumerable<string> Columns(Ent e)
        {
            foreach (Prop p in TableProps(e)) yield return p.Column;
        }

        static IEnumerable<Prop> TableProps(Ent e)
        {
            if (e.Base != null)
                foreach (Prop k in e.Key) yield return k;
            foreach (Prop p in e.Props) yield return p;
        }

        static string Edm(Type t)
        {
            if (t.IsEnum) return "MileLioModel." + t.Name;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return "Boolean";
                case TypeCode.Byte: return "Byte";
                case TypeCode.Int16: return "Int16";
                case TypeCode.Int32: return "Int32";
                case TypeCode.Int64: return "Int64";
                case TypeCode.Decimal: return "Decimal";
                case TypeCode.Double: return "Double";
                case TypeCode.Single: return "Single";
                case TypeCode.String: return "String";
                case TypeCode.DateTime: return "DateTime";
            }
            if (t == typeof(byte[])) return "Binary";
            if (t == typeof(Guid)) return "Guid";
            if (t == typeof(TimeSpan)) return "Time";
            if (t == typeof(DateTimeOffset)) return "DateTimeOffset";
            throw new NotSupportedException(t.FullName);
        }

        static string SqlServerType(Prop p) => p.RowVersion ? "timestamp" : SqlServerType(p.Clr);

        static string SqlServerType(Type t)
        {
            if (t.IsEnum) t = Enum.GetUnderlyingType(t);
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return "bit";
                case TypeCode.Byte: return "tinyint";
                case TypeCode.Int16: return "smallint";
                case TypeCode.Int32: return "int";
                case TypeCode.Int64: return "bigint";
                case TypeCode.Decimal: return "decimal";
                case TypeCode.Double: return "float";
                case TypeCode.Single: return "real";
                case TypeCode.String: return "nvarchar(max)";
                case TypeCode.DateTime: return "datetime";
            }
            if (t == typeof(byte[])) return "varbinary(max)";
            if (t == typeof(Guid)) return "uniqueidentifier";
            if (t == typeof(TimeSpan)) return "time";
            if (t == typeof(DateTimeOffset)) return "datetimeoffset";
            throw new NotSupportedException(t.FullName);
        }

        static string PgType(Prop p)
        {
            if (p.RowVersion) return "bytea";
            Type t = p.Clr.IsEnum ? Enum.GetUnderlyingType(p.Clr) : p.Clr;
            switch (Type.GetTypeCode(t))
            {
                case TypeCode.Boolean: return "boolean";
                case TypeCode.Byte: return "tinyint";
                case TypeCode.Int16: return "smallint";
                case TypeCode.Int32: return "integer";
                case TypeCode.Int64: return "bigint";
                case TypeCode.Decimal: return "numeric(18,4)";
                case TypeCode.Double: return "double precision";
                case TypeCode.Single: return "real";
                case TypeCode.String: return "text";
                case TypeCode.DateTime: return "timestamp";
            }
            if (t == typeof(byte[])) return "bytea";
            if (t == typeof(Guid)) return "uuid";
            if (t == typeof(TimeSpan)) return "time";
            if (t == typeof(DateTimeOffset)) return "timestamptz";
            throw new NotSupportedException(t.FullName);
        }
    }
}
