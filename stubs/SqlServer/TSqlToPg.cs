// Stands for SQL Server's T-SQL parser: splits the T-SQL the project sends into statements and rewrites each into PostgreSQL 15 SQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
namespace Tds
{
    public enum K { Ws, Word, Ident, Str, Num, Param, Punct }
    public sealed class T { public K K; public string S; public T(K k, string s) { K = k; S = s; } public override string ToString() => S; }

    // A parsed statement: plain SQL, IF/ELSE, BEGIN..END block, transaction control or DECLARE.
    public sealed class Stmt
    {
        public string Kind; // sql, if, block, begintran, commit, rollback, declare
        public List<T> Ts = new List<T>();
        public Stmt Then, Else; public List<Stmt> Body;
    }

    public static class TSqlToPg
    {
        public static string ParamName(string n)
        {
            n = n.TrimStart('@').ToLowerInvariant();
            return n.Length > 0 && char.IsDigit(n[0]) ? "p" + n : n;
        }

        static string Quote(string id) => "\"" + id.ToLowerInvariant().Replace("\"", "\"\"") + "\"";

        // names: lower case -> spelling in the query text, for the result column names
        public static List<T> Lex(string s, Dictionary<string, string> names)
        {
            var r = new List<T>(); int i = 0;
            void Name(string n) { var l = n.ToLowerInvariant(); if (!names.ContainsKey(l)) names[l] = n; }
            while (i < s.Length)
            {
                char c = s[i]; int st = i;
                if (char.IsWhiteSpace(c)) { while (i < s.Length && char.IsWhiteSpace(s[i])) i++; r.Add(new T(K.Ws, s.Substring(st, i - st))); }
                else if (c == '-' && i + 1 < s.Length && s[i + 1] == '-') { while (i < s.Length && s[i] != '\n') i++; r.Add(new T(K.Ws, " ")); }
                else if (c == '/' && i + 1 < s.Length && s[i + 1] == '*') { int e = s.IndexOf("*/", i + 2); i = e < 0 ? s.Length : e + 2; r.Add(new T(K.Ws, " ")); }
                else if (c == '[') { i = s.IndexOf(']', i); while (i + 1 < s.Length && s[i + 1] == ']') i = s.IndexOf(']', i + 2); i++; var n = s.Substring(st + 1, i - st - 2).Replace("]]", "]"); Name(n); r.Add(new T(K.Ident, Quote(n))); }
                else if (c == '"') { i = s.IndexOf('"', i + 1); while (i + 1 < s.Length && s[i + 1] == '"') i = s.IndexOf('"', i + 2); i++; var n = s.Substring(st + 1, i - st - 2).Replace("\"\"", "\""); Name(n); r.Add(new T(K.Ident, Quote(n))); }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < s.Length && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    int q = i; i++;
                    while (i < s.Length) { if (s[i] == '\'') { if (i + 1 < s.Length && s[i + 1] == '\'') i += 2; else break; } else i++; }
                    i++; r.Add(new T(K.Str, s.Substring(q, Math.Min(i, s.Length) - q)));
                }
                else if (c == '@') { i++; while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@')) i++; var n = s.Substring(st, i - st); r.Add(new T(K.Param, n.StartsWith("@@") ? n.ToUpperInvariant() : "@" + ParamName(n))); }
                else if (char.IsLetter(c) || c == '_' || c == '#') { while (i < s.Length && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '$' || s[i] == '#')) i++; var n = s.Substring(st, i - st); Name(n); r.Add(new T(K.Word, n)); }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < s.Length && char.IsDigit(s[i + 1]))) { while (i < s.Length && (char.IsDigit(s[i]) || s[i] == '.')) i++; r.Add(new T(K.Num, s.Substring(st, i - st))); }
                else if (i + 1 < s.Length && (s.Substring(i, 2) == "<>" || s.Substring(i, 2) == "<=" || s.Substring(i, 2) == ">=" || s.Substring(i, 2) == "!=")) { i += 2; r.Add(new T(K.Punct, s.Substring(st, 2))); }
                else { i++; r.Add(new T(K.Punct, c.ToString())); }
            }
            return r;
        }

        public static bool W(T t, string w) => t.K == K.Word && string.Equals(t.S, w, StringComparison.OrdinalIgnoreCase);
        static bool W(T t, params string[] ws) => t.K == K.Word && ws.Any(w => string.Equals(t.S, w, StringComparison.OrdinalIgnoreCase));
        static int Next(List<T> ts, int i) { i++; while (i < ts.Count && ts[i].K == K.Ws) i++; return i; }
        static int Prev(List<T> ts, int i) { i--; while (i >= 0 && ts[i].K == K.Ws) i--; return i; }
        static int Match(List<T> ts, int open) { int d = 0; for (int i = open; i < ts.Count; i++) { if (ts[i].S == "(") d++; else if (ts[i].S == ")" && --d == 0) return i; } return ts.Count - 1; }

        // ---------------- statements ----------------
        static readonly string[] Starts = { "select", "insert", "update", "delete", "if", "else", "begin", "end", "commit", "rollback", "exec", "execute", "declare", "set", "use", "return", "print", "truncate", "dbcc", "while" };

        public static List<Stmt> Parse(List<T> ts)
        {
            int p = 0; var r = new List<Stmt>();
            while (true) { var s = ParseStmt(ts, ref p); if (s == null) break; r.Add(s); }
            return r;
        }

        static void Skip(List<T> ts, ref int p) { while (p < ts.Count && (ts[p].K == K.Ws || ts[p].S == ";")) p++; }

        static Stmt ParseStmt(List<T> ts, ref int p)
        {
            Skip(ts, ref p);
            if (p >= ts.Count || W(ts[p], "end")) return null;
            var t = ts[p];
            if (W(t, "if"))
            {
                var s = new Stmt { Kind = "if" }; p++;
                int d = 0;
                for (; p < ts.Count; p++)
                {
                    if (ts[p].S == "(") d++; else if (ts[p].S == ")") d--;
                    else if (d == 0 && ts[p].K == K.Word && Starts.Contains(ts[p].S.ToLowerInvariant())) break;
                    s.Ts.Add(ts[p]);
                }
                s.Then = ParseStmt(ts, ref p);
                int q = p; Skip(ts, ref q);
                if (q < ts.Count && W(ts[q], "else")) { p = q + 1; s.Else = ParseStmt(ts, ref p); }
                return s;
            }
            if (W(t, "begin"))
            {
                int q = Next(ts, p);
                if (q < ts.Count && W(ts[q], "tran", "transaction"))
                {
                    p = Next(ts, q);
                    if (p < ts.Count && ts[p].K == K.Word && !Starts.Contains(ts[p].S.ToLowerInvariant())) p++; // transaction name
                    return new Stmt { Kind = "begintran" };
                }
                p++; var b = new Stmt { Kind = "block", Body = new List<Stmt>() };
                while (true) { var s = ParseStmt(ts, ref p); if (s == null) break; b.Body.Add(s); }
                if (p < ts.Count) p++; // END
                return b;
            }
            if (W(t, "commit", "rollback"))
            {
                var s = new Stmt { Kind = t.S.ToLowerInvariant() }; p++;
                int q = Next(ts, p - 1);
                if (q < ts.Count && W(ts[q], "tran", "transaction", "work")) p = q + 1;
                return s;
            }
            // a plain statement runs to the next statement keyword at depth 0
            var st = new Stmt { Kind = W(t, "declare") ? "declare" : "sql" };
            string kw = t.K == K.Word ? t.S.ToLowerInvariant() : "";
            int depth = 0, cases = 0; bool values = false, set = false;
            st.Ts.Add(t); p++;
            for (; p < ts.Count; p++)
            {
                var x = ts[p];
                if (x.S == "(") depth++;
                else if (x.S == ")") depth--;
                else if (x.S == ";" && depth == 0) break;
                else if (x.K == K.Word && depth == 0)
                {
                    var w = x.S.ToLowerInvariant();
                    if (w == "case") cases++;
                    else if (w == "end" && cases > 0) cases--;
                    else if (w == "values") values = true;
                    else if (w == "else" && cases > 0) { }
                    else if (Starts.Contains(w))
                    {
                        int pv = Prev(ts, p); var prev = pv >= 0 ? ts[pv] : null;
                        bool cont = (w == "select" && ((kw == "insert" && !values) || (prev != null && (W(prev, "union", "all", "except", "intersect") || prev.S == "("))))
                            || (w == "set" && kw == "update" && !set)
                            || ((w == "exec" || w == "execute") && kw == "insert")
                            || (w == "delete" || w == "update") && prev != null && W(prev, "on");
                        if (!cont) break;
                        if (w == "set") set = true;
                    }
                }
                st.Ts.Add(x);
            }
            return st;
        }

        // ---------------- rewriting ----------------
        static readonly Dictionary<string, string> TypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["bit"] = "boolean", ["nvarchar"] = "text", ["varchar"] = "text", ["nchar"] = "text", ["char"] = "text",
            ["ntext"] = "text", ["datetime"] = "timestamp", ["datetime2"] = "timestamp", ["smalldatetime"] = "timestamp",
            ["datetimeoffset"] = "timestamptz", ["uniqueidentifier"] = "uuid", ["varbinary"] = "bytea", ["binary"] = "bytea",
            ["image"] = "bytea", ["float"] = "double precision", ["money"] = "numeric(19,4)", ["rowversion"] = "bytea",
        };

        // Rewrites a type name at ts[j] (with its length in parentheses); returns the PostgreSQL type text.
        public static string MapType(List<T> ts, int j, out int end)
        {
            end = j; var pt = TypeMap.TryGetValue(ts[j].S, out var m) ? m : ts[j].S;
            int k = Next(ts, j);
            if (k < ts.Count && ts[k].S == "(")
            {
                int e = Match(ts, k);
                if (pt == ts[j].S) pt += string.Concat(ts.Skip(k).Take(e - k + 1));
                end = e;
            }
            return pt;
        }

        // tvp: parameter name -> FROM item; textParams: parameters holding strings; atat: value of @@ERROR, @@ROWCOUNT, ...
        public static string Translate(List<T> src, ISet<string> textParams, IDictionary<string, string> tvp, Func<string, string> atat)
        {
            var ts = src.Select(x => x).ToList();
            while (ts.Count > 0 && ts[ts.Count - 1].K == K.Ws) ts.RemoveAt(ts.Count - 1);
            // 0. @@ variables and table-valued parameters
            for (int i = 0; i < ts.Count; i++)
            {
                if (ts[i].K != K.Param) continue;
                if (ts[i].S.StartsWith("@@")) { var v = atat(ts[i].S); if (v != null) ts[i] = new T(K.Word, v); }
                else if (tvp != null && tvp.TryGetValue(ts[i].S.Substring(1), out var from))
                {
                    int a = Next(ts, i);
                    bool alias = a < ts.Count && ts[a].K == K.Word && !W(ts[a], "where", "join", "inner", "left", "right", "full", "cross", "on", "group", "order", "union", "having");
                    ts[i] = new T(K.Word, alias ? "(SELECT * FROM " + from + ")" : from);
                }
            }
            // 1. CAST(x AS type) and CONVERT(type, x[, style]), innermost first (right to left)
            for (int i = ts.Count - 1; i >= 0; i--)
            {
                if (W(ts[i], "as"))
                {
                    int j = Next(ts, i);
                    if (j >= ts.Count || ts[j].K != K.Word || !TypeMap.ContainsKey(ts[j].S)) continue;
                    var pt = MapType(ts, j, out int e);
                    ts.RemoveRange(j + 1, e - j); ts[j] = new T(K.Word, pt);
                }
                else if (W(ts[i], "convert"))
                {
                    int o = Next(ts, i); if (o >= ts.Count || ts[o].S != "(") continue;
                    int j = Next(ts, o); int c = Match(ts, o);
                    var pt = MapType(ts, j, out int e);
                    int comma = Next(ts, e);
                    // the expression and the optional style at depth 0
                    int d = 0, styleAt = -1;
                    for (int x = comma + 1; x < c; x++) { if (ts[x].S == "(") d++; else if (ts[x].S == ")") d--; else if (d == 0 && ts[x].S == ",") styleAt = x; }
                    var expr = string.Concat(ts.Skip(comma + 1).Take((styleAt < 0 ? c : styleAt) - comma - 1));
                    string rep;
                    if (styleAt < 0) rep = "CAST(" + expr + " AS " + pt + ")";
                    else
                    {
                        var style = string.Concat(ts.Skip(styleAt + 1).Take(c - styleAt - 1)).Trim();
                        rep = pt == "text" ? "public.mssql_to_char(" + expr + ", " + style + ")" : pt.StartsWith("timestamp") ? "public.mssql_to_datetime((" + expr + ")::text, " + style + ")" : "CAST(" + expr + " AS " + pt + ")";
                    }
                    ts.RemoveRange(i, c - i + 1); ts.Insert(i, new T(K.Word, rep));
                }
            }
            // 2. SELECT [DISTINCT] TOP (n) | TOP n ... -> ... LIMIT n
            for (int i = 0; i < ts.Count; i++)
            {
                if (!W(ts[i], "select")) continue;
                int j = Next(ts, i); if (j < ts.Count && W(ts[j], "distinct")) j = Next(ts, j);
                if (j >= ts.Count || !W(ts[j], "top")) continue;
                int o = Next(ts, j); int c = ts[o].S == "(" ? Match(ts, o) : o;
                var n = ts[o].S == "(" ? string.Concat(ts.Skip(o + 1).Take(c - o - 1)) : ts[o].S;
                int d = 0, end = ts.Count;
                for (int x = c + 1; x < ts.Count; x++)
                {
                    if (ts[x].S == "(") d++;
                    else if (ts[x].S == ")") { if (d == 0) { end = x; break; } d--; }
                    else if (d == 0 && (W(ts[x], "union") || W(ts[x], "except") || W(ts[x], "intersect"))) { end = x; break; }
                }
                while (end > 0 && ts[end - 1].K == K.Ws) end--;
                ts.Insert(end, new T(K.Word, " LIMIT " + n));
                int rmEnd = Next(ts, c);
                ts.RemoveRange(j, rmEnd - j);
            }
            // 2b. ORDER BY: SQL Server puts NULLs first when ascending, last when descending
            for (int i = 0; i < ts.Count; i++)
            {
                if (!W(ts[i], "order") || Next(ts, i) >= ts.Count || !W(ts[Next(ts, i)], "by")) continue;
                int d = 0, x = Next(ts, i) + 1;
                void Item(int at)
                {
                    int last = Prev(ts, at);
                    if (W(ts[last], "desc")) ts.Insert(last + 1, new T(K.Word, " NULLS LAST"));
                    else ts.Insert(last + 1, new T(K.Word, " NULLS FIRST"));
                }
                for (; x < ts.Count; x++)
                {
                    if (ts[x].S == "(") d++;
                    else if (ts[x].S == ")") { if (d == 0) break; d--; }
                    else if (d == 0 && ts[x].S == ",") { Item(x); x++; }
                    else if (d == 0 && (ts[x].S == ";" || W(ts[x], "offset", "limit", "fetch", "for", "union", "except", "intersect") || ts[x].S.StartsWith(" LIMIT"))) break;
                }
                Item(x);
            }
            // 3. CROSS APPLY / OUTER APPLY
            for (int i = 0; i < ts.Count; i++)
            {
                bool cross = W(ts[i], "cross"), outer = W(ts[i], "outer");
                if (!cross && !outer) continue;
                int j = Next(ts, i); if (j >= ts.Count || !W(ts[j], "apply")) continue;
                int o = Next(ts, j);
                ts[i] = new T(K.Word, cross ? "CROSS JOIN LATERAL" : "LEFT JOIN LATERAL");
                ts.RemoveRange(i + 1, o - i - 1); ts.Insert(i + 1, new T(K.Ws, " "));
                if (outer)
                {
                    int c = Match(ts, i + 2); int a = Next(ts, c); if (a < ts.Count && W(ts[a], "as")) a = Next(ts, a);
                    ts.Insert(a + 1, new T(K.Word, " ON TRUE"));
                }
            }
            // 4. INSERT t / DELETE t: INTO / FROM are optional in T-SQL
            int f = Next(ts, -1);
            if (f < ts.Count && (W(ts[f], "insert") || W(ts[f], "delete")))
            {
                int j = Next(ts, f);
                if (j < ts.Count && !W(ts[j], "into") && !W(ts[j], "from")) ts[f] = new T(K.Word, W(ts[f], "insert") ? "INSERT INTO" : "DELETE FROM");
            }
            // 5. DATEPART/DATEADD/DATEDIFF(unit, ...) -> unit as string literal; ISNULL -> COALESCE, a number as second
            //    argument quoted, so that it takes the first argument's type as in SQL Server (ISNULL(CONVERT(varchar, x), 0))
            for (int i = 0; i < ts.Count; i++)
            {
                if (W(ts[i], "isnull") && Next(ts, i) < ts.Count && ts[Next(ts, i)].S == "(")
                {
                    ts[i] = new T(K.Word, "COALESCE"); int v = Prev(ts, Match(ts, Next(ts, i)));
                    if (ts[v].K == K.Num && ts[Prev(ts, v)].S == ",") ts[v] = new T(K.Str, "'" + ts[v].S + "'");
                    continue;
                }
                if (!(W(ts[i], "datepart") || W(ts[i], "dateadd") || W(ts[i], "datediff") || W(ts[i], "datename"))) continue;
                int o = Next(ts, i); if (o >= ts.Count || ts[o].S != "(") continue;
                int u = Next(ts, o); if (u < ts.Count && ts[u].K == K.Word) ts[u] = new T(K.Str, "'" + ts[u].S.ToLowerInvariant() + "'");
            }
            // 6. string + string -> ||
            for (int i = 0; i < ts.Count; i++)
            {
                if (ts[i].S != "+") continue;
                int a = Prev(ts, i), b = Next(ts, i);
                bool Txt(int x) => x >= 0 && x < ts.Count && (ts[x].K == K.Str || (ts[x].K == K.Param && textParams != null && textParams.Contains(ts[x].S.Substring(1))));
                if (Txt(a) || Txt(b)) ts[i] = new T(K.Punct, "||");
            }
            var sql = string.Concat(ts);
            // EF's update of a base table when only a derived type changed: SET @p = 0 -> SET key = key (a rowversion trigger still renews)
            sql = Regex.Replace(sql, @"\bSET\s+@p\s*=\s*0(\s+WHERE\s+\(*)(""[^""]+""|\w+)", "SET $2 = $2$1$2", RegexOptions.IgnoreCase);
            return FixCount(sql);
        }

        static string FixCount(string sql)
        {
            var rx = new Regex(@"\bCOUNT\s*\(", RegexOptions.IgnoreCase);
            for (var m = rx.Match(sql); m.Success; m = rx.Match(sql, m.Index + 10))
            {
                int d = 0, i = m.Index + m.Length - 1;
                for (; i < sql.Length; i++) { if (sql[i] == '(') d++; else if (sql[i] == ')' && --d == 0) break; }
                if (Regex.IsMatch(sql.Substring(Math.Min(i + 1, sql.Length)), @"^\s*OVER\b", RegexOptions.IgnoreCase)) continue; // window COUNT stays bigint
                sql = sql.Substring(0, m.Index) + "CAST(" + sql.Substring(m.Index, i + 1 - m.Index) + " AS int)" + sql.Substring(i + 1);
            }
            return sql;
        }

        // EF's [DECLARE @p int] INSERT/UPDATE followed by SELECT ... WHERE @@ROWCOUNT > 0 AND key = scope_identity()|@p -> ... RETURNING
        public static string EfReturning(string sql)
        {
            var m = Regex.Match(sql, @"^(?<dml>(INSERT|UPDATE)\b.*?)\s*SELECT\s+(?<cols>.*?)\s+FROM\s+\S+(\s+AS\s+(?<al>""\w+""))?\s+WHERE\s+@@ROWCOUNT\s*>\s*0\s+AND\s+.*$",
                RegexOptions.Singleline | RegexOptions.IgnoreCase);
            if (!m.Success) return null;
            var cols = m.Groups["cols"].Value;
            if (m.Groups["al"].Success) cols = cols.Replace(m.Groups["al"].Value + ".", "");
            return m.Groups["dml"].Value + "\nRETURNING " + cols;
        }
    }
}
