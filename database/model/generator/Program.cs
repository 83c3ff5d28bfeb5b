/*
 * Generates an Entity Framework model (CSDL, SSDL and MSL) and a SQL script from the application's
 * compiled entity classes and their C# sources. Main locates the repository root, loads the built
 * assembly by reflection, and opens a Sources reader over src. It then runs BuildEntities,
 * BuildAssociations, StoreNames and BuildFunctions in that order, because each step reads the
 * static Ents, Assocs and Functions that the earlier steps fill, and the writers run last.
 * BuildEntities finds entity types from the CreateObjectSet calls in the source, widens that set
 * to base types, derived types and navigation targets, then reads each type's scalars, navigations
 * and keys. Anything that needs a human look goes into Notes, which is printed at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text.RegularExpressions;

namespace ModelGenerator
{
    /// <summary>
    /// Writes the EF model of MileLio (database/model/EFModel.csdl, .ssdl, .msl) and the entity
    /// tables of database/milelio.sql. Run from the repository root after building MileLio.csproj:
    /// mono database/model/generator/bin/Debug/net48/ModelGenerator.exe [repo root]
    /// </summary>
    static partial class Program
    {
        /// <summary>
        /// Root, Src and Asm are set by Main before any Build step runs, and every later step
        /// depends on them.
        /// </summary>
        static string Root;
        static Sources Src;
        static Assembly Asm;
        /// <summary>
        /// Keyed by CLR type; BuildEntities creates an entry for each entity type before any
        /// properties are read.
        /// </summary>
        static readonly Dictionary<Type, Ent> Ents = new Dictionary<Type, Ent>();
        static readonly List<Assoc> Assocs = new List<Assoc>();
        /// <summary>
        /// Messages collected by all steps and printed in order after the files are written;
        /// entries starting with ERROR or check: point at code the generator could not read as
        /// expected.
        /// </summary>
        static readonly List<string> Notes = new List<string>();

        static int Main(string[] args)
        {
            // The first argument is the root unless it starts with "--"; with no such argument the
            // current directory is used. "--list" anywhere in the arguments adds the List()
            // output.
            Root = Path.GetFullPath(args.Length > 0 && !args[0].StartsWith("--") ? args[0] : ".");
            if (!File.Exists(Path.Combine(Root, "MileLio.csproj")))
            {
                Console.Error.WriteLine("Run from the repository root, or give it as the argument.");
                return 1;
            }
            // Always loads the Debug net48 build output, so the project must be built in that
            // configuration first.
            string dll = Path.Combine(Root, "bin", "Debug", "net48", "MileLio.dll");
            Asm = Assembly.LoadFrom(dll);

            // Files the build leaves out (second copies) are not read.
            var removed = new HashSet<string>(Regex.Matches(File.ReadAllText(Path.Combine(Root, "MileLio.csproj")), @"<Compile Remove=""([^""*]+)""")
                .Cast<Match>().Select(m => m.Groups[1].Value));
            // Keeps only a directory named "src", so Sources reads that tree alone.
            var dirs = Directory.GetDirectories(Root).Select(Path.GetFileName).Where(d => d == "src").OrderBy(d => d).ToList();
            Src = new Sources(Root, dirs, removed);

            // The order matters: associations need the entities and their navigations, and the
            // writers need everything built before them.
            BuildEntities();
            BuildAssociations();
            StoreNames();
            BuildFunctions();

            string modelDir = Path.Combine(Root, "database", "model");
            Directory.CreateDirectory(modelDir);
            WriteCsdl(Path.Combine(modelDir, "EFModel.csdl"));
            WriteSsdl(Path.Combine(modelDir, "EFModel.ssdl"));
            WriteMsl(Path.Combine(modelDir, "EFModel.msl"));
            WriteDdl(Path.Combine(Root, "database", "milelio.sql"));

            foreach (string n in Notes)
                Console.WriteLine(n);
            if (args.Contains("--list"))
                List();
            // The set count is the number of root entity types, since only roots carry a set.
            Console.WriteLine($"{Ents.Count} entity types, {Ents.Values.Count(e => e.Base == null)} sets, {Assocs.Count} associations, {Functions.Count} functions.");
            return 0;
        }

        /// <summary>The procedures and the store objects that the model maps and milelio.sql must hold.</summary>
        static void List()
        {
            // Each function prints as its name and parameters with SQL Server types, with the mode
            // shown upper-case only when it is not In, then the result columns if any, then the
            // distinct callers.
            Console.WriteLine("## Function imports");
            foreach (Function f in Functions)
            {
                Console.WriteLine($"- {f.Name}({string.Join(", ", f.Params.Select(p => p.Name + " " + SqlServerType(p.Clr) + (p.Mode != "In" ? " " + p.Mode.ToUpper() : "")))})"
                    + (f.Result != null ? " -> " + f.Result.Name + "(" + string.Join(", ", f.ResultProps.Select(p => p.Name + " " + SqlServerType(Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType))) + ")" : "")
                    + "; called from " + string.Join(", ", f.Callers.Distinct()));
            }
            Console.WriteLine("## Store objects mapped but not created here");
            // Lists the root entities whose store objects the script does not create, ordered by
            // table, with their key columns and each table column's type and NOT NULL.
            foreach (Ent e in Ents.Values.Where(x => x.Base == null && x.StoreObjectOnly).OrderBy(x => x.Table))
                Console.WriteLine($"- {e.Table} (type {e.Name}, key {string.Join(", ", e.Key.Select(k => k.Column))}): " +
                    string.Join(", ", TableProps(e).Select(p => p.Column + " " + PgType(p) + (p.Nullable ? "" : " NOT NULL"))));
        }

        /// <summary>
        /// When some types fail to load, ReflectionTypeLoadException.Types holds null in their
        /// places; the remaining types are kept.
        /// </summary>
        static Type[] AsmTypes()
        {
            try { return Asm.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        static bool IsEntityClass(Type t)
        {
            // The interface is matched by name, not by type identity. A null type (such as the
            // BaseType of object) is simply not an entity.
            return t != null && t.IsClass && t.Namespace == "MileLio.Entities" && t.GetInterfaces().Any(i => i.Name == "IObjectWithChangeTracker");
        }

        /// <summary>Entity sets as the context creates them: CreateObjectSet&lt;T&gt;("Name").</summary>
        static void BuildEntities()
        {
            // Entity classes keyed by simple name, so set declarations and navigations can be
            // matched by name.
            var types = AsmTypes().Where(IsEntityClass).ToDictionary(t => t.Name);
            var sets = new Dictionary<string, string>(); // type -> set
            var setRx = new Regex(@"CreateObjectSet<(\w+)>\(""(\w+)""\)");
            var unnamedRx = new Regex(@"CreateObjectSet<(\w+)>\(\)");
            var unnamed = new List<string>();
            foreach (string text in Src.AllText)
            {
                foreach (Match m in setRx.Matches(text))
                {
                    // A type created under two set names is noted, and the last one read wins.
                    if (sets.TryGetValue(m.Groups[1].Value, out var other) && other != m.Groups[2].Value)
                        Notes.Add($"type {m.Groups[1].Value} is created in two sets: {other}, {m.Groups[2].Value}");
                    sets[m.Groups[1].Value] = m.Groups[2].Value;
                }
                foreach (Match m in unnamedRx.Matches(text))
                    unnamed.Add(m.Groups[1].Value);
            }

            var queue = new Queue<Type>();
            // The worklist enqueues each type once, because add ignores null and already-known
            // types, so the closure loop below terminates.
            Action<Type> add = t =>
            {
                if (t == null || Ents.ContainsKey(t)) return;
                Ents[t] = new Ent { Clr = t };
                queue.Enqueue(t);
            };
            foreach (var s in sets)
            {
                if (!types.TryGetValue(s.Key, out var t))
                {
                    Notes.Add($"set {s.Value}: type {s.Key} is not an entity class");
                    continue;
                }
                add(t);
            }
            foreach (string u in unnamed)
                if (types.TryGetValue(u, out var t)) add(t);

            // Base types, derived types and navigation targets join the model.
            while (queue.Count > 0)
            {
                Type t = queue.Dequeue();
                if (IsEntityClass(t.BaseType)) add(t.BaseType);
                foreach (Type d in types.Values.Where(x => x.BaseType == t)) add(d);
                foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    Type target = NavTarget(p, out _);
                    // Only DataMember navigations with a setter pull in their targets, the same
                    // filter ReadProperties applies.
                    if (target != null && p.IsDefined(typeof(DataMemberAttribute), false) && p.CanWrite && p.GetSetMethod(true) != null)
                        add(target);
                }
            }

            foreach (Ent e in Ents.Values)
            {
                // Base links are set only after the closure, so every base type already has its
                // Ent.
                if (IsEntityClass(e.Clr.BaseType)) { e.Base = Ents[e.Clr.BaseType]; e.Base.Derived.Add(e); }
            }
            foreach (Ent e in Ents.Values.Where(x => x.Base == null))
            {
                if (sets.TryGetValue(e.Name, out var set)) e.SetName = set;
                else
                {
                    // A root type with no set gets Name + "Set", which also makes it count as a
                    // table this script creates.
                    e.SetName = e.Name + "Set";
                    Notes.Add($"type {e.Name} has no set in the context; it gets the set {e.SetName}");
                }
                // True whenever the set name does not end in "Set". For example, "ClientesSet"
                // gives false (created here), while "VistaClientes" gives true (mapped only).
                e.StoreObjectOnly = !e.SetName.EndsWith("Set");
            }
            foreach (var s in sets)
                if (types.TryGetValue(s.Key, out var t) && Ents[t].Base != null)
                    Notes.Add($"set {s.Value} is created for the derived type {s.Key}");

            // Properties of every type are read before keys, since ReadKey looks properties up
            // with FindProp. Keys are read only on roots, because Ent.Key always reads from the
            // root.
            foreach (Ent e in Ents.Values) ReadProperties(e);
            foreach (Ent e in Ents.Values.Where(x => x.Base == null)) ReadKey(e);
        }

        /// <summary>The entity type a navigation property points at (collection element or reference).</summary>
        static Type NavTarget(PropertyInfo p, out bool isColl)
        {
            // A generic type with one type argument that is enumerable is a collection, and it
            // counts as a navigation only when its element is an entity class. Otherwise the
            // property's own type must be an entity class.
            isColl = false;
            Type t = TypeOf(p);
            if (t == null) return null;
            if (t.IsGenericType && t.GetGenericArguments().Length == 1 && typeof(System.Collections.IEnumerable).IsAssignableFrom(t))
            {
                Type el = t.GetGenericArguments()[0];
                if (IsEntityClass(el)) { isColl = true; return el; }
                return null;
            }
            return IsEntityClass(t) ? t : null;
        }

        /// <summary>The property's type, or null where it can't be loaded here (WPF types under Mono).</summary>
        static Type TypeOf(PropertyInfo p)
        {
            // Any failure to resolve the type gives null, and callers skip the property.
            try { return p.PropertyType; }
            catch (Exception) { return null; }
        }

        /// <summary>
        /// Besides these types, enums and Nullable&lt;T&gt; of any of them are also taken as
        /// scalars once unwrapped.
        /// </summary>
        static readonly HashSet<Type> Scalars = new HashSet<Type>
        {
            typeof(bool), typeof(byte), typeof(short), typeof(int), typeof(long), typeof(decimal), typeof(double),
            typeof(float), typeof(string), typeof(byte[]), typeof(DateTime), typeof(Guid), typeof(TimeSpan), typeof(DateTimeOffset)
        };

        // [DataMember] read/write scalars that are computed or kept by the client only (left out of the model).
        static readonly HashSet<string> Computed = new HashSet<string>
        {
            // An untracked auto-property that DocumentoCommonMgr.ReporteLayouts sets on layouts read from the database.
            "ReporteLayout.DesdeBD",
            // On any entity: the members that describe its key, serialised with a setter that does nothing.
            "ID", "IDPropertyName", "HasOnePropertyID",
        };

        static void ReadProperties(Ent e)
        {
            foreach (PropertyInfo p in e.Clr.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly).OrderBy(x => x.MetadataToken))
            {
                // Only read/write [DataMember] properties with a setter and no index parameters
                // become model members.
                if (!p.IsDefined(typeof(DataMemberAttribute), false) || !p.CanRead || !p.CanWrite || p.GetSetMethod(true) == null || p.GetIndexParameters().Length > 0)
                    continue;
                Type nav = NavTarget(p, out bool isColl);
                if (nav != null)
                {
                    // The closure in BuildEntities added every target that passes this filter, so
                    // Ents[nav] is there.
                    e.Navs.Add(new Nav { Owner = e, Name = p.Name, Target = Ents[nav], IsColl = isColl });
                    continue;
                }
                Type t = TypeOf(p);
                if (t == null) continue;
                Type under = Nullable.GetUnderlyingType(t);
                // Nullable<T> and every reference type, string and byte[] included, are nullable
                // until ReadKey clears it for key properties.
                bool nullable = under != null || !t.IsValueType;
                t = under ?? t;
                if (!Scalars.Contains(t) && !t.IsEnum)
                    continue;
                // Entries in Computed match either "Type.Member" or a bare member name on any
                // type.
                if (Computed.Contains(e.Name + "." + p.Name) || Computed.Contains(p.Name))
                {
                    Notes.Add($"left out (computed or client-only): {e.Name}.{p.Name}");
                    continue;
                }
                string text = Src.Property(e.Name, p.Name);
                // These checks only add notes; the property is still added to the model.
                if (text != null && !Regex.IsMatch(text, @"get\s*\{\s*return\s+(this\.)?_\w+\s*;\s*\}"))
                    Notes.Add($"check: {e.Name}.{p.Name} has a getter that is not a plain field read");
                if (text == null)
                    Notes.Add($"check: no source found for {e.Name}.{p.Name}");
                else if (!text.Contains("OnPropertyChanged") && !text.Contains("RecordOriginalValue"))
                    Notes.Add($"check: {e.Name}.{p.Name} is not change-tracked");
                // Only a byte[] property named RowVersion is marked as a row version.
                e.Props.Add(new Prop { Owner = e, Name = p.Name, Clr = t, Nullable = nullable, RowVersion = p.Name == "RowVersion" && t == typeof(byte[]) });
            }
        }

        /// <summary>
        /// Tries three sources in order: the static StaticIDPropertyName, then IDPropertyName read
        /// from a new instance, then the source text's "is part of the object's key" messages.
        /// Failures in the first two are swallowed. Those two give at most one name; the source
        /// scan can give a composite key.
        /// </summary>
        static void ReadKey(Ent e)
        {
            var keys = new List<string>();
            PropertyInfo sid = e.Clr.GetProperty("StaticIDPropertyName", BindingFlags.Public | BindingFlags.Static);
            if (sid != null)
            {
                try { keys.Add((string)sid.GetValue(null, null)); }
                catch { }
            }
            if (keys.Count == 0)
            {
                PropertyInfo iid = e.Clr.GetProperty("IDPropertyName", BindingFlags.Public | BindingFlags.Instance);
                if (iid != null)
                {
                    // Needs a public parameterless constructor; without one, the exception is
                    // swallowed and the scan below is used.
                    try { keys.Add((string)iid.GetValue(Activator.CreateInstance(e.Clr), null)); }
                    catch { }
                }
            }
            // A null name, or one that is not a property of the type, falls through to the source
            // scan.
            if (keys.Count == 0 || keys[0] == null || e.FindProp(keys[0]) == null)
            {
                keys.Clear();
                var rx = new Regex(@"The property '(\w+)' is part of the object's key");
                foreach (string m in Src.Of(e.Name))
                    foreach (Match k in rx.Matches(m))
                        if (!keys.Contains(k.Groups[1].Value) && e.FindProp(k.Groups[1].Value) != null)
                            keys.Add(k.Groups[1].Value);
                // Key order: declaration order of the properties.
                keys = keys.OrderBy(k => e.Props.FindIndex(p => p.Name == k)).ToList();
            }
            // A type with no key is reported as ERROR and left with no key property.
            if (keys.Count == 0)
            {
                Notes.Add($"ERROR: no key for {e.Name}");
                return;
            }
            foreach (string k in keys)
            {
                Prop p = e.FindProp(k);
                p.IsKey = true;
                // Key properties are never nullable, whatever their CLR type.
                p.Nullable = false;
            }
        }
    }
}
