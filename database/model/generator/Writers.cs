using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace ModelGenerator
{
    static partial class Program
    {
        static readonly XNamespace Csdl = "http://schemas.microsoft.com/ado/2009/11/edm";
        static readonly XNamespace Ssdl = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";
        static readonly XNamespace Msl = "http://schemas.microsoft.com/ado/2009/11/mapping/cs";
        static readonly XNamespace Ann = "http://schemas.microsoft.com/ado/2009/02/edm/annotation";
        static readonly XNamespace StoreNs = "http://schemas.microsoft.com/ado/2007/12/edm/EntityStoreSchemaGenerator";

        static IEnumerable<Ent> Sorted => Ents.Values.OrderBy(e => e.Root.SetName).ThenBy(e => e.Chain.Count()).ThenBy(e => e.Name);

        static void Save(XElement root, string path)
        {
            var doc = new XDocument(new XDeclaration("1.0", "utf-8", null), root);
            using (var w = new StreamWriter(path, false, new UTF8Encoding(false)))
                doc.Save(w);
        }

        static XElement CsdlProperty(XNamespace ns, Prop p)
        {
            var x = new XElement(ns + "Property", new XAttribute("Name", p.Name), new XAttribute("Type", Edm(p.Clr)), new XAttribute("Nullable", p.Nullable ? "true" : "false"));
            if (p.Clr == typeof(string)) { x.Add(new XAttribute("MaxLength", "Max"), new XAttribute("FixedLength", "false"), new XAttribute("Unicode", "true")); }
            else if (p.RowVersion) { x.Add(new XAttribute("MaxLength", "8"), new XAttribute("FixedLength", "true")); }
            else if (p.Clr == typeof(byte[])) { x.Add(new XAttribute("MaxLength", "Max"), new XAttribute("FixedLength", "false")); }
            else if (p.Clr == typeof(decimal)) { x.Add(new XAttribute("Precision", "18"), new XAttribute("Scale", "4")); }
            else if (p.Clr == typeof(DateTime)) { x.Add(new XAttribute("Precision", "3")); }
            if (p.Identity) x.Add(new XAttribute(Ann + "StoreGeneratedPattern", "Identity"));
            if (p.RowVersion) { x.Add(new XAttribute("ConcurrencyMode", "Fixed"), new XAttribute(Ann + "StoreGeneratedPattern", "Computed")); }
            return x;
        }

        static void WriteCsdl(string path)
        {
            var container = new XElement(Csdl + "EntityContainer", new XAttribute("Name", "MileLioEntities"), new XAttribute(Ann + "LazyLoadingEnabled", "false"));
            var schema = new XElement(Csdl + "Schema", new XAttribute("Namespace", "MileLioModel"), new XAttribute("Alias", "Self"),
                new XAttribute(Ann + "UseStrongSpatialTypes", "false"), new XAttribute(XNamespace.Xmlns + "annotation", Ann.NamespaceName), container);
            foreach (Ent e in Sorted.Where(x => x.Base == null))
                container.Add(new XElement(Csdl + "EntitySet", new XAttribute("Name", e.SetName), new XAttribute("EntityType", "MileLioModel." + e.Name)));
            foreach (Assoc a in Assocs)
                container.Add(new XElement(Csdl + "AssociationSet", new XAttribute("Name", a.Name), new XAttribute("Association", "MileLioModel." + a.Name),
                    new XElement(Csdl + "End", new XAttribute("Role", a.Role1), new XAttribute("EntitySet", a.E1.Root.SetName)),
                    new XElement(Csdl + "End", new XAttribute("Role", a.Role2), new XAttribute("EntitySet", a.E2.Root.SetName))));
            foreach (Function f in Functions)
                container.Add(f.CsdlImport());

            foreach (Ent e in Sorted)
            {
                var t = new XElement(Csdl + "EntityType", new XAttribute("Name", e.Name));
                if (e.Base != null) t.Add(new XAttribute("BaseType", "MileLioModel." + e.Base.Name));
                if (e.Clr.IsAbstract) t.Add(new XAttribute("Abstract", "true"));
                if (e.Base == null)
                    t.Add(new XElement(Csdl + "Key", e.Key.Select(k => new XElement(Csdl + "PropertyRef", new XAttribute("Name", k.Name)))));
                foreach (Prop p in e.Props) t.Add(CsdlProperty(Csdl, p));
                foreach (Nav n in e.Navs)
                {
                    Assoc a = n.Assoc;
                    bool from1 = a.N1 == n;
                    t.Add(new XElement(Csdl + "NavigationProperty", new XAttribute("Name", n.Name), new XAttribute("Relationship", "MileLioModel." + a.Name),
                        new XAttribute("FromRole", from1 ? a.Role1 : a.Role2), new XAttribute("ToRole", from1 ? a.Role2 : a.Role1)));
                }
                schema.Add(t);
            }
            foreach (Assoc a in Assocs)
            {
                var x = new XElement(Csdl + "Association", new XAttribute("Name", a.Name),
                    new XElement(Csdl + "End", new XAttribute("Type", "MileLioModel." + a.E1.Name), new XAttribute("Role", a.Role1), new XAttribute("Multiplicity", a.M1),
                        CascadeDeletes.Contains("FK_" + a.Name) ? new XElement(Csdl + "OnDelete", new XAttribute("Action", "Cascade")) : null),
                    new XElement(Csdl + "End", new XAttribute("Type", "MileLioModel." + a.E2.Name), new XAttribute("Role", a.Role2), new XAttribute("Multiplicity", a.M2)));
                if (a.Fk.Count > 0)
                    x.Add(new XElement(Csdl + "ReferentialConstraint",
                        new XElement(Csdl + "Principal", new XAttribute("Role", a.Role1), a.Fk.Select(f => new XElement(Csdl + "PropertyRef", new XAttribute("Name", f.Item1.Name)))),
                        new XElement(Csdl + "Dependent", new XAttribute("Role", a.Role2), a.Fk.Select(f => new XElement(Csdl + "PropertyRef", new XAttribute("Name", f.Item2.Name))))));
                schema.Add(x);
            }
            foreach (Type en in Ents.Values.SelectMany(e => e.Props).Select(p => p.Clr).Where(t => t.IsEnum).Distinct().OrderBy(t => t.Name))
            {
                var x = new XElement(Csdl + "EnumType", new XAttribute("Name", en.Name), new XAttribute("UnderlyingType", Edm(Enum.GetUnderlyingType(en))));
                if (en.IsDefined(typeof(FlagsAttribute), false)) x.Add(new XAttribute("IsFlags", "true"));
                foreach (string n in Enum.GetNames(en))
                    x.Add(new XElement(Csdl + "Member", new XAttribute("Name", n), new XAttribute("Value", Convert.ToInt64(Enum.Parse(en, n)))));
                schema.Add(x);
            }
            foreach (Function f in Functions.Where(x => x.Result != null))
                schema.Add(f.CsdlComplexType());
            Save(schema, path);
        }

        /// <summary>The store entity types: the own table of each type, link tables, store objects.</summary>
        static IEnumerable<Tuple<string, List<Tuple<string, Prop>>, List<string>>> StoreTables()
        {
            foreach (Ent e in Sorted)
            {
                var cols = TableProps(e).Select(p => Tuple.Create(p.Column, p)).ToList();
                foreach (Assoc a in Assocs.Where(x => !x.ManyToMany && x.Fk.Count == 0 && x.E2 == e))
                    for (int i = 0; i < a.IndepCols.Count; i++)
                        cols.Add(Tuple.Create(a.IndepCols[i], new Prop { Name = a.IndepCols[i], Clr = a.E1.Key[i].Clr, Nullable = a.M1 != "1" }));
                yield return Tuple.Create(e.Table, cols, e.Key.Select(k => k.Column).ToList());
            }
            foreach (Assoc a in Assocs.Where(x => x.ManyToMany))
            {
                var cols = new List<Tuple<string, Prop>>();
                for (int i = 0; i < a.LinkCols1.Count; i++) cols.Add(Tuple.Create(a.LinkCols1[i], new Prop { Clr = a.E1.Key[i].Clr }));
                for (int i = 0; i < a.LinkCols2.Count; i++) cols.Add(Tuple.Create(a.LinkCols2[i], new Prop { Clr = a.E2.Key[i].Clr }));
                yield return Tuple.Create(a.LinkTable, cols, cols.Select(c => c.Item1).ToList());
            }
        }

        /// <summary>Store foreign keys: (name, dependent table, columns, principal table, columns, dependent nullable).</summary>
        static IEnumerable<Tuple<string, string, List<string>, string, List<string>, bool>> StoreForeignKeys()
        {
            foreach (Ent e in Sorted.Where(x => x.Base != null))
            {
                var cols = e.Key.Select(k => k.Column).ToList();
                yield return Tuple.Create("FK_" + e.Table + "_" + e.Base.Table, e.Table, cols, e.Base.Table, cols, false);
            }
            foreach (Assoc a in Assocs)
            {
                if (a.ManyToMany)
                {
                    yield return Tuple.Create("FK_" + a.LinkTable + "_" + a.E1.Table, a.LinkTable, a.LinkCols1, a.E1.Table, a.E1.Key.Select(k => k.Column).ToList(), false);
                    yield return Tuple.Create("FK_" + a.LinkTable + "_" + a.E2.Table + (a.E1 == a.E2 ? "1" : ""), a.LinkTable, a.LinkCols2, a.E2.Table, a.E2.Key.Select(k => k.Column).ToList(), false);
                }
                else if (a.Fk.Count > 0)
                {
                    Ent dep = a.Fk[0].Item2.Owner;
                    if (a.Fk.Any(f => f.Item2.Owner != dep)) { Notes.Add("ERROR: FK of " + a.Name + " spans tables"); continue; }
                    Ent prin = a.E1;
                    if (dep.StoreObjectOnly || prin.Root.StoreObjectOnly) continue;
                    yield return Tuple.Create("FK_" + a.Name, dep.Table, a.Fk.Select(f => f.Item2.Column).ToList(), prin.Table, a.Fk.Select(f => f.Item1.Column).ToList(), a.Fk.Any(f => f.Item2.Nullable));
                }
                else
                {
                    if (a.E2.Root.StoreObjectOnly || a.E1.Root.StoreObjectOnly) continue;
                    yield return Tuple.Create("FK_" + a.Name, a.E2.Table, a.IndepCols, a.E1.Table, a.E1.Key.Select(k => k.Column).ToList(), a.M1 != "1");
                }
            }
        }

        static void WriteSsdl(string path)
        {
            var container = new XElement(Ssdl + "EntityContainer", new XAttribute("Name", "MileLioModelStoreContainer"));
            var schema = new XElement(Ssdl + "Schema", new XAttribute("Namespace", "MileLioModel.Store"), new XAttribute("Alias", "Self"),
                new XAttribute("Provider", "System.Data.SqlClient"), new XAttribute("ProviderManifestToken", "2008"),
                new XAttribute(XNamespace.Xmlns + "store", StoreNs.NamespaceName), container);
            var views = new HashSet<string>(Ents.Values.Where(e => e.Base == null && e.StoreObjectOnly).Select(e => e.Table));
            foreach (var t in StoreTables())
            {
                container.Add(new XElement(Ssdl + "EntitySet", new XAttribute("Name", t.Item1), new XAttribute("EntityType", "Self." + t.Item1),
                    new XAttribute(StoreNs + "Type", views.Contains(t.Item1) && t.Item1.StartsWith("V") ? "Views" : "Tables"), new XAttribute("Schema", SchemaOf(t.Item1))));
                var x = new XElement(Ssdl + "EntityType", new XAttribute("Name", t.Item1),
                    new XElement(Ssdl + "Key", t.Item3.Select(k => new XElement(Ssdl + "PropertyRef", new XAttribute("Name", k)))));
                foreach (var c in t.Item2)
                {
                    Prop p = c.Item2;
                    bool key = t.Item3.Contains(c.Item1);
                    var px = new XElement(Ssdl + "Property", new XAttribute("Name", c.Item1), new XAttribute("Type", SqlServerType(p)),
                        new XAttribute("Nullable", key || !p.Nullable ? "false" : "true"));
                    if (p.Clr == typeof(decimal)) px.Add(new XAttribute("Precision", "18"), new XAttribute("Scale", "4"));
                    if (p.Identity && p.Owner != null && p.Owner.Table == t.Item1) px.Add(new XAttribute("StoreGeneratedPattern", "Identity"));
                    if (p.RowVersion) px.Add(new XAttribute("StoreGeneratedPattern", "Computed"));
                    x.Add(px);
                }
                schema.Add(x);
            }
            foreach (var fk in StoreForeignKeys())
            {
                string r1 = fk.Item4, r2 = fk.Item2 == fk.Item4 ? fk.Item2 + "1" : fk.Item2;
                container.Add(new XElement(Ssdl + "AssociationSet", new XAttribute("Name", fk.Item1), new XAttribute("Association", "Self." + fk.Item1),
                    new XElement(Ssdl + "End", new XAttribute("Role", r1), new XAttribute("EntitySet", fk.Item4)),
                    new XElement(Ssdl + "End", new XAttribute("Role", r2), new XAttribute("EntitySet", fk.Item2))));
                var depKey = StoreTables().First(t => t.Item1 == fk.Item2).Item3;
                bool pk = depKey.Count == fk.Item3.Count && depKey.All(fk.Item3.Contains);
                schema.Add(new XElement(Ssdl + "Association", new XAttribute("Name", fk.Item1),
                    new XElement(Ssdl + "End", new XAttribute("Role", r1), new XAttribute("Type", "Self." + fk.Item4), new XAttribute("Multiplicity", fk.Item6 ? "0..1" : "1"),
                        CascadeDeletes.Contains(fk.Item1) ? new XElement(Ssdl + "OnDelete", new XAttribute("Action", "Cascade")) : null),
                    new XElement(Ssdl + "End", new XAttribute("Role", r2), new XAttribute("Type", "Self." + fk.Item2), new XAttribute("Multiplicity", pk ? "0..1" : "*")),
                    new XElement(Ssdl + "ReferentialConstraint",
                        new XElement(Ssdl + "Principal", new XAttribute("Role", r1), fk.Item5.Select(c => new XElement(Ssdl + "PropertyRef", new XAttribute("Name", c)))),
                        new XElement(Ssdl + "Dependent", new XAttribute("Role", r2), fk.Item3.Select(c => new XElement(Ssdl + "PropertyRef", new XAttribute("Name", c)))))));
            }
            foreach (Function f in Functions)
                schema.Add(f.SsdlFunction());
            Save(schema, path);
        }

        static void WriteMsl(string path)
        {
            var ecm = new XElement(Msl + "EntityContainerMapping", new XAttribute("StorageEntityContainer", "MileLioModelStoreContainer"), new XAttribute("CdmEntityContainer", "MileLioEntities"));
            var mapping = new XElement(Msl + "Mapping", new XAttribute("Space", "C-S"), ecm);
            foreach (Ent r in Sorted.Where(x => x.Base == null))
            {
                var esm = new XElement(Msl + "EntitySetMapping", new XAttribute("Name", r.SetName));
                foreach (Ent e in Sorted.Where(x => x.Root == r))
                {
                    var frag = new XElement(Msl + "MappingFragment", new XAttribute("StoreEntitySet", e.Table));
                    foreach (Prop p in TableProps(e))
                        frag.Add(new XElement(Msl + "ScalarProperty", new XAttribute("Name", p.Name), new XAttribute("ColumnName", p.Column)));
                    esm.Add(new XElement(Msl + "EntityTypeMapping", new XAttribute("TypeName", "IsTypeOf(MileLioModel." + e.Name + ")"), frag));
                }
                ecm.Add(esm);
            }
            foreach (Assoc a in Assocs.Where(x => x.Fk.Count == 0))
            {
                var asm = new XElement(Msl + "AssociationSetMapping", new XAttribute("Name", a.Name), new XAttribute("TypeName", "MileLioModel." + a.Name),
                    new XAttribute("StoreEntitySet", a.ManyToMany ? a.LinkTable : a.E2.Table));
                var k1 = a.E1.Key; var k2 = a.E2.Key;
                asm.Add(new XElement(Msl + "EndProperty", new XAttribute("Name", a.Role1),
                    k1.Select((k, i) => new XElement(Msl + "ScalarProperty", new XAttribute("Name", k.Name), new XAttribute("ColumnName", a.ManyToMany ? a.LinkCols1[i] : a.IndepCols[i])))));
                asm.Add(new XElement(Msl + "EndProperty", new XAttribute("Name", a.Role2),
                    k2.Select((k, i) => new XElement(Msl + "ScalarProperty", new XAttribute("Name", k.Name), new XAttribute("ColumnName", a.ManyToMany ? a.LinkCols2[i] : k.Column)))));
                if (!a.ManyToMany && a.M1 != "1")
                    foreach (string c in a.IndepCols) asm.Add(new XElement(Msl + "Condition", new XAttribute("ColumnName", c), new XAttribute("IsNull", "false")));
                ecm.Add(asm);
            }
            foreach (Function f in Functions)
                ecm.Add(f.MslMapping());
            Save(mapping, path);
        }

        static readonly HashSet<string> PgReserved = new HashSet<string>(("all analyse analyze and any array as asc asymmetric both case cast check collate column constraint create " +
            "current_catalog current_date current_role current_time current_timestamp current_user default deferrable desc distinct do else end except false fetch for " +
            "foreign from grant group having in initially intersect into lateral leading limit localtime localtimestamp not null offset on only or order placing " +
            "primary references returning select session_user some symmetric table then to trailing true union unique user using variadic when where window with " +
            "authorization binary collation concurrently cross current_schema freeze full ilike inner is isnull join left like natural notnull outer overlaps right similar tablesample verbose").Split(' '));

        static string Q(string table) => SchemaOf(table) + "." + Pg(table);

        static string Pg(string name) => PgReserved.Contains(name.ToLowerInvariant()) ? "\"" + name.ToLowerInvariant() + "\"" : name;

        static string StableHash(string s)
        {
            uint h = 2166136261;
            foreach (char c in s) { h ^= c; h *= 16777619; }
            return (h % 100000000).ToString("D8");
        }

        const string BlockStart = "-- <generated: entity tables>";
        const string BlockEnd = "-- </generated: entity tables>";

        static void WriteDdl(string path)
        {
            var sb = new StringBuilder();
            sb.AppendLine(BlockStart);
            sb.AppendLine("-- Written by database/model/generator from the entity classes of 005; do not edit by hand.");
            var views = new HashSet<string>(Ents.Values.Where(e => e.Base == null && e.StoreObjectOnly).Select(e => e.Table));
            foreach (string schema in TableSchema.Values.Distinct().OrderBy(x => x))
                sb.AppendLine("CREATE SCHEMA IF NOT EXISTS " + schema + ";");
            var tables = StoreTables().Where(t => !views.Contains(t.Item1)).ToList();
            foreach (var t in tables)
            {
                sb.AppendLine();
                sb.AppendLine("CREATE TABLE " + Q(t.Item1) + " (");
                var lines = new List<string>();
                foreach (var c in t.Item2)
                {
                    Prop p = c.Item2;
                    bool key = t.Item3.Contains(c.Item1);
                    string line = "    " + Pg(c.Item1) + " " + PgType(p);
                    if (p.Identity && p.Owner != null && p.Owner.Table == t.Item1) line += " GENERATED BY DEFAULT AS IDENTITY";
                    if ((key || !p.Nullable) && !p.RowVersion) line += " NOT NULL";
                    lines.Add(line);
                }
                lines.Add("    CONSTRAINT PK_" + t.Item1 + " PRIMARY KEY (" + string.Join(", ", t.Item3.Select(Pg)) + ")");
                sb.AppendLine(string.Join(",\n", lines));
                sb.AppendLine(");");
                var rowVersion = t.Item2.FirstOrDefault(c => c.Item2.RowVersion);
                if (rowVersion != null)
                    sb.AppendLine("CREATE TRIGGER " + t.Item1 + "_rowversion BEFORE INSERT OR UPDATE ON " + Q(t.Item1) + " FOR EACH ROW EXECUTE FUNCTION dbo.set_rowversion" + (rowVersion.Item1 == "RowVersion" ? "_prop" : "") + "();");
            }
            sb.AppendLine();
            var names = new HashSet<string>(tables.Select(t => t.Item1));
            foreach (var fk in StoreForeignKeys())
            {
                if (!names.Contains(fk.Item2) || !names.Contains(fk.Item4)) continue;
                string n = fk.Item1.Length > 63 ? fk.Item1.Substring(0, 54) + "_" + StableHash(fk.Item1) : fk.Item1;
                sb.AppendLine("ALTER TABLE " + Q(fk.Item2) + " ADD CONSTRAINT " + n + " FOREIGN KEY (" + string.Join(", ", fk.Item3.Select(Pg)) + ") REFERENCES " +
                    Q(fk.Item4) + " (" + string.Join(", ", fk.Item5.Select(Pg)) + ")" + (CascadeDeletes.Contains(fk.Item1) ? " ON DELETE CASCADE" : "") + " DEFERRABLE INITIALLY IMMEDIATE;");
            }
            sb.AppendLine(BlockEnd);

            string block = sb.ToString().Replace("\r\n", "\n");
            string text = File.Exists(path) ? File.ReadAllText(path) : "CREATE SCHEMA IF NOT EXISTS dbo;\nSET search_path = dbo, public;\n\n" + BlockStart + "\n" + BlockEnd + "\n";
            int a = text.IndexOf(BlockStart), b = text.IndexOf(BlockEnd);
            if (a < 0 || b < 0) text = text.TrimEnd('\n') + "\n\n" + block;
            else text = text.Substring(0, a) + block + text.Substring(b + BlockEnd.Length).TrimStart('\r').TrimStart('\n');
            File.WriteAllText(path, text.Replace("\r\n", "\n"));
        }
    }
}
