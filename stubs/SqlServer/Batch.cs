// Stands for SQL Server's batch execution: runs the statements of a T-SQL batch (IF/ELSE, BEGIN..END, BEGIN TRAN/COMMIT/ROLLBACK,
// DECLARE, EXEC, USE, @@ERROR/@@ROWCOUNT) one by one on PostgreSQL, and gives PostgreSQL errors the SQL Server numbers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace Tds
{
    // State of one batch: its parameters and the values of @@ERROR and @@ROWCOUNT
    sealed class Batch
    {
        public List<P> Ps = new List<P>(); public bool InProc; public int Error; public long RowCount;
        public Dictionary<string, string> Names = new Dictionary<string, string>();
        public HashSet<string> Text = new HashSet<string>(); public Dictionary<string, string> Tvp = new Dictionary<string, string>();
        public bool Stop; public bool Failed;
    }

    sealed partial class Conn
    {
        int nest; // BEGIN TRAN inside a transaction already open: savepoints
        bool fmtOnly, browse; // SET FMTONLY, SET NO_BROWSETABLE

        NpgsqlConnection OpenPg(string db)
        {
            var c = new NpgsqlConnection(Program.PgBase + ";Database=" + db.ToLowerInvariant()); c.Open(); return c;
        }

        void SwitchDb(string db)
        {
            if (tx != null) throw new Exception("USE is not allowed inside a transaction");
            var n = OpenPg(db); pg.Close(); pg = n; curDb = db;
        }

        void Exec(string tsql, List<P> ps, W w, bool inProc)
        {
            var t = tsql.Trim();
            byte done = inProc ? (byte)0xFF : (byte)0xFD;
            // SqlBulkCopy: destination metadata, then INSERT BULK
            var bm = Regex.Match(t, @"^select @@trancount; SET FMTONLY ON select \* from (.+?) SET FMTONLY OFF exec .*sp_tablecollations_100", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (bm.Success) { BulkMeta(string.Concat(TSqlToPg.Lex(bm.Groups[1].Value, new Dictionary<string, string>())), w); return; }
            var ib = Regex.Match(t, @"^insert bulk (\S+) \((.*)\)", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (ib.Success) { bulkTable = string.Concat(TSqlToPg.Lex(ib.Groups[1].Value, new Dictionary<string, string>())); bulkCols = Regex.Matches(ib.Groups[2].Value, @"\[((?:[^\]]|\]\])+)\]\s+\w+").Cast<Match>().Select(x => x.Groups[1].Value).ToList(); w.Done(0xFD, 0, 0, 0); return; }

            var b = new Batch { InProc = inProc };
            foreach (var p in ps)
            {
                var n = TSqlToPg.ParamName(p.Name);
                if (p.Rows != null) b.Tvp[n] = TvpFrom(n, p, b.Ps);
                else { b.Ps.Add(p); if (p.Value is string) b.Text.Add(n); }
            }
            var efp = Regex.Match(t, @"^DECLARE @p int\s+(?=UPDATE\b)", RegexOptions.IgnoreCase);
            if (efp.Success) t = t.Substring(efp.Length);
            var ts = TSqlToPg.Lex(t, b.Names);
            if (Regex.IsMatch(t, @"^(INSERT|UPDATE)\b.*@@ROWCOUNT\s*>\s*0\s+AND", RegexOptions.IgnoreCase | RegexOptions.Singleline))
            {
                var sql = TSqlToPg.EfReturning(TSqlToPg.Translate(ts, b.Text, b.Tvp, _ => null));
                if (sql != null) { RunSql(sql, b, w, t.Substring(0, 6).ToUpperInvariant(), true); w.Done(done, (ushort)(inProc ? 1 : 0), 0, 0); return; }
            }
            foreach (var st in TSqlToPg.Parse(ts)) { Run(st, b, w); if (b.Stop) break; }
            w.Done(done, (ushort)((inProc ? 1 : 0) | (b.Failed ? 2 : 0)), 0, 0);
        }

        string AtAt(Batch b, string v)
        {
            switch (v)
            {
                case "@@ERROR": return b.Error.ToString();
                case "@@ROWCOUNT": return b.RowCount.ToString();
                case "@@TRANCOUNT": return ((tx != null ? 1 : 0) + nest).ToString();
                case "@@SERVERNAME": return "'" + Environment.MachineName.Replace("'", "''") + "'";
                default: return null;
            }
        }

        string Tr(List<T> ts, Batch b) => TSqlToPg.Translate(ts, b.Text, b.Tvp, v => AtAt(b, v));

        void Run(Stmt st, Batch b, W w)
        {
            switch (st.Kind)
            {
                case "block": foreach (var s in st.Body) { Run(s, b, w); if (b.Stop) return; } return;
                case "if":
                    {
                        var v = Scalar("SELECT CASE WHEN " + Tr(st.Ts, b) + " THEN 1 ELSE 0 END", b);
                        b.Error = 0;
                        var branch = Convert.ToInt32(v) == 1 ? st.Then : st.Else;
                        if (branch != null) Run(branch, b, w);
                        return;
                    }
                case "begintran":
                    if (tx == null) tx = pg.BeginTransaction(); else { nest++; tx.Save("tsql" + nest); }
                    b.Error = 0; return;
                case "commit":
                    if (nest > 0) { tx.Release("tsql" + nest); nest--; } else if (tx != null) { tx.Commit(); tx = null; }
                    b.Error = 0; return;
                case "rollback":
                    // When an inner BEGIN TRAN is open, ROLLBACK here only returns to the
                    // innermost savepoint and lowers nest by one. In SQL Server, a ROLLBACK
                    // without a savepoint name undoes the outermost transaction and sets
                    // @@TRANCOUNT to 0.
                    if (nest > 0) { tx.Rollback("tsql" + nest); nest--; } else if (tx != null) { tx.Rollback(); tx = null; }
                    b.Error = 0; return;
                case "declare": Declare(st.Ts, b); return;
            }
            var f = st.Ts[0]; var kw = f.K == K.Word ? f.S.ToUpperInvariant() : "";
            // Session options other than the two matched below, such as SET NOCOUNT or SET
            // XACT_ABORT, are accepted and have no effect here, whereas SQL Server applies them.
            // SET followed by a parameter token is a variable assignment and goes on to
            // translation.
            if (kw == "SET" && !(st.Ts.Count > 2 && st.Ts.Skip(1).First(x => x.K != K.Ws).K == K.Param)) // session options
            {
                // FMTONLY: result metadata without rows; NO_BROWSETABLE: with the base tables and key columns (SqlCommandBuilder)
                var o = Regex.Match(string.Concat(st.Ts), @"^SET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)", RegexOptions.IgnoreCase);
                if (o.Success && o.Groups[1].Value.ToUpperInvariant() == "FMTONLY") fmtOnly = o.Groups[2].Value.ToUpperInvariant() == "ON";
                else if (o.Success) browse = o.Groups[2].Value.ToUpperInvariant() == "ON";
                return;
            }
            if (kw == "USE")
            {
                var db = st.Ts.Skip(1).First(x => x.K != K.Ws).S.Trim('"');
                var old = curDb; SwitchDb(db); w.EnvStr(1, db, old);
                w.Info(5701, "Changed database context to '" + db + "'.");
                return;
            }
            if (kw == "EXEC" || kw == "EXECUTE") { ExecProc(st.Ts, b, w); return; }
            if (kw == "DBCC")
            {
                var m = Regex.Match(string.Concat(st.Ts), @"DBREINDEX\s*\(\s*'([^']+)'", RegexOptions.IgnoreCase);
                if (m.Success) { RunSql("REINDEX TABLE " + m.Groups[1].Value.ToLowerInvariant(), b, w, kw, true); return; }
            }
            RunSql(Tr(st.Ts, b), b, w, kw, true);
        }

        // DECLARE @a type [= expr] [, @b type [= expr]]: each variable becomes a parameter of the batch
        void Declare(List<T> ts, Batch b)
        {
            var parts = new List<List<T>> { new List<T>() }; int d = 0;
            foreach (var t in ts.Skip(1)) { if (t.S == "(") d++; else if (t.S == ")") d--; if (d == 0 && t.S == ",") parts.Add(new List<T>()); else parts[parts.Count - 1].Add(t); }
            foreach (var part in parts)
            {
                var x = part.Where(t => t.K != K.Ws).ToList(); if (x.Count < 2) continue;
                var name = x[0].S.Substring(1);
                int eq = part.FindIndex(t => t.S == "="); int ti = part.FindIndex(t => t.K == K.Word);
                var type = TSqlToPg.MapType(part, ti, out _);
                var expr = eq < 0 ? "NULL" : Tr(part.Skip(eq + 1).ToList(), b);
                var v = Scalar("SELECT CAST(" + expr + " AS " + type + ")", b);
                b.Ps.RemoveAll(p => TSqlToPg.ParamName(p.Name) == name);
                b.Ps.Add(new P { Name = "@" + name, Value = v is DBNull ? null : v, Infer = true });
            }
        }

        // EXEC name [@p =] value, ... -> SELECT * FROM name(p => value, ...)
        void ExecProc(List<T> ts, Batch b, W w)
        {
            int i = 1; while (ts[i].K == K.Ws) i++;
            var name = ""; for (; i < ts.Count && (ts[i].K == K.Word || ts[i].K == K.Ident || ts[i].S == "."); i++) name += ts[i].S;
            var rest = string.Concat(ts.Skip(i));
            switch (name.Replace("\"", "").ToLowerInvariant())
            {
                // sp_spaceused returns fixed zero values for unallocated space and unused, where
                // SQL Server reports the measured amounts.
                case "sp_spaceused": foreach (var q in SpaceUsed) RunSql(q, b, w, "SELECT", true); return;
                case "sp_updatestats": RunSql("ANALYZE", b, w, "EXECUTE", true); return;
                case "sp_msforeachtable":
                    // The command passed to sp_msforeachtable is never run. Text containing
                    // DBREINDEX reindexes each user table, and any other text runs ANALYZE on the
                    // database, whereas SQL Server runs the given command once per table.
                    RunSql(rest.IndexOf("DBREINDEX", StringComparison.OrdinalIgnoreCase) >= 0 ? ReindexTables : "ANALYZE", b, w, "EXECUTE", true); return;
            }
            var args = new List<string>(); var cur = new List<T>(); int d = 0;
            void Flush()
            {
                var x = cur.Where(t => t.K != K.Ws).ToList(); if (x.Count == 0) return;
                if (x.Count > 2 && x[0].K == K.Param && x[1].S == "=") { int e = cur.FindIndex(t => t.S == "="); args.Add(x[0].S.Substring(1) + " => " + Tr(cur.Skip(e + 1).ToList(), b)); }
                else args.Add(Tr(cur, b));
                cur = new List<T>();
            }
            foreach (var t in ts.Skip(i)) { if (t.S == "(") d++; else if (t.S == ")") d--; if (d == 0 && t.S == ",") Flush(); else cur.Add(t); }
            Flush();
            RunSql("SELECT * FROM " + name + "(" + string.Join(", ", args) + ")", b, w, "EXECUTE", true);
        }

        // DBCC DBREINDEX on every user table, table by table (REINDEX SCHEMA cannot run in the transaction EF opens)
        const string ReindexTables = "DO $$DECLARE t regclass; BEGIN FOR t IN SELECT c.oid FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace " +
            "WHERE c.relkind = 'r' AND n.nspname NOT IN ('pg_catalog', 'information_schema') AND n.nspname NOT LIKE 'pg_toast%' LOOP EXECUTE 'REINDEX TABLE ' || t; END LOOP; END$$";

        // sp_spaceused: database size, then reserved / data / index_size / unused of the user tables
        static readonly string[] SpaceUsed =
        {
            "SELECT current_database() AS database_name, to_char(pg_database_size(current_database()) / 1048576.0, 'FM999999990.00') || ' MB' AS database_size, '0.00 MB' AS \"unallocated space\"",
            "SELECT (coalesce(sum(pg_total_relation_size(c.oid)), 0) / 1024)::bigint || ' KB' AS reserved, (coalesce(sum(pg_table_size(c.oid)), 0) / 1024)::bigint || ' KB' AS data, " +
            "(coalesce(sum(pg_indexes_size(c.oid)), 0) / 1024)::bigint || ' KB' AS index_size, '0 KB' AS unused FROM pg_class c JOIN pg_namespace n ON n.oid = c.relnamespace " +
            "WHERE c.relkind = 'r' AND n.nspname NOT IN ('pg_catalog', 'information_schema')"
        };

        // a table-valued parameter as a FROM item: unnest(@name_0::type[], ...) AS name(col, ...); columns from the PostgreSQL type of the same name
        string TvpFrom(string name, P p, List<P> ps)
        {
            var cols = new List<(string n, string t)>();
            using (var cmd = new NpgsqlCommand("SELECT a.attname::text, format_type(a.atttypid, a.atttypmod) FROM pg_attribute a WHERE a.attrelid = (SELECT typrelid FROM pg_type WHERE oid = to_regtype(@t)) AND a.attnum > 0 AND NOT a.attisdropped ORDER BY a.attnum", pg, tx))
            {
                cmd.Parameters.AddWithValue("t", p.TypeName.ToLowerInvariant());
                using (var rd = cmd.ExecuteReader()) while (rd.Read()) cols.Add((rd.GetString(0), rd.GetString(1)));
            }
            if (cols.Count != p.Cols.Count) throw new Exception($"Table type '{p.TypeName}' with {p.Cols.Count} columns is not defined in PostgreSQL");
            var items = new List<string>();
            for (int i = 0; i < cols.Count; i++)
            {
                var pn = name + "_tvp" + i;
                var arr = p.Rows.Select(r => r[i] == null ? null : r[i] is byte[] bs ? "\\x" + BitConverter.ToString(bs).Replace("-", "") : r[i] is DateTime dt ? dt.ToString("yyyy-MM-dd HH:mm:ss.ffffff", CultureInfo.InvariantCulture) : Convert.ToString(r[i], CultureInfo.InvariantCulture)).ToArray();
                ps.Add(new P { Name = pn, Value = arr, Db = NpgsqlDbType.Array | NpgsqlDbType.Text });
                items.Add("CAST(@" + pn + " AS " + cols[i].t + "[])");
            }
            return "unnest(" + string.Join(", ", items) + ") AS " + name + "(" + string.Join(", ", cols.Select(c => c.n)) + ")";
        }

        NpgsqlCommand Command(string sql, Batch b)
        {
            var cmd = new NpgsqlCommand(sql, pg, tx);
            foreach (var p in b.Ps)
            {
                var n = TSqlToPg.ParamName(p.Name);
                // PostgreSQL types a parameter at its first use, which `@p IS NULL` can't give: text there
                var db = p.Db == NpgsqlDbType.Unknown && Regex.IsMatch(sql, "@" + Regex.Escape(n) + @"\s+is\s+(not\s+)?null\b", RegexOptions.IgnoreCase) ? NpgsqlDbType.Text : p.Db;
                cmd.Parameters.Add(p.Infer ? new NpgsqlParameter(n, p.Value ?? DBNull.Value) : new NpgsqlParameter(n, db) { Value = p.Value ?? DBNull.Value });
            }
            return cmd;
        }

        object Scalar(string sql, Batch b)
        {
            Program.Log("PG scalar: " + sql);
            using (var cmd = Command(sql, b)) return cmd.ExecuteScalar();
        }

        // Runs one statement; in a transaction it runs under a savepoint, so that an error leaves the transaction usable as in SQL Server.
        List<Dictionary<string, object>> RunSql(string sql, Batch b, W w, string kind, bool sendResults)
        {
            byte done = b.InProc ? (byte)0xFF : (byte)0xFD;
            Program.Log("PG:    " + sql.Replace("\n", " "));
            List<Dictionary<string, object>> first = null;
            var txAt = tx; if (txAt != null) txAt.Save("stmt");
            try
            {
                var sets = new List<(List<Col> cols, List<object[]> rows)>();
                using (var cmd = Command(sql, b))
                using (var rd = cmd.ExecuteReader((fmtOnly ? System.Data.CommandBehavior.SchemaOnly : 0) | (browse ? System.Data.CommandBehavior.KeyInfo : 0)))
                {
                    long rows = 0;
                    do
                    {
                        if (rd.FieldCount == 0) continue;
                        var schema = browse || Enumerable.Range(0, rd.FieldCount).Any(i => rd.GetFieldType(i) == typeof(decimal)) ? rd.GetColumnSchema() : null; // the declared scale of numeric columns; browse mode's base columns
                        var cols = Enumerable.Range(0, rd.FieldCount).Select(i => Col.Of(ColName(rd.GetName(i), b), rd, schema, i, browse)).ToList();
                        var list = new List<object[]>();
                        while (rd.Read()) { var v = new object[rd.FieldCount]; rd.GetValues(v); list.Add(v); }
                        if (first == null) first = list.Select(v => cols.Select((c, i) => (rd.GetName(i), v[i])).GroupBy(x => x.Item1).ToDictionary(x => x.Key, x => x.First().Item2 is DBNull ? null : x.First().Item2)).ToList();
                        rows = list.Count;
                        if (cols.Count == 1 && cols[0].PgType == "void") continue; // a procedure that returns nothing
                        sets.Add((cols, list));
                    } while (rd.NextResult());
                    rd.Close();
                    foreach (var set in sets)
                    {
                        if (sendResults) SendRows(w, set.cols, set.rows, done);
                    }
                    var dml = rd.Statements.Where(x => x.StatementType == StatementType.Insert || x.StatementType == StatementType.Update || x.StatementType == StatementType.Delete).ToList();
                    if (dml.Count > 0)
                    {
                        // All INSERT, UPDATE and DELETE statements of one command share a single
                        // DONE token, which carries their summed rows and the statement type of
                        // the first. SQL Server sends one DONE per statement with its own row
                        // count.
                        rows = dml.Sum(x => (long)x.Rows);
                        var st = dml[0].StatementType;
                        w.Done(done, 0x11, (ushort)(st == StatementType.Insert ? 0xC3 : st == StatementType.Delete ? 0xC4 : 0xC5), rows);
                    }
                    b.RowCount = rows; b.Error = 0;
                }
                if (txAt != null && tx == txAt) txAt.Release("stmt");
            }
            catch (Exception e) when (e is PostgresException || e is NpgsqlException || e is InvalidCastException || e is FormatException)
            {
                if (txAt != null && tx == txAt) { try { txAt.Rollback("stmt"); } catch (Exception) { } }
                var (num, cls, msg) = SqlError(e, kind);
                Console.WriteLine("ERROR " + num + ": " + msg + "\n  in: " + sql.Replace("\n", " "));
                w.Error(msg, num, cls); w.Done(done, 0x03, 0, 0);
                b.Error = num; b.RowCount = 0; b.Failed = true;
                // constraint, data and raised errors end the statement; others end the batch
                var state = (e as PostgresException)?.SqlState ?? "";
                if (!(state.StartsWith("23") || state.StartsWith("22") || state == "P0001")) b.Stop = true;
            }
            return first;
        }

        static string ColName(string pgName, Batch b) => pgName == "?column?" ? "" : b.Names.TryGetValue(pgName, out var o) ? o : pgName;

        static void SendRows(W w, List<Col> cols, List<object[]> rows, byte done)
        {
            for (int i = 0; i < cols.Count; i++) cols[i].Fix(rows.Select(x => x[i]));
            w.B(0x81).U16((ushort)cols.Count);
            foreach (var c in cols) { w.I32(0).U16((ushort)(c.Identity ? 0x19 : 0x09)); c.WriteTypeInfo(w); w.BVar(c.Name); }
            var tables = cols.Where(c => c.Table != null).Select(c => c.Table).Distinct().ToList();
            if (tables.Count > 0) // browse mode: TABNAME (schema.table) and COLINFO (table, key, expression, base name) tokens
            {
                var tn = new W(); foreach (var t in tables) { tn.B(2); foreach (var part in t.Split('.')) tn.UsVar(part); }
                var ci = new W();
                for (int i = 0; i < cols.Count; i++)
                {
                    var c = cols[i]; bool other = c.Base != null && c.Base != c.Name;
                    ci.B((byte)(i + 1)).B((byte)(tables.IndexOf(c.Table) + 1)).B((byte)((c.Table == null ? 0x04 : 0) | (c.Key ? 0x08 : 0) | (other ? 0x20 : 0)));
                    if (other) ci.BVar(c.Base);
                }
                w.B(0xA4).U16((ushort)tn.ToArray().Length).Bytes(tn.ToArray()).B(0xA5).U16((ushort)ci.ToArray().Length).Bytes(ci.ToArray());
            }
            foreach (var row in rows) { w.B(0xD1); for (int i = 0; i < cols.Count; i++) cols[i].WriteValue(w, row[i] is DBNull ? null : row[i]); }
            w.Done(done, 0x11, 0xC1, rows.Count);
        }

        // PostgreSQL error -> SQL Server error number, class and message, as SqlException callers (BLExceptionHandler) read them
        (int, byte, string) SqlError(Exception e, string kind)
        {
            if (!(e is PostgresException pe)) return (50000, 16, e.Message);
            string Key(string detail, out string val) { var m = Regex.Match(detail ?? "", @"Key \((.*?)\)=\((.*)\)"); val = m.Groups[2].Value; return m.Groups[1].Value; }
            var table = pe.SchemaName + "." + pe.TableName;
            switch (pe.SqlState)
            {
                case "23505":
                    Key(pe.Detail, out var dup);
                    return (2627, 14, $"Violation of {(pe.ConstraintName?.EndsWith("_pkey") == true || pe.ConstraintName?.StartsWith("pk_") == true ? "PRIMARY KEY" : "UNIQUE KEY")} constraint '{pe.ConstraintName}'. Cannot insert duplicate key in object '{table}'. The duplicate key value is ({dup}).");
                case "23503":
                    {
                        var col = Key(pe.Detail, out _);
                        bool referenced = (pe.Detail ?? "").Contains("is still referenced");
                        var other = Regex.Match(pe.Detail ?? "", @"table ""(.*?)""").Groups[1].Value;
                        if (kind != "INSERT" && kind != "UPDATE" && kind != "DELETE" && kind != "MERGE") kind = referenced ? "DELETE" : "INSERT";
                        return (547, 16, referenced
                            ? $"The {kind} statement conflicted with the REFERENCE constraint \"{pe.ConstraintName}\". The conflict occurred in database \"{curDb}\", table \"{table}\", column '{col}'."
                            : $"The {kind} statement conflicted with the FOREIGN KEY constraint \"{pe.ConstraintName}\". The conflict occurred in database \"{curDb}\", table \"{pe.SchemaName}.{other}\", column '{col}'.");
                    }
                case "22001": return (8152, 16, "String or binary data would be truncated.");
                case "23502": return (515, 16, $"Cannot insert the value NULL into column '{pe.ColumnName}', table '{curDb}.{table}'; column does not allow nulls. {(kind == "UPDATE" ? "UPDATE" : "INSERT")} fails.");
                case "P0001": return (50000, 16, pe.MessageText);
                // Errors 208, 207 and 102 carry PostgreSQL's message text after a short prefix,
                // not SQL Server's own wording for these errors.
                case "42P01": return (208, 16, "Invalid object name: " + pe.MessageText);
                case "42703": return (207, 16, "Invalid column name: " + pe.MessageText);
                case "42601": return (102, 15, "Incorrect syntax: " + pe.MessageText);
                // Error 1205 here leaves the transaction open, because RunSql only rolls back to
                // the statement savepoint. SQL Server rolls back the whole transaction of the
                // deadlock victim.
                case "40P01": return (1205, 13, "Transaction was deadlocked: " + pe.MessageText);
                default: return (50000, 16, pe.MessageText + " [" + pe.SqlState + "]");
            }
        }
    }
}
