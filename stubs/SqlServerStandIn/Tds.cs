// Stand-in for SQL Server, for running the database installer here: the TDS 7.4 side (MS-TDS). One Session per
// client connection: PRELOGIN (no encryption), LOGIN7, SQL batches, RPC (sp_executesql), transaction manager
// requests and attention; replies are token streams (COLMETADATA, ROW, DONE*, ENVCHANGE, LOGINACK, INFO, ERROR).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    enum ColType { Str, Int, BigInt, TinyInt, Bit, DateTime, Guid, Numeric }

    class Result
    {
        public string[] Names;
        public ColType[] Types;
        public List<object[]> Rows = new List<object[]>();
        public Result(params (string name, ColType type)[] cols) { Names = cols.Select(c => c.name).ToArray(); Types = cols.Select(c => c.type).ToArray(); }
    }

    /// <summary>A SQL Server error, sent to the client as an ERROR token.</summary>
    class SqlError : Exception
    {
        public int Number; public byte Class;
        public SqlError(int number, byte cls, string message) : base(message) { Number = number; Class = cls; }
    }

    /// <summary>Reads little-endian TDS fields from a message body.</summary>
    class Rd
    {
        readonly byte[] b; public int P;
        public Rd(byte[] body, int pos = 0) { b = body; P = pos; }
        public bool End => P >= b.Length;
        public byte U8() => b[P++];
        public int U16() { int v = BitConverter.ToUInt16(b, P); P += 2; return v; }
        public int I32() { int v = BitConverter.ToInt32(b, P); P += 4; return v; }
        public long I64() { long v = BitConverter.ToInt64(b, P); P += 8; return v; }
        public byte[] Bytes(int n) { var r = new byte[n]; Buffer.BlockCopy(b, P, r, 0, n); P += n; return r; }
        public string Chars(int n) => Encoding.Unicode.GetString(Bytes(n * 2));
        public long Le(int n) { long v = 0; for (int i = n - 1; i >= 0; i--) v = (v << 8) | b[P + i]; P += n; return v; }
        public void SkipAllHeaders() { P += BitConverter.ToInt32(b, P); }
    }

    /// <summary>Builds a reply token stream; each statement ends with a DONE (or DONEINPROC inside an RPC).</summary>
    class Reply
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public readonly BinaryWriter W;
        public byte DoneToken = 0xFD;
        public bool Failed;
        int lastDoneStatusOffset = -1;
        public Reply() { W = new BinaryWriter(Ms); }

        public static byte[] BVarChar(string s) => new[] { (byte)s.Length }.Concat(Encoding.Unicode.GetBytes(s)).ToArray();
        public static byte[] BVarByte(byte[] v) => new[] { (byte)v.Length }.Concat(v).ToArray();

        /// <summary>curCmd: 0xC1 SELECT, 0xC3 INSERT, 0xC5 UPDATE; the client counts affected rows of the others only.</summary>
        public void Done(int status, long count, byte token = 0, int curCmd = 0)
        {
            W.Write(token == 0 ? DoneToken : token);
            lastDoneStatusOffset = (int)Ms.Position;
            W.Write((ushort)(status | 0x01)); W.Write((ushort)curCmd); W.Write(count);  // 0x01 DONE_MORE, cleared by Finish
        }
        public void Count(long n, int curCmd) => Done(0x10, n, 0, curCmd);
        public void Empty() => Done(0, 0);

        public void EnvChange(byte type, byte[] newValue, byte[] oldValue)
        {
            W.Write((byte)0xE3); W.Write((ushort)(1 + newValue.Length + oldValue.Length)); W.Write(type); W.Write(newValue); W.Write(oldValue);
        }

        public void Message(bool error, int number, byte cls, string text)
        {
            var body = new MemoryStream(); var w = new BinaryWriter(body);
            w.Write(number); w.Write((byte)1); w.Write(cls);
            w.Write((ushort)text.Length); w.Write(Encoding.Unicode.GetBytes(text));
            // The server name is fixed, the procedure name is empty, and both the state byte
            // written above and the line number are always 1, where SQL Server reports the actual
            // state and the line in the batch.
            w.Write(BVarChar("SqlServerStandIn")); w.Write(BVarChar("")); w.Write(1);
            W.Write((byte)(error ? 0xAA : 0xAB)); W.Write((ushort)body.Length); W.Write(body.ToArray());
        }

        public void Error(SqlError e) { Failed = true; Message(true, e.Number, e.Class, e.Message); Done(0x02, 0); }

        public void Rows(Result r)
        {
            W.Write((byte)0x81); W.Write((ushort)r.Names.Length);
            // Every column is declared nullable, strings always as nvarchar(max) with the one
            // collation and numerics always as decimal(38,0), whereas SQL Server describes each
            // column by its declared type.
            for (int i = 0; i < r.Names.Length; i++)
            {
                W.Write(0); W.Write((ushort)0x0009);  // user type, flags: nullable | updateable-unknown
                switch (r.Types[i])
                {
                    case ColType.Str: W.Write((byte)0xE7); W.Write((ushort)0xFFFF); W.Write(Session.Collation); break;  // nvarchar(max)
                    case ColType.Int: W.Write((byte)0x26); W.Write((byte)4); break;
                    case ColType.BigInt: W.Write((byte)0x26); W.Write((byte)8); break;
                    case ColType.TinyInt: W.Write((byte)0x26); W.Write((byte)1); break;
                    case ColType.Bit: W.Write((byte)0x68); W.Write((byte)1); break;
                    case ColType.DateTime: W.Write((byte)0x6F); W.Write((byte)8); break;
                    case ColType.Guid: W.Write((byte)0x24); W.Write((byte)16); break;
                    case ColType.Numeric: W.Write((byte)0x6C); W.Write((byte)17); W.Write((byte)38); W.Write((byte)0); break;
                }
                W.Write(BVarChar(r.Names[i]));
            }
            foreach (object[] row in r.Rows)
            {
                W.Write((byte)0xD1);
                for (int i = 0; i < row.Length; i++) Value(r.Types[i], row[i]);
            }
            Done(0x10, r.Rows.Count, 0, 0xC1);
        }

        void Value(ColType t, object v)
        {
            if (v == null || v is DBNull) { if (t == ColType.Str) W.Write(ulong.MaxValue); else W.Write((byte)0); return; }
            switch (t)
            {
                case ColType.Str:
                    byte[] s = Encoding.Unicode.GetBytes(Convert.ToString(v));
                    W.Write((ulong)s.Length);
                    if (s.Length > 0) { W.Write(s.Length); W.Write(s); }
                    W.Write(0);
                    break;
                case ColType.Int: W.Write((byte)4); W.Write(Convert.ToInt32(v)); break;
                case ColType.BigInt: W.Write((byte)8); W.Write(Convert.ToInt64(v)); break;
                case ColType.TinyInt: W.Write((byte)1); W.Write(Convert.ToByte(v)); break;
                case ColType.Bit: W.Write((byte)1); W.Write((byte)(Convert.ToBoolean(v) ? 1 : 0)); break;
                case ColType.DateTime:
                    DateTime d = (DateTime)v;
                    W.Write((byte)8); W.Write((d.Date - new DateTime(1900, 1, 1)).Days);
                    W.Write((uint)Math.Min(Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3), 25919999));
                    break;
                case ColType.Guid: W.Write((byte)16); W.Write(((Guid)v).ToByteArray()); break;
                case ColType.Numeric:
                    byte[] m = BigInteger.Abs(new BigInteger(Convert.ToDecimal(v))).ToByteArray();
                    W.Write((byte)17); W.Write((byte)(Convert.ToDecimal(v) < 0 ? 0 : 1)); W.Write(m.Concat(new byte[16]).Take(16).ToArray());
                    break;
            }
        }

        /// <summary>Clears DONE_MORE on the last DONE (batch); an RPC ends with RETURNSTATUS and DONEPROC.</summary>
        public byte[] Finish(bool rpc)
        {
            if (rpc)
            {
                W.Write((byte)0x79); W.Write(0);
                Done(Failed ? 0x02 : 0, 0, 0xFE);
            }
            else if (lastDoneStatusOffset < 0) Empty();
            W.Flush();
            byte[] all = Ms.ToArray();
            all[lastDoneStatusOffset] &= 0xFE;
            return all;
        }
    }

    /// <summary>One client connection.</summary>
    class Session
    {
        // SQL_Latin1_General_CP1_CI_AS (LCID 0x0409, case/accent flags, sort id 52), sent for every database.
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        static int nextSpid = 51;
        static long nextTransaction;

        readonly TcpClient client;
        readonly NetworkStream net;
        readonly ServerState state;
        readonly int spid = Interlocked.Increment(ref nextSpid);
        int packetSize = 4096;
        byte packetId;
        long transaction;
        string loginDatabase, user;
        public string Database;
        /// <summary>Undo steps of the open transaction (null when none is open).</summary>
        public List<Action> Undo;

        public Session(TcpClient client, ServerState state) { this.client = client; net = client.GetStream(); this.state = state; }

        public void Run()
        {
            try
            {
                using (client)
                    while (true)
                    {
                        byte[] msg = read(out byte type, out byte status);
                        if (msg == null || !handle(type, status, msg)) return;
                    }
            }
            catch (IOException) { }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
            catch (Exception e) { state.Log($"[{spid}] connection dropped: {e}"); }
            finally { lock (state) rollback(); }
        }

        byte[] read(out byte type, out byte status)
        {
            var body = new MemoryStream(); var h = new byte[8]; type = 0; status = 0; bool first = true;
            while (true)
            {
                if (!readFull(h)) return null;
                if (first) { type = h[0]; status = h[1]; first = false; }
                var b = new byte[((h[2] << 8) | h[3]) - 8];
                if (!readFull(b)) return null;
                body.Write(b, 0, b.Length);
                if ((h[1] & 0x01) != 0) return body.ToArray();
            }
        }

        bool readFull(byte[] b)
        {
            for (int n = 0, r; n < b.Length; n += r)
                if ((r = net.Read(b, n, b.Length - n)) <= 0) return false;
            return true;
        }

        void send(byte[] data)
        {
            int max = packetSize - 8;
            for (int off = 0; off < data.Length || off == 0; off += max)
            {
                int n = Math.Min(max, data.Length - off);
                var p = new byte[n + 8];
                p[0] = 0x04; p[1] = (byte)(off + n >= data.Length ? 0x01 : 0x00);
                p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[4] = (byte)(spid >> 8); p[5] = (byte)spid; p[6] = ++packetId;
                Buffer.BlockCopy(data, off, p, 8, n);
                net.Write(p, 0, p.Length);
                if (data.Length == 0) break;
            }
        }

        /// <summary>Returns false when the connection is to be closed.</summary>
        bool handle(byte type, byte status, byte[] msg)
        {
            if (type == 0x12) { send(prelogin()); return true; }
            if (type == 0x10) return login(msg);
            // Nothing is cancelled here: each request runs to completion before the next message
            // is read, so this only answers with DONE_ATTN, whereas SQL Server stops the running
            // batch.
            if (type == 0x06) { var a = new Reply(); a.Done(0x20, 0); send(a.Finish(false)); return true; }  // attention
            var r = new Reply();
            if ((status & 0x18) != 0) reset(r);  // RESETCONNECTION / RESETCONNECTIONSKIPTRAN
            lock (state)
            {
                try
                {
                    if (type == 0x01)
                    {
                        var rd = new Rd(msg); rd.SkipAllHeaders();
                        state.Execute(this, rd.Chars((msg.Length - rd.P) / 2), new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), r);
                    }
                    else if (type == 0x03) rpc(msg, r);
                    else if (type == 0x0E) transactionRequest(msg, r);
                    else throw new SqlError(0, 20, "Unsupported TDS message type 0x" + type.ToString("X2"));
                }
                catch (SqlError e) { r.Error(e); }
                catch (Exception e) { r.Error(new SqlError(50000, 16, "SQL Server stand-in failure: " + e.Message)); }
            }
            send(r.Finish(type == 0x03));
            return true;
        }

        byte[] prelogin()
        {
            var options = new List<(byte token, byte[] data)>
            {
                (0x00, state.VersionBytes().Concat(new byte[2]).ToArray()),
                (0x01, new byte[] { 0x02 }),  // ENCRYPT_NOT_SUP
                (0x02, new byte[] { 0x00 }),
                (0x03, new byte[0]),
                (0x04, new byte[] { 0x00 }),  // no MARS
            };
            var head = new MemoryStream(); var data = new MemoryStream();
            int offset = options.Count * 5 + 1;
            foreach (var (token, d) in options)
            {
                int at = offset + (int)data.Length;
                head.Write(new[] { token, (byte)(at >> 8), (byte)at, (byte)(d.Length >> 8), (byte)d.Length }, 0, 5);
                data.Write(d, 0, d.Length);
            }
            head.WriteByte(0xFF);
            return head.ToArray().Concat(data.ToArray()).ToArray();
        }

        bool login(byte[] msg)
        {
            string str(int at) => Encoding.Unicode.GetString(msg, BitConverter.ToUInt16(msg, at), BitConverter.ToUInt16(msg, at + 2) * 2);
            int requested = BitConverter.ToInt32(msg, 8);
            // Only the user name, database and packet size are read from LOGIN7; the password is
            // never checked and any user is accepted, unlike SQL Server, which authenticates every
            // login.
            user = str(40);
            string db = str(68);
            if (db == "") db = "master";
            var r = new Reply();
            Database currentDb;
            lock (state) currentDb = state.Find(db);
            if (currentDb == null)
            {
                r.Message(true, 4060, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.");
                r.Message(true, 18456, 14, $"Login failed for user '{user}'.");
                r.Done(0x02, 0);
                send(r.Finish(false));
                return false;
            }
            loginDatabase = Database = currentDb.Name;
            r.EnvChange(1, Reply.BVarChar(Database), Reply.BVarChar("master"));
            r.Message(false, 5701, 0, $"Changed database context to '{Database}'.");
            r.EnvChange(7, Reply.BVarByte(Collation), Reply.BVarByte(new byte[0]));
            r.EnvChange(2, Reply.BVarChar("us_english"), Reply.BVarChar(""));
            byte[] name = Reply.BVarChar("SqlServerStandIn");
            r.W.Write((byte)0xAD); r.W.Write((ushort)(1 + 4 + name.Length + 4)); r.W.Write((byte)1);
            // The acknowledged version is always 7.4, whatever the client asked for, where SQL
            // Server answers with the version it agrees on.
            r.W.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });  // TDS 7.4
            r.W.Write(name); r.W.Write(state.VersionBytes());
            if (requested >= 512) packetSize = Math.Min(requested, 32767);
            r.EnvChange(4, Reply.BVarChar(packetSize.ToString()), Reply.BVarChar("4096"));
            r.Done(0, 0);
            send(r.Finish(false));
            state.Log($"[{spid}] login {user} -> {Database}");
            return true;
        }

        void reset(Reply r)
        {
            lock (state) rollback();
            // Only the open transaction and the current database are reset; SQL Server also
            // restores SET options and drops the session's temporary objects on a connection
            // reset.
            Database = loginDatabase;
            state.Log($"[{spid}] reset connection");
            r.EnvChange(18, new byte[] { 0 }, new byte[] { 0 });
        }

        void rpc(byte[] msg, Reply r)
        {
            r.DoneToken = 0xFF;
            var rd = new Rd(msg); rd.SkipAllHeaders();
            int nameLen = rd.U16();
            // Of the well-known procedure IDs only 10 is recognised, and any procedure other than
            // sp_executesql fails with 2812 below, where SQL Server runs any existing procedure.
            string proc = nameLen == 0xFFFF ? (rd.U16() == 10 ? "sp_executesql" : "?") : rd.Chars(nameLen);
            rd.U16();  // option flags
            var values = new List<object>();
            var named = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            while (!rd.End && rd.U8() is byte len)
            {
                string name = rd.Chars(len).TrimStart('@');
                rd.U8();  // status flags
                object v = Params.Read(rd);
                values.Add(v);
                if (name != "") named[name] = v;
            }
            if (proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                state.Execute(this, (string)values[0], named, r);
            else throw new SqlError(2812, 16, $"Could not find stored procedure '{proc}'.");
        }

        void transactionRequest(byte[] msg, Reply r)
        {
            var rd = new Rd(msg); rd.SkipAllHeaders();
            // Only begin, commit and rollback are acted on; the isolation level and transaction
            // name sent with them are ignored, and other requests such as savepoints get an empty
            // DONE with no error, unlike SQL Server.
            int request = rd.U16();
            byte[] old = BitConverter.GetBytes(transaction);
            if (request == 5)  // TM_BEGIN_XACT
            {
                transaction = Interlocked.Increment(ref nextTransaction);
                Undo = new List<Action>();
                r.EnvChange(8, Reply.BVarByte(BitConverter.GetBytes(transaction)), Reply.BVarByte(new byte[0]));
            }
            else if (request == 7 || request == 8)  // TM_COMMIT_XACT, TM_ROLLBACK_XACT
            {
                if (Undo == null) throw new SqlError(3902, 16, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                if (request == 8) rollback();
                Undo = null;
                r.EnvChange((byte)(request == 7 ? 9 : 10), Reply.BVarByte(new byte[0]), Reply.BVarByte(old));
            }
            r.Empty();
        }

        void rollback()
        {
            if (Undo != null) for (int i = Undo.Count - 1; i >= 0; i--) Undo[i]();
            Undo = null;
        }
    }

    /// <summary>Decodes RPC parameter values (TYPE_INFO followed by the value): the types SqlClient sends for the
    /// installer's values (string, int, long, bool, Guid, DateTime).</summary>
    static class Params
    {
        public static object Read(Rd r)
        {
            byte t = r.U8();
            switch (t)
            {
                case 0x24: case 0x26: case 0x68: case 0x6F:
                    {
                        r.U8();
                        int n = r.U8();
                        if (n == 0) return null;
                        if (t == 0x24) return new Guid(r.Bytes(16));
                        if (t == 0x68) return r.U8() != 0;
                        if (t == 0x6F) return dateTime(r.I32(), r.I32());
                        long v = r.Le(n);
                        return n == 1 ? (object)(byte)v : n == 2 ? (short)v : n == 4 ? (int)v : (object)v;
                    }
                case 0xE7:
                    {
                        int max = r.U16();
                        r.Bytes(5);  // collation
                        byte[] data = max == 0xFFFF ? plp(r) : shortLen(r);
                        return data == null ? null : Encoding.Unicode.GetString(data);
                    }
                // SQL Server accepts every TDS data type as an RPC parameter; here any type
                // outside the few above fails with 8016.
                default: throw new SqlError(8016, 16, $"The incoming tabular data stream (TDS) remote procedure call (RPC) protocol stream is incorrect. Type 0x{t:X2} is not supported here.");
            }
        }

        static byte[] shortLen(Rd r) { int n = r.U16(); return n == 0xFFFF ? null : r.Bytes(n); }

        static DateTime dateTime(int days, int ticks300) => new DateTime(1900, 1, 1).AddDays(days).AddMilliseconds(Math.Round(ticks300 / 0.3));

        static byte[] plp(Rd r)
        {
            if ((ulong)r.I64() == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            for (int n; (n = r.I32()) != 0;) ms.Write(r.Bytes(n), 0, n);
            return ms.ToArray();
        }
    }
}
