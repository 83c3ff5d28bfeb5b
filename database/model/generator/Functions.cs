/*
 * Collects the stored procedures the application calls and describes each as an Entity Framework
 * function import. BuildFunctions scans every .cs file under src/ for ExecuteStoreProcedure calls,
 * then reads the typed ExecuteFunction wrappers in the context's functions file, turning each call
 * site into a procedure name, a FunctionParam list and an optional result type. AddFunction merges
 * call sites by name and records each caller, and the merged set lands in Functions sorted by
 * name. Each Function then writes four pieces that all refer to the same Name: a CSDL
 * FunctionImport, a CSDL ComplexType for the result, an SSDL Function and an MSL
 * FunctionImportMapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;

namespace ModelGenerator
{
    /// <summary>
    /// One procedure parameter: its name as the procedure declares it, its CLR type, and its EDM
    /// mode.
    /// </summary>
    class FunctionParam
    {
        public string Name;
        public Type Clr;
        /// <summary>
        /// Holds only In, Out or InOut; BuildFunctions maps ParameterDirection onto these, and the
        /// writers copy the string as it stands.
        /// </summary>
        public string Mode = "In";
    }

    /// <summary>A stored procedure as a function import: SSDL Function, CSDL FunctionImport, MSL mapping.</summary>
    class Function
    {
        public string Name;
        public List<FunctionParam> Params = new List<FunctionParam>();
        public Type Result;          // complex result type (*_Result), or null
        /// <summary>
        /// Source locations that call the procedure, either "path:line" or the functions file
        /// followed by a method name; a caller can appear more than once, and List() prints them
        /// distinct.
        /// </summary>
        public List<string> Callers = new List<string>();

        /// <summary>
        /// The conceptual, store and mapping schema namespaces; each writer builds its elements in
        /// the one that matches its part of the model.
        /// </summary>
        static readonly XNamespace C = "http://schemas.microsoft.com/ado/2009/11/edm";
        static readonly XNamespace S = "http://schemas.microsoft.com/ado/2009/11/edm/ssdl";
        static readonly XNamespace M = "http://schemas.microsoft.com/ado/2009/11/mapping/cs";

        /// <summary>
        /// Public instance properties of Result that can be both read and written, ordered by
        /// metadata token so the columns come out in the same order on every run. Throws when
        /// Result is null, so MslMapping checks Result before using it.
        /// </summary>
        public IEnumerable<PropertyInfo> ResultProps =>
            Result.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite).OrderBy(p => p.MetadataToken);

        /// <summary>
        /// ReturnType is added only when there is a result type, as a collection of that complex
        /// type; parameters take EDM type names from EdmOf.
        /// </summary>
        public XElement CsdlImport()
        {
            var x = new XElement(C + "FunctionImport", new XAttribute("Name", Name));
            if (Result != null) x.Add(new XAttribute("ReturnType", "Collection(MileLioModel." + Result.Name + ")"));
            foreach (FunctionParam p in Params)
                x.Add(new XElement(C + "Parameter", new XAttribute("Name", p.Name), new XAttribute("Mode", p.Mode), new XAttribute("Type", Program.EdmOf(p.Clr))));
            return x;
        }

        /// <summary>
        /// Nullable&lt;T&gt; is unwrapped for the Type attribute, and Nullable is true for
        /// reference types and Nullable&lt;T&gt;. So int? gives int with Nullable true, string
        /// gives Nullable true, and int gives Nullable false. Decimals are fixed at precision 18,
        /// scale 4.
        /// </summary>
        public XElement CsdlComplexType()
        {
            var x = new XElement(C + "ComplexType", new XAttribute("Name", Result.Name));
            foreach (PropertyInfo p in ResultProps)
            {
                Type t = Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType;
                bool nullable = !p.PropertyType.IsValueType || Nullable.GetUnderlyingType(p.PropertyType) != null;
                var px = new XElement(C + "Property", new XAttribute("Name", p.Name), new XAttribute("Type", Program.EdmOf(t)), new XAttribute("Nullable", nullable ? "true" : "false"));
                if (t == typeof(decimal)) px.Add(new XAttribute("Precision", "18"), new XAttribute("Scale", "4"));
                x.Add(px);
            }
            return x;
        }

        /// <summary>
        /// Declares the store procedure in the dbo schema as non-composable, with each parameter
        /// typed by its SQL Server type name.
        /// </summary>
        public XElement SsdlFunction()
        {
            var x = new XElement(S + "Function", new XAttribute("Name", Name), new XAttribute("Aggregate", "false"), new XAttribute("BuiltIn", "false"),
                new XAttribute("NiladicFunction", "false"), new XAttribute("IsComposable", "false"), new XAttribute("ParameterTypeSemantics", "AllowImplicitConversion"),
                new XAttribute("Schema", "dbo"));
            foreach (FunctionParam p in Params)
                x.Add(new XElement(S + "Parameter", new XAttribute("Name", p.Name), new XAttribute("Type", Program.SqlTypeOf(p.Clr)), new XAttribute("Mode", p.Mode)));
            return x;
        }

        /// <summary>
        /// Binds the import to the store function of the same name. The result mapping pairs each
        /// result property with a column of the identical name, so the procedure's result columns
        /// must use the property names. The mapping is omitted when there is no result type or it
        /// has no mapped properties.
        /// </summary>
        public XElement MslMapping()
        {
            var x = new XElement(M + "FunctionImportMapping", new XAttribute("FunctionImportName", Name), new XAttribute("FunctionName", "MileLioModel.Store." + Name));
            if (Result != null && ResultProps.Any())
                x.Add(new XElement(M + "ResultMapping", new XElement(M + "ComplexTypeMapping", new XAttribute("TypeName", "MileLioModel." + Result.Name),
                    ResultProps.Select(p => new XElement(M + "ScalarProperty", new XAttribute("Name", p.Name), new XAttribute("ColumnName", p.Name))))));
            return x;
        }
    }

    static partial class Program
    {
        /// <summary>
        /// Filled once by BuildFunctions, sorted by name, and read afterwards by the writers and by
        /// List().
        /// </summary>
        static readonly List<Function> Functions = new List<Function>();

        /// <summary>
        /// Edm's type name with the model namespace prefix removed.
        /// </summary>
        public static string EdmOf(Type t) => Edm(t).Replace("MileLioModel.", "");
        public static string SqlTypeOf(Type t) => SqlServerType(t);

        /// <summary>
        /// From the opening parenthesis at index open, returns the text up to its matching closing
        /// parenthesis, tracking nesting depth. For example, t = "f(a(b),c) x" with open = 1
        /// returns "(a(b),c)". If the parenthesis never closes, it returns the rest of the string.
        /// </summary>
        static string Balanced(string t, int open)
        {
            int d = 0;
            for (int j = open; j < t.Length; j++)
            {
                if (t[j] == '(') d++;
                else if (t[j] == ')' && --d == 0) return t.Substring(open, j - open + 1);
            }
            return t.Substring(open);
        }

        /// <summary>
        /// Maps names of System.Data.DbType members to CLR types; a parameter whose DbType is not
        /// listed here is reported as an ERROR note and dropped.
        /// </summary>
        static readonly Dictionary<string, Type> DbTypes = new Dictionary<string, Type>
        {
            { "Int64", typeof(long) }, { "Int32", typeof(int) }, { "Int16", typeof(short) }, { "Byte", typeof(byte) }, { "Boolean", typeof(bool) },
            { "String", typeof(string) }, { "AnsiString", typeof(string) }, { "DateTime", typeof(DateTime) }, { "Date", typeof(DateTime) },
            { "Decimal", typeof(decimal) }, { "Currency", typeof(decimal) }, { "Double", typeof(double) }, { "Single", typeof(float) },
            { "Guid", typeof(Guid) }, { "Binary", typeof(byte[]) },
        };

        /// <summary>
        /// The procedures run through MileLioEntities.ExecuteStoreProcedure("Name", timeout, new
        /// StoredProcedureParameter(name, value, DbType, nullable, direction)...) and through
        /// ExecuteFunction in MileLioEntities.Functions.cs.
        /// </summary>
        static void BuildFunctions()
        {
            // Keyed by procedure name, so calls to the same procedure from several files merge
            // into one Function.
            var byName = new Dictionary<string, Function>();
            // Sorting the paths fixes the merge order, which decides whose parameters come first
            // and the order of the notes.
            foreach (string file in Directory.GetFiles(Root, "*.cs", SearchOption.AllDirectories).OrderBy(f => f))
            {
                string rel = file.Substring(Root.Length + 1).Replace('\\', '/');
                if (!rel.StartsWith("src/")) continue;
                string text = File.ReadAllText(file);
                foreach (Match m in Regex.Matches(text, @"\.ExecuteStoreProcedure\s*\("))
                {
                    // The pattern ends at the '(' of the call, so m.Index + m.Length - 1 is that
                    // parenthesis. Line comments are stripped so that commented-out arguments are
                    // not read.
                    string call = Regex.Replace(Balanced(text, m.Index + m.Length - 1), @"//[^\n]*", "");
                    // The first string literal in the call is taken as the procedure name.
                    Match name = Regex.Match(call, @"""([^""]+)""");
                    if (!name.Success) continue;
                    string fname = name.Groups[1].Value.Trim();
                    var ps = new List<FunctionParam>();
                    foreach (Match pm in Regex.Matches(call, @"new\s+(?:[\w.]+\.)?StoredProcedureParameter\s*\("))
                    {
                        string args = Balanced(call, pm.Index + pm.Length - 1);
                        // The parameter name must be the constructor's first argument, written as
                        // a string literal; DbType and direction may appear anywhere among the
                        // arguments.
                        Match pn = Regex.Match(args, @"^\(\s*""(\w+)""");
                        Match dt = Regex.Match(args, @"\bDbType\.(\w+)");
                        Match dir = Regex.Match(args, @"\bParameterDirection\.(\w+)");
                        if (!pn.Success || !dt.Success || !DbTypes.ContainsKey(dt.Groups[1].Value))
                        {
                            Notes.Add($"ERROR: parameter of {fname} in {rel} not understood: {args}");
                            continue;
                        }
                        // A missing direction or Input gives In, Output gives Out, InputOutput
                        // gives InOut, and any other direction also gives In.
                        string mode = !dir.Success || dir.Groups[1].Value == "Input" ? "In" : dir.Groups[1].Value == "Output" ? "Out" : dir.Groups[1].Value == "InputOutput" ? "InOut" : "In";
                        ps.Add(new FunctionParam { Name = pn.Groups[1].Value, Clr = DbTypes[dt.Groups[1].Value], Mode = mode });
                    }
                    // The 1-based line of the call is the number of newlines before it plus one.
                    int line = text.Substring(0, m.Index).Count(c => c == '\n') + 1;
                    AddFunction(byName, fname, ps, null, rel + ":" + line);
                }
            }

            // ExecuteFunction<T_Result>("NAME", Param("P", arg), ...) in the context, typed by the method's signature.
            string fx = File.ReadAllText(Path.Combine(Root, "src", "MileLio", "Entities", "MileLioEntities.Functions.cs"));
            // Matches a public method whose body is a single return of ExecuteFunction. The groups
            // are: 1 the method name, 2 its parameter list, 3 the optional generic result type, 4
            // the procedure name, and 5 the remaining arguments up to ';', which hold the Param
            // calls.
            foreach (Match m in Regex.Matches(fx, @"public\s+[\w<>]+\s+(\w+)\s*\(([^)]*)\)\s*\{\s*return\s+ExecuteFunction(?:<(\w+)>)?\(\s*""(\w+)""([^;]*);"))
            {
                // Maps each method parameter name to its declared type text, e.g. "long? id,
                // string s" gives id → "long?" and s → "string".
                var sig = m.Groups[2].Value.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(a => a.Trim().Split(' ')).ToDictionary(a => a[1], a => a[0]);
                var ps = new List<FunctionParam>();
                foreach (Match pm in Regex.Matches(m.Groups[5].Value, @"Param\(\s*""(\w+)""\s*,\s*(\w+)\s*\)"))
                {
                    // Looks up the argument passed to Param in the signature and strips '?', so
                    // long and long? both give long. Any type outside the six listed is noted and
                    // its parameter dropped.
                    string t = sig[pm.Groups[2].Value].TrimEnd('?');
                    Type clr = t == "long" ? typeof(long) : t == "int" ? typeof(int) : t == "DateTime" ? typeof(DateTime) : t == "bool" ? typeof(bool) : t == "decimal" ? typeof(decimal) : t == "string" ? typeof(string) : null;
                    if (clr == null) { Notes.Add("ERROR: type " + t + " of " + m.Groups[4].Value); continue; }
                    ps.Add(new FunctionParam { Name = pm.Groups[1].Value, Clr = clr });
                }
                // The result type is looked up in the loaded assembly under the entities namespace
                // and is null when absent.
                Type result = m.Groups[3].Success ? Asm.GetType("MileLio.Entities." + m.Groups[3].Value) : null;
                AddFunction(byName, m.Groups[4].Value, ps, result, "src/MileLio/Entities/MileLioEntities.Functions.cs " + m.Groups[1].Value);
            }
            Functions.AddRange(byName.Values.OrderBy(f => f.Name));
        }

        /// <summary>
        /// The first caller of a name fixes Params and Result. Later callers are compared by a
        /// name:type:mode string in order, and if it differs, only parameters with new names are
        /// appended. For example, A:Int32:In followed by A:Int32:In,B:String:In adds B. A later
        /// caller's type or mode for an existing name, and its result type, are ignored.
        /// </summary>
        static void AddFunction(Dictionary<string, Function> byName, string name, List<FunctionParam> ps, Type result, string caller)
        {
            if (!byName.TryGetValue(name, out var f))
            {
                byName[name] = f = new Function { Name = name, Params = ps, Result = result };
            }
            else
            {
                string a = string.Join(",", f.Params.Select(p => p.Name + ":" + p.Clr.Name + ":" + p.Mode));
                string b = string.Join(",", ps.Select(p => p.Name + ":" + p.Clr.Name + ":" + p.Mode));
                if (a != b)
                {
                    Notes.Add($"callers of {name} differ: {a} / {b} ({caller}); parameters joined");
                    foreach (FunctionParam p in ps.Where(p => !f.Params.Any(q => q.Name == p.Name)))
                        f.Params.Add(p);
                }
            }
            // Every call site is recorded, including those identical to the first.
            f.Callers.Add(caller);
        }
    }
}
