// Stands for Microsoft SQL Server: a TDS 7.4 server on 127.0.0.1 that takes the project's SqlClient connections and runs each request on PostgreSQL 15 through Npgsql.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Npgsql;
using NpgsqlTypes;

namespace Tds
{
    public static class Program
    {
        // PostgreSQL server and credentials: the stand-in's own settings (PGHOST, PGPORT, PGUSER, PGPASSWORD), not the SQL login;
        // no command timeout of its own (Npgsql's breaks the connection): the client's timeout is SqlClient's
        static string Env(string n, string d) => string.IsNullOrEmpty(Environment.GetEnvironmentVariable(n)) ? d : Environment.GetEnvironmentVariable(n);
        public static string PgBase = $"Host={Env("PGHOST", "127.0.0.1")};Port={Env("PGPORT", "5432")};Username={Env("PGUSER", "postgres")};Password={Env("PGPASSWORD", "postgres")};Search Path=dbo,public;Command Timeout=0";
        public static bool Verbose = Environment.GetEnvironmentVariable("TDS_VERBOSE") == "1";
        public static void Log(string s) { if (Verbose) Console.WriteLine(s); }
        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 1433;
            // the type tinyint of helpers.sql is smallint's storage: read it with smallint's handler
            NpgsqlConnection.GlobalTypeMapper.AddMapping(new Npgsql.TypeMapping.NpgsqlTypeMappingBuilder { PgTypeName = "tinyint", TypeHandlerFactory = new TinyintHandlerFactory() }.Build());
            var l = new TcpListener(IPAddress.Loopback, port); l.Start();
            Console.WriteLine("listening on " + port);
            while (true)
            {
                var c = l.AcceptTcpClient(); c.NoDelay = true;
                new Thread(() => { try { new Conn(c).Run(); } catch (EndOfStreamException) { } catch (Exception e) { Console.WriteLine("conn ended: " + e.GetType().Name + ": " + e.Message); } finally { c.Close(); } }) { IsBackground = true }.Start();
            }
        }
    }

    sealed class TinyintHandlerFactory : Npgsql.TypeHandling.NpgsqlTypeHandlerFactory<short>
    {
        public override Npgsql.TypeHandling.NpgsqlTypeHandler<short> Create(Npgsql.PostgresTypes.PostgresType pgType, NpgsqlConnection conn) => new Npgsql.TypeHandlers.NumericHandlers.Int16Handler(pgType);
    }

    sealed class P
    {
        public string Name; public byte Type; public bool Output; public object Value; public NpgsqlDbType Db; public int Len, Prec, Scale; public byte[] Collation;
        public bool Infer; // type taken from the value (DECLARE)
        public string TypeName; public List<P> Cols; public List<object[]> Rows; // table-valued parameter
    }

    sealed partial class Conn
    {
        readonly Stream s; NpgsqlConnection pg; NpgsqlTransaction tx; string loginDb, curDb; int packetSize = 4096; bool mars, smp;
        // SMP state per session: sid -> (sendSeq, recvSeq, buffer)
        readonly Dictionary<int, int[]> seq = new Dictionary<int, int[]>();
        readonly Dictionary<int, MemoryStream> partial = new Dictionary<int, MemoryStream>();
        static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 }; // Latin1_General_CI_AS-ish (LCID 1033)
        public Conn(TcpClient c) { s = c.GetStream(); }

        byte[] ReadExact(int n) { var b = new byte[n]; int o = 0; while (o < n) { int r = s.Read(b, o, n - o); if (r <= 0) throw new EndOfStreamException(); o += r; } return b; }

        // returns a full TDS message (type, status, payload, sid)
        (byte type, byte status, byte[] data, int sid) ReadMessage()
        {
            while (true)
            {
                if (!smp)
                {
                    var ms = new MemoryStream(); byte type = 0, st0 = 0; bool first = true;
                    while (true)
                    {
                        var h = ReadExact(8); int len = (h[2] << 8) | h[3];
                        var body = ReadExact(len - 8); ms.Write(body, 0, body.Length);
                        if (first) { type = h[0]; st0 = h[1]; first = false; }
                        if ((h[1] & 1) != 0) return (type, st0, ms.ToArray(), 0);
                    }
                }
                var sh = ReadExact(16);
                if (sh[0] != 0x53) throw new Exception("bad SMP header");
                int flags = sh[1], sid = BitConverter.ToUInt16(sh, 2), slen = BitConverter.ToInt32(sh, 4), sq = BitConverter.ToInt32(sh, 8);
                var payload = ReadExact(slen - 16);
                Program.Log($"SMP in flags={flags} sid={sid} len={slen} seq={sq} wnd={BitConverter.ToInt32(sh, 12)}");
                if (!seq.ContainsKey(sid)) seq[sid] = new int[2];
                if ((flags & 1) != 0) continue; // SYN
                if ((flags & 4) != 0) { SendSmp(sid, 4, null); seq.Remove(sid); continue; } // FIN -> FIN
                if ((flags & 8) == 0) continue; // ACK
                seq[sid][1] = sq;
                SendSmp(sid, 2, null); // ACK, opens window
                if (!partial.TryGetValue(sid, out var buf)) partial[sid] = buf = new MemoryStream();
                buf.Write(payload, 8, payload.Length - 8);
                if ((payload[1] & 1) != 0) { partial.Remove(sid); return (payload[0], payload[1], buf.ToArray(), sid); }
            }
        }

        void SendSmp(int sid, byte flags, byte[] data)
        {
            var st = seq[sid]; if (flags == 8) st[0]++;
            int len = 16 + (data?.Length ?? 0);
            var h = new byte[16]; h[0] = 0x53; h[1] = flags;
            BitConverter.GetBytes((ushort)sid).CopyTo(h, 2); BitConverter.GetBytes(len).CopyTo(h, 4);
            BitConverter.GetBytes(st[0]).CopyTo(h, 8); BitConverter.GetBytes(st[1] + 4).CopyTo(h, 12);
            s.Write(h, 0, 16); if (data != null) s.Write(data, 0, data.Length);
        }

        void Send(byte[] msg, int sid, byte type = 4)
        {
            int max = packetSize - 8, off = 0; byte id = 1;
            do
            {
                int n = Math.Min(max, msg.Length - off);
                var p = new byte[n + 8]; p[0] = type; p[1] = (byte)(off + n >= msg.Length ? 1 : 0);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = id++;
                Array.Copy(msg, off, p, 8, n); off += n;
                if (smp) SendSmp(sid, 8, p); else s.Write(p, 0, p.Length);
            } while (off < msg.Length);
            s.Flush();
        }

        public void Run()
        {
            try { Loop(); } finally { pg?.Close(); } // an open transaction is rolled back
        }

        void Loop()
        {
            while (true)
            {
                var (type, status, d, sid) = ReadMessage();
                Program.Log($"<- type {type} status {status} len {d.Length} sid {sid}");
                var w = new W();
                if ((status & 0x18) != 0) // reset connection (0x10: keeping the transaction); the client goes back to its login database by itself
                {
                    // A reset here rolls back the transaction (unless bit 0x10 asks to keep it)
                    // and returns to the login database. fmtOnly, browse and other session state
                    // stay as they were, whereas SQL Server's reset also restores SET options and
                    // drops temporary tables.
                    if ((status & 0x08) != 0 && tx != null) { tx.Rollback(); tx = null; nest = 0; }
                    if (curDb != loginDb && tx == null) SwitchDb(loginDb);
                    w.B(0xE3).U16(3).B(18).B(0).B(0);
                }
                try
                {
                    switch (type)
                    {
                        case 18: PreLogin(d, w); break;
                        case 16: Login(d, w); Send(w.ToArray(), sid); if (mars) smp = true; continue;
                        case 1: SqlBatch(d, w); break;
                        case 3: Rpc(d, w); break;
                        case 14: TranMgr(d, w); break;
                        // Each request runs to its end before the next message is read, so an
                        // attention cannot stop one. It only gets a DONE with the acknowledgement
                        // bit 0x20, where SQL Server cancels the running request.
                        case 6: w.Done(0xFD, 0x20, 0, 0); break; // attention
                        case 7: BulkLoad(d, w); break;
                        default: throw new Exception("unsupported packet type " + type);
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine("ERROR: " + e.Message);
                    var (num, cls, msg) = SqlError(e, "");
                    w.Error(msg, num, cls);
                    w.Done(0xFD, 0x02, 0, 0);
                }
                Send(w.ToArray(), sid);
            }
        }

        void PreLogin(byte[] d, W w)
        {
            for (int i = 0; d[i] != 0xFF; i += 5)
                if (d[i] == 4) { int off = (d[i + 1] << 8) | d[i + 2]; mars = d[off] == 1 && Environment.GetEnvironmentVariable("TDS_NOMARS") != "1"; }
            Program.Log("prelogin: client MARS=" + mars);
            // options: VERSION(6) ENCRYPTION(1)=NOT_SUP INSTOPT(1) THREADID(0) MARS(1)
            byte[] hdr = { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF };
            // The ENCRYPTION option is answered with 2, not supported, so no TLS handshake follows
            // and the login travels unencrypted. SQL Server can negotiate TLS at this step.
            w.Bytes(hdr).Bytes(new byte[] { 11, 0, 0x0C, 0x38, 0, 0 }).B(2).B(0).B((byte)(mars ? 1 : 0));
        }

        void Login(byte[] d, W w)
        {
            string Str(int at) { int o = BitConverter.ToUInt16(d, at), n = BitConverter.ToUInt16(d, at + 2); return Encoding.Unicode.GetString(d, o, n * 2); }
            packetSize = BitConverter.ToInt32(d, 8); if (packetSize < 512) packetSize = 4096;
            // An empty database name in the login opens PostgreSQL's postgres database, where SQL
            // Server would use the login's default database.
            var db = Str(68); if (db == "") db = "postgres";
            loginDb = curDb = db;
            Program.Log($"login: tds=0x{BitConverter.ToUInt32(d, 4):X8} user={Str(40)} app={Str(48)} db={db} packet={packetSize} flags3=0x{d[27]:X2} sspi={BitConverter.ToUInt16(d, 80)}");
            if ((d[27] & 0x10) != 0) { int fe = BitConverter.ToInt32(d, BitConverter.ToUInt16(d, 56)); var ids = new List<string>(); while (fe < d.Length && d[fe] != 0xFF) { ids.Add("0x" + d[fe].ToString("X2")); fe += 5 + BitConverter.ToInt32(d, fe + 1); } Program.Log("login feature ext requested: " + string.Join(",", ids)); }
            // The login's user name and password are never checked, so every login is accepted.
            // SQL Server rejects a failed login with error 18456.
            pg = OpenPg(db);
            w.EnvStr(1, db, "master");
            w.B(0xE3).U16((ushort)(1 + 1 + 5 + 1)).B(7).B(5).Bytes(Collation).B(0);
            w.EnvStr(2, "us_english", "");
            w.EnvStr(4, packetSize.ToString(), packetSize.ToString());
            var prog = "Microsoft SQL Server";
            w.B(0xAD).U16((ushort)(1 + 4 + 1 + prog.Length * 2 + 4)).B(1).Bytes(new byte[] { 0x74, 0, 0, 4 }).BVar(prog).Bytes(new byte[] { 11, 0, 0x0C, 0x38 });
            w.Done(0xFD, 0, 0, 0);
        }

        void TranMgr(byte[] d, W w)
        {
            int p = BitConverter.ToInt32(d, 0); int req = BitConverter.ToUInt16(d, p);
            Program.Log("TM request " + req);
            var desc = BitConverter.GetBytes(1L);
            if (req == 5) // begin
            {
                int iso = d[p + 2];
                var lvl = iso == 1 ? "READ UNCOMMITTED" : iso == 3 ? "REPEATABLE READ" : iso == 4 || iso == 5 ? "SERIALIZABLE" : "READ COMMITTED";
                // Read uncommitted runs as READ COMMITTED here, so dirty reads never occur as they
                // can in SQL Server. Snapshot (5) is given PostgreSQL SERIALIZABLE, which SQL
                // Server's snapshot isolation is not.
                tx = pg.BeginTransaction(iso == 3 ? System.Data.IsolationLevel.RepeatableRead : iso >= 4 ? System.Data.IsolationLevel.Serializable : System.Data.IsolationLevel.ReadCommitted);
                w.B(0xE3).U16(1 + 1 + 8 + 1).B(8).B(8).Bytes(desc).B(0);
            }
            else if (req == 7 || req == 8) // commit / rollback
            {
                if (tx != null) { if (req == 7) tx.Commit(); else tx.Rollback(); tx = null; }
                w.B(0xE3).U16(1 + 1 + 1 + 8).B((byte)(req == 7 ? 9 : 10)).B(0).B(8).Bytes(desc);
            }
            else if (req == 9) { var name = Encoding.Unicode.GetString(d, p + 3, d[p + 2] * 2); tx.Save(name); }
            else throw new Exception("TM request " + req + " not supported");
            w.Done(0xFD, 0, 0, 0);
        }

        void SqlBatch(byte[] d, W w)
        {
            int hl = BitConverter.ToInt32(d, 0);
            var sql = Encoding.Unicode.GetString(d, hl, d.Length - hl);
            Exec(sql, new List<P>(), w, false);
        }

        // ---------------- RPC ----------------
        void Rpc(byte[] d, W w)
        {
            var r = new R(d) { Pos = BitConverter.ToInt32(d, 0) };
            int nameLen = r.U16(); string proc; int procId = 0;
            if (nameLen == 0xFFFF) { procId = r.U16(); proc = "#" + procId; } else proc = r.Str(nameLen);
            r.U16(); // option flags
            var ps = new List<P>();
            while (r.Pos < d.Length && d[r.Pos] != 0x80 && d[r.Pos] != 0xFF && d[r.Pos] != 0xFE) ps.Add(ReadParam(r));
            Program.Log("RPC " + proc + " " + string.Join(", ", ps.Select(x => $"{x.Name}:0x{x.Type:X2}={x.Value}")));
            if (procId == 10 || proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var sql = (string)ps[0].Value;
                Exec(sql, ps.Skip(2).ToList(), w, true);
                w.B(0x79).I32(0); w.Done(0xFE, 0, 0xE0, 0);
                return;
            }
            // stored procedure -> PG function: SELECT * FROM name(p => @p, ...)
            var ins = ps.Where(x => !x.Output).ToList(); var outs = ps.Where(x => x.Output).ToList();
            var fn = string.Join(".", proc.Split('.').Select(x => x.Trim('[', ']').ToLowerInvariant()));
            var text = "SELECT * FROM " + fn + "(" + string.Join(", ", ins.Select(x => TSqlToPg.ParamName(x.Name) + " => @" + TSqlToPg.ParamName(x.Name))) + ")";
            var b = new Batch { Ps = ins, InProc = true };
            // When the procedure has output parameters, its result sets are not sent; only the
            // output values, taken from the first row, are returned. SQL Server sends a
            // procedure's result sets as well as its output parameters.
            var rows = RunSql(text, b, w, "EXECUTE", outs.Count == 0);
            int ord = 0;
            foreach (var o in ps)
            {
                if (o.Output)
                {
                    object v = null; var key = TSqlToPg.ParamName(o.Name);
                    if (rows != null && rows.Count > 0 && rows[0].TryGetValue(key, out var vv)) v = vv;
                    w.B(0xAC).U16((ushort)ord).BVar(o.Name).B(1).I32(0).U16(1);
                    var col = Col.FromParam(o); col.WriteTypeInfo(w); col.WriteValue(w, v);
                }
                ord++;
            }
            // The return status is always 0 here, whereas SQL Server sends the value of the
            // procedure's RETURN statement.
            w.B(0x79).I32(0); w.Done(0xFE, 0, 0xE0, 0);
        }

        P ReadParam(R r)
        {
            var p = new P { Name = r.Str(r.B()) }; p.Output = (r.B() & 1) != 0; p.Type = r.B();
            if (p.Type == 0xF3) { ReadTvp(r, p); return p; }
            ReadTypeInfo(r, p); ReadValue(r, p); return p;
        }
        // table-valued parameter: TVP_TYPENAME, TVP_COLMETADATA, optional order tokens, rows (TVP_ROW ... TVP_END)
        static void ReadTvp(R r, P p)
        {
            r.Str(r.B()); r.Str(r.B()); p.TypeName = r.Str(r.B());
            p.Cols = new List<P>(); p.Rows = new List<object[]>();
            int n = r.U16(); if (n == 0xFFFF) n = 0;
            for (int i = 0; i < n; i++) { r.I32(); r.U16(); var c = new P { Type = r.B() }; ReadTypeInfo(r, c); c.Name = r.Str(r.B()); p.Cols.Add(c); }
            for (byte t = r.B(); t != 0; t = r.B())
            {
                int k = r.U16();
                for (int i = 0; i < k; i++) { r.U16(); if (t == 0x10) r.B(); }
            }
            while (r.B() == 1)
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) { var c = p.Cols[i]; var v = new P { Type = c.Type, Len = c.Len, Prec = c.Prec, Scale = c.Scale }; ReadValue(r, v); row[i] = v.Value; c.Db = v.Db; }
                p.Rows.Add(row);
            }
        }

        static void ReadTypeInfo(R r, P p)
        {
            switch (p.Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x24: case 0x6E: p.Len = r.B(); break;
                case 0x6A: case 0x6C: p.Len = r.B(); p.Prec = r.B(); p.Scale = r.B(); break;
                case 0x28: break;
                case 0x29: case 0x2A: case 0x2B: p.Scale = r.B(); break;
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: p.Len = r.U16(); p.Collation = r.Bytes(5); break;
                case 0xA5: case 0xAD: p.Len = r.U16(); break;
                case 0x63: case 0x23: p.Len = r.I32(); p.Collation = r.Bytes(5); break;
                case 0x22: p.Len = r.I32(); break;
                default: throw new Exception($"RPC param type 0x{p.Type:X2} not supported");
            }
        }
        static void ReadValue(R r, P p)
        {
            switch (p.Type)
            {
                case 0x26: { int n = r.B(); p.Db = p.Len == 1 || p.Len == 2 ? NpgsqlDbType.Smallint : p.Len == 4 ? NpgsqlDbType.Integer : NpgsqlDbType.Bigint; if (n == 0) break; p.Value = n == 1 ? (short)r.B() : n == 2 ? (short)r.U16() : n == 4 ? (object)r.I32() : r.I64(); break; }
                case 0x68: { p.Db = NpgsqlDbType.Boolean; if (r.B() != 0) p.Value = r.B() != 0; break; }
                case 0x6D: { p.Db = p.Len == 4 ? NpgsqlDbType.Real : NpgsqlDbType.Double; int n = r.B(); if (n == 4) p.Value = BitConverter.ToSingle(r.Bytes(4), 0); else if (n == 8) p.Value = BitConverter.ToDouble(r.Bytes(8), 0); break; }
                case 0x6E: { p.Db = NpgsqlDbType.Numeric; int n = r.B(); if (n == 8) { long hi = (uint)r.I32(); long lo = (uint)r.I32(); p.Value = ((hi << 32) | lo) / 10000m; } else if (n == 4) p.Value = r.I32() / 10000m; break; }
                case 0x6F: { p.Db = NpgsqlDbType.Timestamp; int n = r.B(); if (n == 8) { int days = r.I32(); uint t = (uint)r.I32(); p.Value = new DateTime(1900, 1, 1).AddDays(days).AddTicks((long)Math.Round(t * 100000.0 / 3)); } else if (n == 4) { int days = r.U16(); int mins = r.U16(); p.Value = new DateTime(1900, 1, 1).AddDays(days).AddMinutes(mins); } break; }
                case 0x24: { p.Db = NpgsqlDbType.Uuid; int n = r.B(); if (n == 16) p.Value = new Guid(r.Bytes(16)); break; }
                case 0x6A: case 0x6C: { p.Db = NpgsqlDbType.Numeric; int n = r.B(); if (n == 0) break; bool pos = r.B() == 1; var mag = new BigInteger(r.Bytes(n - 1).Concat(new byte[] { 0 }).ToArray()); p.Value = ToDecimal(mag, pos, p.Scale); break; }
                case 0x28: { p.Db = NpgsqlDbType.Date; int n = r.B(); if (n == 3) p.Value = new DateTime(1, 1, 1).AddDays(r.U24()); break; }
                case 0x29: { p.Db = NpgsqlDbType.Time; int n = r.B(); if (n > 0) p.Value = new TimeSpan(ReadTime(r, n, p.Scale)); break; }
                case 0x2A: { p.Db = NpgsqlDbType.Timestamp; int n = r.B(); if (n > 0) { long t = ReadTime(r, n - 3, p.Scale); p.Value = new DateTime(1, 1, 1).AddDays(r.U24()).AddTicks(t); } break; }
                // The datetimeoffset offset is read and dropped, so the parameter reaches
                // PostgreSQL as the UTC instant alone. SQL Server keeps the offset with the value.
                case 0x2B: { p.Db = NpgsqlDbType.TimestampTz; int n = r.B(); if (n > 0) { long t = ReadTime(r, n - 5, p.Scale); var dt = new DateTime(1, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddDays(r.U24()).AddTicks(t); r.U16(); p.Value = dt; } break; }
                case 0xE7: case 0xA7: case 0xEF: case 0xAF: case 0xA5: case 0xAD:
                    {
                        bool bin = p.Type == 0xA5 || p.Type == 0xAD; p.Db = bin ? NpgsqlDbType.Bytea : NpgsqlDbType.Text;
                        byte[] raw = p.Len == 0xFFFF ? r.Plp() : ReadShort(r);
                        if (raw != null) p.Value = bin ? (object)raw : (p.Type == 0xE7 || p.Type == 0xEF ? Encoding.Unicode : Latin1).GetString(raw);
                        break;
                    }
                case 0x63: case 0x23: case 0x22:
                    {
                        p.Db = p.Type == 0x22 ? NpgsqlDbType.Bytea : NpgsqlDbType.Text; int n = r.I32();
                        if (n != -1) { var raw = r.Bytes(n); p.Value = p.Type == 0x22 ? (object)raw : (p.Type == 0x63 ? Encoding.Unicode : Latin1).GetString(raw); }
                        break;
                    }
            }
            if (p.Db == NpgsqlDbType.Text) p.Db = NpgsqlDbType.Unknown; // let PG infer, like T-SQL implicit conversion
        }
        static readonly Encoding Latin1 = Encoding.GetEncoding(28591);
        static byte[] ReadShort(R r) { int n = r.U16(); return n == 0xFFFF ? null : r.Bytes(n); }
        static long ReadTime(R r, int n, int scale) { long v = 0; for (int i = 0; i < n; i++) v |= (long)r.B() << (8 * i); for (int i = scale; i < 7; i++) v *= 10; return v; }
        static decimal ToDecimal(BigInteger mag, bool pos, int scale)
        {
            // A numeric value with more significant digits than System.Decimal's 96 bits can hold
            // loses its lowest digits here. SQL Server keeps all 38 digits of decimal(38).
            while (mag > new BigInteger(decimal.MaxValue) && scale > 0) { mag /= 10; scale--; }
            var b = mag.ToByteArray(); var x = new byte[16]; Array.Copy(b, x, Math.Min(12, b.Length));
            return new decimal(BitConverter.ToInt32(x, 0), BitConverter.ToInt32(x, 4), BitConverter.ToInt32(x, 8), !pos, (byte)scale);
        }

        // ---------------- Bulk load (INSERT BULK) ----------------
        string bulkTable; List<string> bulkCols;
        void BulkMeta(string table, W w)
        {
            SendRows(w, new List<Col> { new Col { Name = "", Clr = typeof(int) } }, new List<object[]> { new object[] { tx != null ? 1 : 0 } }, 0xFD);
            List<Col> cols;
            using (var cmd = new NpgsqlCommand("SELECT * FROM " + table + " LIMIT 0", pg, tx)) using (var rd = cmd.ExecuteReader())
            { var sc = rd.GetColumnSchema(); cols = Enumerable.Range(0, rd.FieldCount).Select(i => Col.Of(rd.GetName(i), rd, sc, i)).ToList(); }
            SendRows(w, cols, new List<object[]>(), 0xFD);
            var cc = new[] { "colid", "name", "tds_collation", "collation_name" }.Select((n, i) => new Col { Name = n, Clr = i == 0 ? typeof(int) : i == 2 ? typeof(byte[]) : typeof(string) }).ToList();
            SendRows(w, cc, cols.Select((c, i) => new object[] { i + 1, c.Name, null, null }).ToList(), 0xFD);
            w.Done(0xFD, 0, 0, 0);
        }

        void BulkLoad(byte[] d, W w)
        {
            var r = new R(d); if (r.B() != 0x81) throw new Exception("bulk: COLMETADATA expected");
            int n = r.U16(); var meta = new List<P>();
            for (int i = 0; i < n; i++)
            {
                r.I32(); r.U16(); var p = new P { Type = r.B() }; ReadTypeInfo(r, p);
                if (p.Type == 0x22 || p.Type == 0x23 || p.Type == 0x63) { int parts = r.B(); for (int k = 0; k < parts; k++) r.Str(r.U16()); }
                p.Name = r.Str(r.B()); meta.Add(p);
            }
            var rows = new List<object[]>();
            while (d[r.Pos] == 0xD1)
            {
                r.B(); var row = new object[n];
                for (int i = 0; i < n; i++) { var p = new P { Type = meta[i].Type, Len = meta[i].Len, Prec = meta[i].Prec, Scale = meta[i].Scale }; ReadValue(r, p); row[i] = p.Value; if (rows.Count == 0) meta[i].Db = p.Db; }
                rows.Add(row);
            }
            var names = meta.Select(m => m.Name).ToList();
            // Rows go in as ordinary multi-row INSERTs of up to 500 rows each, so triggers fire
            // and constraints are checked on every row. By default, SQL Server's bulk load fires
            // no triggers and skips check and foreign key constraints unless FIRE_TRIGGERS or
            // CHECK_CONSTRAINTS is given.
            foreach (var chunk in rows.Select((x, i) => (x, i)).GroupBy(x => x.i / 500))
                using (var cmd = new NpgsqlCommand("", pg, tx))
                {
                    var vals = new List<string>();
                    foreach (var (row, i) in chunk)
                    {
                        vals.Add("(" + string.Join(", ", row.Select((v, j) => "@b" + i + "_" + j)) + ")");
                        for (int j = 0; j < n; j++) cmd.Parameters.Add(new NpgsqlParameter("b" + i + "_" + j, meta[j].Db) { Value = row[j] ?? DBNull.Value });
                    }
                    cmd.CommandText = "INSERT INTO " + bulkTable + " (" + string.Join(", ", names.Select(x => "\"" + x.ToLowerInvariant() + "\"")) + ") VALUES " + string.Join(", ", vals);
                    cmd.ExecuteNonQuery();
                }
            Program.Log($"bulk: {rows.Count} rows into {bulkTable}");
            w.Done(0xFD, 0x10, 0, rows.Count);
        }
    }

    // Column description + TDS encoding of values
    sealed class Col
    {
        public string Name, PgType; public Type Clr; public int Scale;
        public string Table, Base; public bool Key, Identity; public int Size; // browse mode: base table, base column, key, identity, declared length (a long key can't be compared)
        public static Col Of(string name, NpgsqlDataReader rd, System.Collections.ObjectModel.ReadOnlyCollection<Npgsql.Schema.NpgsqlDbColumn> sc, int i, bool browse = false)
        {
            var t = rd.GetDataTypeName(i); if (t == "public.tinyint") t = "tinyint";
            var c = new Col { Name = name, Clr = t == "tinyint" ? typeof(byte) : rd.GetFieldType(i), PgType = t, Scale = sc?[i].NumericScale ?? -1 };
            if (browse && sc[i].BaseTableName != null) { c.Table = sc[i].BaseSchemaName + "." + sc[i].BaseTableName; c.Base = sc[i].BaseColumnName; c.Key = sc[i].IsKey == true; c.Identity = sc[i].IsAutoIncrement == true; c.Size = c.Clr == typeof(string) && sc[i].ColumnSize <= 4000 ? sc[i].ColumnSize ?? 0 : 0; }
            return c;
        }
        public static Col FromParam(P p)
        {
            var c = new Col { Name = p.Name };
            switch (p.Db) { case NpgsqlDbType.Integer: c.Clr = typeof(int); break; case NpgsqlDbType.Bigint: c.Clr = typeof(long); break; case NpgsqlDbType.Smallint: c.Clr = typeof(short); break; case NpgsqlDbType.Boolean: c.Clr = typeof(bool); break; case NpgsqlDbType.Numeric: c.Clr = typeof(decimal); c.Scale = p.Scale; break; case NpgsqlDbType.Double: c.Clr = typeof(double); break; case NpgsqlDbType.Timestamp: c.Clr = typeof(DateTime); break; case NpgsqlDbType.Bytea: c.Clr = typeof(byte[]); break; case NpgsqlDbType.Uuid: c.Clr = typeof(Guid); break; default: c.Clr = typeof(string); break; }
            return c;
        }
        public void Fix(IEnumerable<object> vals) { if (Clr == typeof(decimal) && Scale < 0) Scale = vals.OfType<decimal>().Select(d => (decimal.GetBits(d)[3] >> 16) & 0xFF).DefaultIfEmpty(2).Max(); }
        public void WriteTypeInfo(W w)
        {
            if (Clr == typeof(int)) w.B(0x26).B(4);
            else if (Clr == typeof(long)) w.B(0x26).B(8);
            else if (Clr == typeof(short)) w.B(0x26).B(2);
            else if (Clr == typeof(byte)) w.B(0x26).B(1);
            else if (Clr == typeof(bool)) w.B(0x68).B(1);
            else if (Clr == typeof(decimal)) w.B(0x6A).B(17).B(38).B((byte)Scale);
            else if (Clr == typeof(double)) w.B(0x6D).B(8);
            else if (Clr == typeof(float)) w.B(0x6D).B(4);
            else if (Clr == typeof(DateTime) && PgType == "date") w.B(0x28);
            else if (Clr == typeof(DateTime)) w.B(0x2A).B(7);
            else if (Clr == typeof(TimeSpan)) w.B(0x29).B(7);
            else if (Clr == typeof(Guid)) w.B(0x24).B(16);
            else if (Clr == typeof(byte[])) w.B(0xA5).U16(0xFFFF);
            else w.B(0xE7).U16((ushort)(Size > 0 ? Size * 2 : 0xFFFF)).Bytes(new byte[] { 0x09, 0x04, 0xD0, 0x00, 0x34 });
        }
        public void WriteValue(W w, object v)
        {
            if (Clr == typeof(byte[]) || Clr == typeof(string) || !(Clr.IsPrimitive || Clr == typeof(decimal) || Clr == typeof(DateTime) || Clr == typeof(TimeSpan) || Clr == typeof(Guid)))
            {
                if (Size > 0) { if (v == null) w.U16(0xFFFF); else w.U16((ushort)(((string)v).Length * 2)).Bytes(Encoding.Unicode.GetBytes((string)v)); return; }
                if (v == null) { w.I64(-1); return; }
                var b = v as byte[] ?? Encoding.Unicode.GetBytes(v is string s ? s : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture));
                w.I64(b.Length); if (b.Length > 0) { w.I32(b.Length).Bytes(b); } w.I32(0); return;
            }
            if (v == null) { w.B(0); return; }
            if (Clr == typeof(int)) w.B(4).I32(Convert.ToInt32(v));
            else if (Clr == typeof(long)) w.B(8).I64(Convert.ToInt64(v));
            else if (Clr == typeof(short)) w.B(2).U16((ushort)Convert.ToInt16(v));
            else if (Clr == typeof(byte)) w.B(1).B(Convert.ToByte(v));
            else if (Clr == typeof(bool)) w.B(1).B((byte)((bool)v ? 1 : 0));
            else if (Clr == typeof(double)) w.B(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
            else if (Clr == typeof(float)) w.B(4).Bytes(BitConverter.GetBytes(Convert.ToSingle(v)));
            else if (Clr == typeof(Guid)) w.B(16).Bytes(((Guid)v).ToByteArray());
            else if (Clr == typeof(decimal))
            {
                var d = Convert.ToDecimal(v); var bits = decimal.GetBits(d); int sc = (bits[3] >> 16) & 0xFF;
                var mag = new BigInteger(new byte[12].Select((_, i) => (byte)(bits[i / 4] >> (8 * (i % 4)))).Concat(new byte[] { 0 }).ToArray());
                for (int i = sc; i < Scale; i++) mag *= 10;
                for (int i = Scale; i < sc; i++) mag /= 10;
                var mb = mag.ToByteArray(); var x = new byte[16]; Array.Copy(mb, x, Math.Min(16, mb.Length));
                w.B(17).B((byte)(d < 0 ? 0 : 1)).Bytes(x);
            }
            else if (Clr == typeof(DateTime) && PgType == "date") { w.B(3).U24((int)(((DateTime)v).Date - DateTime.MinValue).TotalDays); }
            else if (Clr == typeof(DateTime)) { var dt = (DateTime)v; long t = dt.TimeOfDay.Ticks; w.B(8).Bytes(BitConverter.GetBytes(t).Take(5).ToArray()).U24((int)(dt.Date - DateTime.MinValue).TotalDays); }
            else if (Clr == typeof(TimeSpan)) { w.B(5).Bytes(BitConverter.GetBytes(((TimeSpan)v).Ticks).Take(5).ToArray()); }
        }
    }

    sealed class W
    {
        readonly MemoryStream m = new MemoryStream();
        public byte[] ToArray() => m.ToArray();
        public W B(byte b) { m.WriteByte(b); return this; }
        public W Bytes(byte[] b) { m.Write(b, 0, b.Length); return this; }
        public W U16(ushort v) => Bytes(BitConverter.GetBytes(v));
        public W U24(int v) => B((byte)v).B((byte)(v >> 8)).B((byte)(v >> 16));
        public W I32(int v) => Bytes(BitConverter.GetBytes(v));
        public W I64(long v) => Bytes(BitConverter.GetBytes(v));
        public W BVar(string s) { B((byte)s.Length); return Bytes(Encoding.Unicode.GetBytes(s)); }
        public W UsVar(string s) { U16((ushort)s.Length); return Bytes(Encoding.Unicode.GetBytes(s)); }
        public W EnvStr(byte type, string nv, string ov) { B(0xE3).U16((ushort)(1 + 1 + nv.Length * 2 + 1 + ov.Length * 2)).B(type); return BVar(nv).BVar(ov); }
        public W Done(byte tok, ushort status, ushort cmd, long rows) => B(tok).U16(status).U16(cmd).I64(rows);
        public W Info(int number, string msg) => Message(0xAB, msg, number, 0);
        public W Error(string msg, int number = 50000, byte cls = 16) => Message(0xAA, msg, number, cls);
        W Message(byte token, string msg, int number, byte cls)
        {
            if (msg.Length > 2000) msg = msg.Substring(0, 2000);
            // Every message names the server pgtds and carries state 1 and line number 1. These
            // are fixed values, where SQL Server gives its own server name and the line within the
            // batch.
            var srv = "pgtds"; int len = 4 + 1 + 1 + 2 + msg.Length * 2 + 1 + srv.Length * 2 + 1 + 4;
            return B(token).U16((ushort)len).I32(number).B(1).B(cls).UsVar(msg).BVar(srv).BVar("").I32(1);
        }
    }

    sealed class R
    {
        readonly byte[] d; public int Pos; public R(byte[] d) { this.d = d; }
        public byte B() => d[Pos++];
        public int U16() { int v = BitConverter.ToUInt16(d, Pos); Pos += 2; return v; }
        public int U24() { int v = d[Pos] | (d[Pos + 1] << 8) | (d[Pos + 2] << 16); Pos += 3; return v; }
        public int I32() { int v = BitConverter.ToInt32(d, Pos); Pos += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(d, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; Array.Copy(d, Pos, b, 0, n); Pos += n; return b; }
        public string Str(int chars) { var s = Encoding.Unicode.GetString(d, Pos, chars * 2); Pos += chars * 2; return s; }
        public byte[] Plp()
        {
            long total = I64(); if (total == -1) return null;
            var ms = new MemoryStream(); int n;
            while ((n = I32()) != 0) ms.Write(Bytes(n), 0, n);
            return ms.ToArray();
        }
    }
}
