// Stand-in for SQL Server, for running the database installer here: the little state the installer reads back
// (databases with collation and Query Store flag; per product database the tables Metadata, Tasks, Settings,
// Users, EnvironmentDefinitions, Types, RemoteConnections, RemoteConnectionInfos, UserClientSettingsExtended as the installer's code uses them) and the statements answered from it: server
// properties, the sys.databases / sysdatabases / sys.columns / OBJECT_ID lookups, CREATE / ALTER DATABASE, USE,
// IF [NOT] EXISTS / OBJECT_ID / COL_LENGTH ... ELSE, single-table SELECT / INSERT / UPDATE, CREATE TABLE and ALTER TABLE
// ADD / ALTER COLUMN / DROP COLUMN on the kept tables. Every other statement (triggers, indexes, procedures, tables
// not kept) is only acknowledged: answered with an empty DONE and printed to stderr.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.XPath;

namespace SqlServerStandIn
{
    /// <summary>
    /// Answers T-SQL from in-memory state rather than by parsing it. Execute logs each statement,
    /// and run strips comments, spacing, brackets and dbo prefixes, then tries the ordered rules
    /// list and runs the first regex that matches. A statement that no rule matches gets an empty
    /// DONE and a line on stderr, where SQL Server would run it or raise a syntax error. Tables are
    /// lists of case-insensitive dictionaries typed by ColType. Ctx carries the session, parameters
    /// and reply through the rules, and each insert or update adds an undo action to the session's
    /// Undo list.
    /// </summary>
    class Table
    {
        public List<(string name, ColType type)> Columns;
        public string Identity;
        public int NextId = 1;
        public readonly List<Dictionary<string, object>> Rows = new List<Dictionary<string, object>>();
        public Table(string identity, params (string, ColType)[] columns) { Identity = identity; Columns = columns.ToList(); }
        public ColType? TypeOf(string column) => Columns.Where(c => Eq(c.name, column)).Select(c => (ColType?)c.type).FirstOrDefault();
        public static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    }

    class Database
    {
        public string Name, Collation;
        public bool QueryStoreOn;
        public readonly Dictionary<string, Table> Tables = new Dictionary<string, Table>(StringComparer.OrdinalIgnoreCase);
    }

    class ServerState
    {
        public const string DefaultCollation = "SQL_Latin1_General_CP1_CI_AS";
        public string ProductVersion = "16.0.1000.6";
        /// <summary>The version as TDS sends it: major, minor, build (two bytes, high first).</summary>
        public byte[] VersionBytes() { var v = new Version(ProductVersion); return new[] { (byte)v.Major, (byte)v.Minor, (byte)(v.Build >> 8), (byte)v.Build }; }
        public bool Verbose;
        readonly Dictionary<string, Database> databases = new Dictionary<string, Database>(StringComparer.OrdinalIgnoreCase);

        public ServerState() { CreateDatabase("master", null, null); }

        public Database Find(string name) => databases.TryGetValue(name ?? "", out Database d) ? d : null;

        public void Log(string line) { if (Verbose) Console.Error.WriteLine(line); }  // stdout carries only the port line

        /// <summary>A version makes it a product database at that version: Metadata holding the version, and the
        /// other kept tables with the columns the installer's code reads and writes, as that version has them (the
        /// version steps' scripts and code add, read and drop them from there), plus the ServiceAccount user from 5.6 on.</summary>
        public Database CreateDatabase(string name, string collation, string version)
        {
            if (Find(name) != null) throw new SqlError(1801, 16, $"Database '{name}' already exists. Choose a different database name.");
            var db = new Database { Name = name, Collation = collation ?? DefaultCollation };
            if (version != null)
            {
                Version v = Version.Parse(version);  // a seed must name a version
                bool from(string step) => v >= Version.Parse(step);
                void add(Table t, params (string, ColType)[] columns) => t.Columns.AddRange(columns);
                var metadata = new Table(null, ("DatabaseVersion", ColType.Str));
                if (!from("6.0")) add(metadata, ("Settings", ColType.Str));
                metadata.Rows.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["DatabaseVersion"] = version });
                db.Tables["Metadata"] = metadata;
                db.Tables["Tasks"] = new Table("ID", ("ID", ColType.Int), ("FolderId", ColType.Int), ("Enabled", ColType.TinyInt), ("Name", ColType.Str),
                    ("Description", ColType.Str), ("Triggers", ColType.Str), ("Status", ColType.TinyInt), ("Actions", ColType.Str), ("Settings", ColType.Str),
                    ("LastResult", ColType.TinyInt), ("LastRunTime", ColType.DateTime), ("LastRunDuration", ColType.BigInt),
                    ("CreatedDate", ColType.DateTime), ("CreatedBy", ColType.Str), ("ModifiedDate", ColType.DateTime), ("ModifiedBy", ColType.Str));
                if (from("5.7")) db.Tables["Settings"] = new Table("Id", ("Id", ColType.Int), ("EnvironmentId", ColType.Int), ("Type", ColType.Int), ("Value", ColType.Str));
                if (from("6.0")) add(db.Tables["Settings"], ("ValueEncrypted", ColType.Bit));
                var users = new Table(null, ("Id", ColType.Str), ("Password", ColType.Str), ("IsGroup", ColType.Bit), ("IsADUser", ColType.Bit));
                if (!from("5.9")) add(users, ("ClientSettings", ColType.Str), ("LastLogon", ColType.DateTime));
                if (from("5.6")) add(users, ("AccessType", ColType.Int), ("LastLogin", ColType.DateTime));
                if (from("5.7")) add(users, ("InterfaceLanguage", ColType.Str), ("DataLanguage", ColType.Str));
                if (from("5.9")) add(users, ("OldHashedPassword", ColType.Str), ("PasswordLastChanged", ColType.DateTime), ("ChangePasswordRequired", ColType.Bit));
                if (from("5.6")) users.Rows.Add(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { ["Id"] = "ServiceAccount", ["IsGroup"] = false });
                db.Tables["Users"] = users;
                db.Tables["Types"] = new Table("ID", ("ID", ColType.Int), ("Name", ColType.Str), ("ParentID", ColType.Int));
                if (from("5.8")) add(db.Tables["Types"], ("BaseTypeID", ColType.Int));
                db.Tables["EnvironmentDefinitions"] = new Table("ID", ("ID", ColType.Int), ("EnvironmentId", ColType.Guid));
                db.Tables["RemoteConnections"] = new Table(null, ("Id", ColType.Guid), ("DeploymentId", ColType.Guid), ("Name", ColType.Str), ("Type", ColType.TinyInt),
                    ("CreatedBy", ColType.Str), ("ModifiedBy", ColType.Str));
                db.Tables["RemoteConnectionInfos"] = new Table("Id", ("Id", ColType.Int), ("RemoteConnectionId", ColType.Guid), ("EnvironmentId", ColType.BigInt), ("ConnectionInfo", ColType.Str));
                if (from("5.9")) db.Tables["UserClientSettingsExtended"] = new Table(null, ("UserID", ColType.Str), ("GeneralClientSettings", ColType.Str));
            }
            databases[name] = db;
            return db;
        }

        class Ctx
        {
            public Session S; public Dictionary<string, object> P; public Reply R; public ServerState St;
            public Database Db => St.Find(S.Database);
            /// <summary>A kept table; null for a system view or, on a write, a table not kept here (the statement is only
            /// acknowledged); error 208 for a table missing from this database.</summary>
            public Table Table(string name, bool select = false)
            {
                if (Db.Tables.TryGetValue(name, out Table t)) return t;
                // A write to a table that is not in kept, and not in the database, returns null
                // here, so the caller only acknowledges it. SQL Server would raise error 208 for
                // such a table.
                if (select ? !name.StartsWith("sys", StringComparison.OrdinalIgnoreCase) : kept.Contains(name, StringComparer.OrdinalIgnoreCase))
                    throw new SqlError(208, 16, $"Invalid object name '{name}'.");
                return null;
            }
            public void Changed(Action undo) => S.Undo?.Add(undo);
        }

        static readonly string[] kept = { "Metadata", "Tasks", "Settings", "Users", "EnvironmentDefinitions", "Types", "RemoteConnections", "RemoteConnectionInfos", "UserClientSettingsExtended" };
        const RegexOptions Ci = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        const string DbName = @"(?:\[(?<n>(?:[^\]]|\]\])+)\]|(?<n>\w+))";
        const string Rest = @"(?<a>.+?)(?: ELSE (?<b>.+))?$";
        static readonly Regex selectFrom = new Regex(@"^SELECT (?:TOP ?\((?<top>\d+)\) )?(?<cols>.+?) FROM (?<t>\w+)(?: (?!WHERE\b|OUTER\b|INNER\b)\w+)?(?: INNER JOIN (?<j>\w+) .+? ON .+?)?(?: OUTER APPLY (?<ac>\w+)\.nodes\('(?<ap>[^']+)'\) as (?<ax>\w+)\((?<ay>\w+)\))?(?: WHERE (?<w>.+))?$", Ci);

        static readonly List<(Regex re, Action<Ctx, Match> run)> rules = new List<(Regex, Action<Ctx, Match>)>
        {
            (new Regex(@"^USE " + DbName + "$", Ci), (c, m) =>
            {
                string old = c.S.Database;
                c.S.Database = (c.St.Find(name(m)) ?? throw new SqlError(911, 16, $"Database '{name(m)}' does not exist. Make sure that the name is entered correctly.")).Name;
                c.R.EnvChange(1, Reply.BVarChar(c.S.Database), Reply.BVarChar(old));
                c.R.Message(false, 5701, 0, $"Changed database context to '{c.S.Database}'.");
                c.R.Empty();
            }),
            (new Regex(@"^CREATE DATABASE " + DbName + @"(?<files>.*?)(?: COLLATE (?<c>\w+))?$", Ci), (c, m) =>
            {
                // Only checks that each FILENAME's directory exists. Other file options, such as
                // size or growth, are ignored here, and no files are created.
                foreach (Match f in Regex.Matches(m.Groups["files"].Value, @"FILENAME = N?'((?:[^']|'')+)'", Ci))
                {
                    string file = f.Groups[1].Value.Replace("''", "'"), dir = Path.GetDirectoryName(file);
                    if (string.IsNullOrEmpty(dir) || !Directory.Exists(dir))
                        throw new SqlError(5133, 16, $"Directory lookup for the file \"{file}\" failed with the operating system error 2(The system cannot find the file specified.).");
                }
                c.St.CreateDatabase(name(m), m.Groups["c"].Success ? m.Groups["c"].Value : null, null);
                c.R.Empty();
            }),
            (new Regex(@"^ALTER DATABASE " + DbName + @" SET (?<o>.+)$", Ci), (c, m) =>
            {
                Database db = c.St.Find(name(m)) ?? throw new SqlError(5011, 14, $"User does not have permission to alter database '{name(m)}', the database does not exist, or the database is not in a state that allows access checks.");
                Match q = Regex.Match(m.Groups["o"].Value, @"^QUERY_STORE = (ON|OFF)\b", Ci);
                // Only QUERY_STORE = ON|OFF is recorded. Every other SET option is accepted and
                // has no effect here, where SQL Server would apply it or reject it.
                if (q.Success) db.QueryStoreOn = Table.Eq(q.Groups[1].Value, "ON");
                c.R.Empty();
            }),
            (new Regex(@"^SELECT (?<cols>.+?) FROM (?:master\.)?(?:sysdatabases|sys\.databases)(?: WHERE \[?name\]? = (?<v>.+))?$", Ci), (c, m) =>
            {
                var types = new Dictionary<string, ColType>(StringComparer.OrdinalIgnoreCase) { ["name"] = ColType.Str, ["collation_name"] = ColType.Str, ["is_query_store_on"] = ColType.Bit };
                string[] cols = split(m.Groups["cols"].Value).Select(s => s.Trim('[', ']')).ToArray();
                // Only name, collation_name and is_query_store_on are known here. Any other
                // sys.databases column, such as database_id, gives error 207, although SQL Server
                // has it.
                foreach (string col in cols.Where(x => !types.ContainsKey(x))) throw new SqlError(207, 16, $"Invalid column name '{col}'.");
                var result = new Result(cols.Select(x => (x, types[x])).ToArray());
                object wanted = m.Groups["v"].Success ? c.St.eval(c, m.Groups["v"].Value, null).value : null;
                foreach (Database db in c.St.databases.Values.Where(d => !m.Groups["v"].Success || wanted != null && Table.Eq(d.Name, wanted.ToString())))
                    result.Rows.Add(cols.Select(x => Table.Eq(x, "name") ? db.Name : Table.Eq(x, "collation_name") ? db.Collation : (object)db.QueryStoreOn).ToArray());
                c.R.Rows(result);
            }),
            (new Regex(@"^IF EXISTS ?\(select \* from sysobjects where id = object_id\(N?'(?<o>[^']+)'\)(?: AND OBJECTPROPERTY\(id, N'IsUserTable'\) = 1)? ?\) " + Rest, Ci), ifTable),
            (new Regex(@"^IF OBJECT_ID\(N?'(?<o>[^']+)'(?:, ?N?'U')?\) IS (?:NOT |(?<neg>))NULL " + Rest, Ci), ifTable),
            (new Regex(@"^IF COL_LENGTH\(N?'(?<o>[^']+)', ?N?'(?<col>\w+)'\) IS (?:NOT |(?<neg>))NULL " + Rest, Ci), ifTable),
            (new Regex(@"^IF (?<neg>NOT )?EXISTS ?\((?<q>(?>[^()]+|\((?<d>)|\)(?<-d>))*(?(d)(?!)))\) " + Rest, Ci), (c, m) =>
            {
                Match q = selectFrom.Match(m.Groups["q"].Value.Trim());
                // A subquery that selectFrom cannot parse, or one on a table this database lacks,
                // is only acknowledged: neither branch runs. SQL Server would evaluate it.
                if (!q.Success || !c.Db.Tables.TryGetValue(q.Groups["t"].Value, out Table t)) ack(c, m.Value);
                else branch(c, m, c.St.query(c, t, q).Rows.Count > 0);
            }),
            (new Regex(@"^SELECT (?:TOP ?\(1\) )?1 FROM sys\.columns WHERE (?<w>.+)$", Ci), (c, m) =>
            {
                string column = Regex.Match(m.Groups["w"].Value, @"\bname = N?'(\w+)'", Ci).Groups[1].Value;
                string obj = Regex.Match(m.Groups["w"].Value, @"object_id = OBJECT_ID\(N?'([^']+)'\)|OBJECT_ID\(N?'([^']+)'\) = object_id", Ci).Groups.Cast<Group>().Skip(1).FirstOrDefault(g => g.Success)?.Value ?? "";
                var result = new Result(("", ColType.Int));
                // The answer comes only from this database's tables. A column of a table that was
                // only acknowledged is never found.
                if (c.Db.Tables.TryGetValue(objectName(obj), out Table t) && t.TypeOf(column) != null) result.Rows.Add(new object[] { 1 });
                c.R.Rows(result);
            }),
            (new Regex(@"^SELECT Isnull\(\(SELECT 1 FROM sys\.views .+\), ?0\)$", Ci), (c, m) =>
            {
                var result = new Result(("", ColType.Int));
                // Always 0 here. SQL Server would look up the view.
                result.Rows.Add(new object[] { 0 });  // no indexed views are kept
                c.R.Rows(result);
            }),
            (new Regex(@"^SELECT (?!.*\bFROM\b)(?<items>.+)$", Ci), (c, m) => c.R.Rows(c.St.select(c, null, null, m.Groups["items"].Value))),
            (new Regex(@"^INSERT (?:INTO )?(?<t>\w+) \((?<c>[^)]+)\) (?:VALUES ?\((?<v>.+?)\)|SELECT .+? FROM (?<src>\w+) .+?)(?<id> SELECT Scope_Identity\(\))?$", Ci), (c, m) =>
            {
                Table t = c.Table(m.Groups["t"].Value);
                if (t == null) { ack(c, m.Value); return; }
                // INSERT ... SELECT is accepted only when the source table is empty or not kept. A
                // source with rows raises this engine's own error 40000.
                if (m.Groups["src"].Success && c.Table(m.Groups["src"].Value, true)?.Rows.Count > 0) throw notSupported(m.Value);
                if (m.Groups["src"].Success) { c.R.Count(0, 0xC3); return; }  // selects from an empty table
                string[] cols = split(m.Groups["c"].Value), values = split(m.Groups["v"].Value);
                var row = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < cols.Length; i++) row[cols[i]] = c.St.store(t, cols[i], c.St.eval(c, values[i], null).value);
                // The identity value is assigned after the listed values, so an explicit value for
                // that column is overwritten. SQL Server rejects such a value unless
                // IDENTITY_INSERT is on.
                if (t.Identity != null) row[t.Identity] = t.NextId++;
                t.Rows.Add(row);
                c.Changed(() => t.Rows.Remove(row));
                c.R.Count(1, 0xC3);
                if (!m.Groups["id"].Success) return;
                var result = new Result(("", ColType.Numeric));
                result.Rows.Add(new object[] { t.Identity == null ? null : row[t.Identity] });
                c.R.Rows(result);
            }),
            (new Regex(@"^UPDATE (?<t>\w+) SET (?<set>.+?)(?: FROM (?<t2>\w+) \w+(?: INNER JOIN (?<j>\w+) .+?)?)?(?: WHERE (?<w>.+))?$", Ci), (c, m) =>
            {
                Table t = c.Table(m.Groups["t2"].Success ? m.Groups["t2"].Value : m.Groups["t"].Value);
                if (t == null) { ack(c, m.Value); return; }
                if (m.Groups["j"].Success) { if (c.Table(m.Groups["j"].Value, true)?.Rows.Count > 0) throw notSupported(m.Value); c.R.Count(0, 0xC5); return; }
                var sets = split(m.Groups["set"].Value).Select(s => Regex.Match(s, @"^(?:\w+\.)?(\w+) = (.+)$", Ci)).ToList();
                if (sets.Any(s => !s.Success)) throw notSupported(m.Value);
                int n = 0;
                foreach (var row in t.Rows.Where(r => c.St.where(c, t, r, null, m.Groups["w"])).ToList())
                {
                    var old = new Dictionary<string, object>(row, StringComparer.OrdinalIgnoreCase);
                    foreach (Match s in sets) row[s.Groups[1].Value] = c.St.store(t, s.Groups[1].Value, c.St.eval(c, s.Groups[2].Value, new RowCtx(row, null), t).value);
                    c.Changed(() => { row.Clear(); foreach (var kv in old) row[kv.Key] = kv.Value; });
                    n++;
                }
                c.R.Count(n, 0xC5);
            }),
            (selectFrom, (c, m) =>
            {
                Table t = c.Table(m.Groups["t"].Value, true);
                if (t == null) ack(c, m.Value);  // system views are not kept: no result
                else c.R.Rows(c.St.query(c, t, m));
            }),
            (new Regex(@"^CREATE TABLE (?<t>\w+) \((?<defs>.+)\)$", Ci), (c, m) =>
            {
                string name = m.Groups["t"].Value;
                // No table is created for a name outside kept, so a later OBJECT_ID or COL_LENGTH
                // test on it is false here.
                if (!kept.Contains(name, StringComparer.OrdinalIgnoreCase)) { ack(c, m.Value); return; }
                if (c.Db.Tables.ContainsKey(name)) throw new SqlError(2714, 16, $"There is already an object named '{name}' in the database.");
                string[] defs = split(m.Groups["defs"].Value);
                c.Db.Tables[name] = new Table(defs.Where(d => Regex.IsMatch(d, @"\bIDENTITY\b", Ci)).Select(d => column(d).name).FirstOrDefault(), defs.Select(column).ToArray());
                c.R.Empty();
            }),
            (new Regex(@"^ALTER TABLE (?<t>\w+) ADD (?<defs>.+)$", Ci), (c, m) =>
            {
                Table t = c.Table(m.Groups["t"].Value);
                if (t == null) { ack(c, m.Value); return; }
                foreach (string d in split(m.Groups["defs"].Value))
                {
                    var col = column(d);
                    if (t.TypeOf(col.name) != null)
                        throw new SqlError(2705, 16, $"Column names in each table must be unique. Column name '{col.name}' in table '{m.Groups["t"].Value}' is specified more than once.");
                    t.Columns.Add(col);
                    Match dflt = Regex.Match(d, @"\bNOT NULL\b.*\bDEFAULT (\S+)", Ci);  // the rows there take a NOT NULL column's default
                    if (dflt.Success) t.Rows.ForEach(r => r[col.name] = c.St.store(t, col.name, c.St.eval(c, dflt.Groups[1].Value, null).value));
                }
                c.R.Empty();
            }),
            (new Regex(@"^ALTER TABLE (?<t>\w+) (?<op>ALTER|DROP) COLUMN (?<c>\w+)(?<def> .+)?$", Ci), (c, m) =>
            {
                Table t = c.Table(m.Groups["t"].Value);
                if (t == null) { ack(c, m.Value); return; }
                int i = t.Columns.FindIndex(x => Table.Eq(x.name, m.Groups["c"].Value));
                if (i < 0)
                    throw new SqlError(4924, 16, $"ALTER TABLE {m.Groups["op"].Value.ToUpperInvariant()} COLUMN failed because column '{m.Groups["c"].Value}' does not exist in table '{m.Groups["t"].Value}'.");
                // Only the column's recorded type changes. Existing values are not converted or
                // checked, as SQL Server would do.
                if (m.Groups["def"].Success) t.Columns[i] = column(m.Groups["c"].Value + m.Groups["def"].Value);
                else { t.Columns.RemoveAt(i); t.Rows.ForEach(r => r.Remove(m.Groups["c"].Value)); }
                c.R.Empty();
            }),
            (new Regex(@"^DROP TABLE (?<t>\w+)$", Ci), (c, m) =>
            {
                // Dropping a missing table that is not in kept is only acknowledged, where SQL
                // Server raises error 3701.
                if (c.Db.Tables.Remove(m.Groups["t"].Value)) c.R.Empty();
                else if (kept.Contains(m.Groups["t"].Value, StringComparer.OrdinalIgnoreCase))
                    throw new SqlError(3701, 11, $"Cannot drop the table '{m.Groups["t"].Value}', because it does not exist or you do not have permission.");
                else ack(c, m.Value);
            }),
        };

        /// <summary>Runs one batch or sp_executesql statement.</summary>
        public void Execute(Session s, string sql, Dictionary<string, object> parameters, Reply r)
        {
            Log($"[{s.Database}] {sql.Trim()}" + string.Concat(parameters.Select(p => $" @{p.Key}={p.Value ?? "NULL"}")));
            run(new Ctx { S = s, P = parameters, R = r, St = this }, sql);
        }

        void run(Ctx c, string sql)
        {
            if (Regex.IsMatch(sql, @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                throw new SqlError(102, 15, "Incorrect syntax near 'GO'.");  // GO is a client-side separator
            string n = Regex.Replace(sql, @"/\*.*?\*/|--[^\r\n]*", " ", RegexOptions.Singleline);
            n = Regex.Replace(n, @"\s+", " ").Trim().TrimEnd(';').Trim();
            n = Regex.Replace(n, @"\[([A-Za-z_]\w*)\]", "$1");  // [Name] -> Name; [1] stays
            n = Regex.Replace(n, @"\bdbo\.(?=\w)", "", Ci);  // dbo.T -> T; master.dbo.T -> master.T
            n = Regex.Replace(n, @"(?<![<>!]) ?= ?", " = ");
            foreach (var (re, act) in rules)
            {
                Match m = re.Match(n);
                if (m.Success) { act(c, m); return; }
            }
            ack(c, n);
        }

        /// <summary>A statement not run here: an empty DONE, and the statement printed, so that a script nothing
        /// applies can be seen.</summary>
        static void ack(Ctx c, string sql)
        {
            Console.Error.WriteLine($"[{c.S.Database}] acknowledged only: {sql}");
            c.R.Empty();
        }

        /// <summary>IF on a kept table, or on its column (COL_LENGTH): true when it is there.</summary>
        static void ifTable(Ctx c, Match m) => branch(c, m, c.Db.Tables.TryGetValue(objectName(m.Groups["o"].Value), out Table t)
            && (!m.Groups["col"].Success || t.TypeOf(m.Groups["col"].Value) != null));

        /// <summary>Runs the statement after the condition, or the one after ELSE; NOT / IS NULL turn the condition round.</summary>
        static void branch(Ctx c, Match m, bool condition)
        {
            if (condition != m.Groups["neg"].Success) c.St.run(c, m.Groups["a"].Value);
            else if (m.Groups["b"].Success) c.St.run(c, m.Groups["b"].Value);
            else c.R.Empty();
        }

        /// <summary>A column definition's name and type ("Value nvarchar(max) NULL" gives Value, Str).</summary>
        static (string name, ColType type) column(string def)
        {
            Match m = Regex.Match(def, @"^(\w+) (\w+)");
            if (!m.Success) throw notSupported(def);
            switch (m.Groups[2].Value.ToLowerInvariant())
            {
                // Types collapse to a few ColTypes, and any unlisted type, such as decimal,
                // becomes Str. Lengths, precision and nullability are not enforced here, so values
                // SQL Server would reject or truncate are kept as given.
                case "int": case "smallint": return (m.Groups[1].Value, ColType.Int);
                case "bigint": return (m.Groups[1].Value, ColType.BigInt);
                case "tinyint": return (m.Groups[1].Value, ColType.TinyInt);
                case "bit": return (m.Groups[1].Value, ColType.Bit);
                case "datetime": case "datetime2": return (m.Groups[1].Value, ColType.DateTime);
                case "uniqueidentifier": return (m.Groups[1].Value, ColType.Guid);
                default: return (m.Groups[1].Value, ColType.Str);
            }
        }

        static string name(Match m) => m.Groups["n"].Value.Replace("]]", "]");

        static string objectName(string o) => Regex.Replace(o, @"^(?:\[?dbo\]?\.)?\[?(.*?)\]?$", "$1", Ci);

        static SqlError notSupported(string sql) => new SqlError(40000, 16, "Statement form not supported by the SQL Server stand-in: " + sql);

        class RowCtx
        {
            public Dictionary<string, object> Row; public XElement Node;
            public RowCtx(Dictionary<string, object> row, XElement node) { Row = row; Node = node; }
        }

        /// <summary>Splits on commas outside parentheses and quotes.</summary>
        static string[] split(string s)
        {
            var parts = new List<string>(); int depth = 0, start = 0; bool quoted = false;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch == '\'') quoted = !quoted;
                else if (!quoted && ch == '(') depth++;
                else if (!quoted && ch == ')') depth--;
                else if (!quoted && depth == 0 && ch == ',') { parts.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
            }
            parts.Add(s.Substring(start).Trim());
            return parts.ToArray();
        }

        /// <summary>The result of a single-table SELECT matched by selectFrom.</summary>
        Result query(Ctx c, Table t, Match m)
        {
            var rows = new List<RowCtx>();
            if (!m.Groups["j"].Success || c.Table(m.Groups["j"].Value, true)?.Rows.Count > 0)
                foreach (var row in t.Rows)
                {
                    if (m.Groups["j"].Success) throw notSupported(m.Value);
                    var nodes = m.Groups["ac"].Success ? xml(row, m.Groups["ac"].Value)?.XPathSelectElements(m.Groups["ap"].Value).ToList() : null;
                    foreach (XElement node in nodes == null || nodes.Count == 0 ? new XElement[] { null } : nodes.ToArray())
                        if (where(c, t, row, node, m.Groups["w"])) rows.Add(new RowCtx(row, node));
                }
            if (m.Groups["top"].Success) rows = rows.Take(int.Parse(m.Groups["top"].Value)).ToList();
            return select(c, t, rows, m.Groups["cols"].Value);
        }

        Result select(Ctx c, Table t, List<RowCtx> rows, string items)
        {
            var exprs = split(items).Select(i => Regex.Match(i, @"^(?<e>.*?[)'\w@*])(?:\s+(?:AS\s+)?(?<a>[A-Za-z_]\w*))?$", Ci)).ToList();
            if (exprs.Count == 1 && exprs[0].Groups["e"].Value == "*" && t != null)
                exprs = t.Columns.Select(col => Regex.Match(col.name, @"^(?<e>.+)$")).ToList();
            var evaluated = (rows ?? new List<RowCtx> { null }).Select(r => exprs.Select(e => eval(c, e.Groups["e"].Value, r, t)).ToArray()).ToList();
            var first = evaluated.FirstOrDefault() ?? exprs.Select(e => eval(c, e.Groups["e"].Value, null, t)).ToArray();
            var result = new Result(exprs.Select((e, i) => (e.Groups["a"].Success ? e.Groups["a"].Value : first[i].name, first[i].type)).ToArray());
            result.Rows.AddRange(evaluated.Select(vals => vals.Select(v => v.value).ToArray()));
            return result;
        }

        bool where(Ctx c, Table t, Dictionary<string, object> row, XElement node, Group w)
        {
            if (!w.Success) return true;
            // Only terms joined by AND, each either = or IS [NOT] NULL, are supported. OR, <> or
            // LIKE give error 40000 here.
            foreach (string term in Regex.Split(w.Value, " AND ", Ci))
            {
                Match m = Regex.Match(term, @"^(?<l>(?:'[^']*'|[^'])+?) ?(?:(?<op>=) ?(?<r>.+)|IS (?<not>NOT )?NULL)$", Ci);
                if (!m.Success) throw notSupported(w.Value);
                object l = eval(c, m.Groups["l"].Value, new RowCtx(row, node), t).value;
                if (!m.Groups["op"].Success) { if ((l == null) == m.Groups["not"].Success) return false; continue; }
                object r = eval(c, m.Groups["r"].Value, new RowCtx(row, node), t).value;
                if (l == null || r == null || !equal(l, r)) return false;
            }
            return true;
        }

        static bool equal(object a, object b)
        {
            // Strings and GUIDs compare case-insensitively and ignore trailing spaces, whatever
            // the database's collation. SQL Server compares them by the collation.
            if (a is string || b is string || a is Guid || b is Guid)
                return string.Equals(Convert.ToString(a).TrimEnd(), Convert.ToString(b).TrimEnd(), StringComparison.OrdinalIgnoreCase);
            return Convert.ToDecimal(a) == Convert.ToDecimal(b);
        }

        /// <summary>Converts a value to the column's type, as the server does on INSERT / UPDATE.</summary>
        object store(Table t, string column, object v)
        {
            ColType type = t.TypeOf(column) ?? throw new SqlError(207, 16, $"Invalid column name '{column}'.");
            if (v == null || v is DBNull) return null;
            switch (type)
            {
                case ColType.Str: return Convert.ToString(v);
                case ColType.Int: return Convert.ToInt32(v);
                case ColType.BigInt: return Convert.ToInt64(v);
                case ColType.TinyInt: return Convert.ToByte(v);
                case ColType.Bit: return Convert.ToBoolean(v);
                case ColType.DateTime: return Convert.ToDateTime(v);
                case ColType.Guid: return v is Guid g ? g : Guid.Parse(v.ToString());
                default: return v;
            }
        }

        static XDocument xml(Dictionary<string, object> row, string column)
        {
            try { return row.TryGetValue(column, out object v) && v is string s ? XDocument.Parse(s) : null; }
            catch (System.Xml.XmlException) { return null; }
        }

        static readonly Dictionary<string, ColType> clrTypes = new Dictionary<string, ColType>
        {
            ["String"] = ColType.Str, ["Int32"] = ColType.Int, ["Int16"] = ColType.Int, ["Int64"] = ColType.BigInt, ["Byte"] = ColType.TinyInt,
            ["Boolean"] = ColType.Bit, ["DateTime"] = ColType.DateTime, ["Guid"] = ColType.Guid,
        };

        /// <summary>Evaluates an expression: column, XML .value()/.exist(), parameter, literal or server function.</summary>
        (string name, ColType type, object value) eval(Ctx c, string e, RowCtx r, Table t = null)
        {
            e = e.Trim();
            if (!Regex.IsMatch(e, "^N?'")) e = Regex.Replace(e, @"\s+\(", "(");
            Match m;
            if ((m = Regex.Match(e, @"^(?:(?<x>\w+)\.(?<y>\w+)|(?<col>\w+))\.value\('\((?<p>[^)]+?)(?:/text\(\))?\)\[1\]', ?'n?varchar\((?<len>\d+|max)\)' ?\)$", Ci)).Success)
            {
                XNode ctx = m.Groups["x"].Success ? (XNode)r?.Node : r == null ? null : xml(r.Row, m.Groups["col"].Value);
                string v = ctx?.XPathSelectElement(m.Groups["p"].Value)?.Value;
                if (v != null && int.TryParse(m.Groups["len"].Value, out int len) && v.Length > len) v = v.Substring(0, len);
                return ("", ColType.Str, v);
            }
            if ((m = Regex.Match(e, @"^(?<col>\w+)\.exist\('\(?(?<p>[^')]+)\)?'\)$", Ci)).Success)
            {
                XDocument d = r == null ? null : xml(r.Row, m.Groups["col"].Value);
                return ("", ColType.Int, d == null ? (object)null : d.XPathSelectElements(m.Groups["p"].Value).Any() ? 1 : 0);
            }
            if ((m = Regex.Match(e, @"^@(\w+)$")).Success)
            {
                if (!c.P.TryGetValue(m.Groups[1].Value, out object v)) throw new SqlError(137, 15, $"Must declare the scalar variable \"@{m.Groups[1].Value}\".");
                return ("", v == null ? ColType.Str : clrTypes.TryGetValue(v.GetType().Name, out ColType ct) ? ct : ColType.Str, v);
            }
            if ((m = Regex.Match(e, @"^N?'((?:[^']|'')*)'$")).Success) return ("", ColType.Str, m.Groups[1].Value.Replace("''", "'"));
            if ((m = Regex.Match(e, @"^-?\d+$")).Success) return ("", ColType.Int, int.Parse(e));
            if (Regex.IsMatch(e, "^NULL$", Ci)) return ("", ColType.Str, null);
            if (Regex.IsMatch(e, @"^get(utc)?date\(\)$", Ci)) return ("", ColType.DateTime, Regex.IsMatch(e, "utc", Ci) ? DateTime.UtcNow : DateTime.Now);
            if (Regex.IsMatch(e, @"^DB_NAME\(\)$", Ci)) return ("", ColType.Str, c.S.Database);
            if (Regex.IsMatch(e, @"^@@VERSION$", Ci)) return ("", ColType.Str, $"SqlServerStandIn {ProductVersion} - a stand-in for SQL Server, for running the database installer here");
            if ((m = Regex.Match(e, @"^SERVERPROPERTY\('(\w+)'\)$", Ci)).Success)
                switch (m.Groups[1].Value.ToLowerInvariant())
                {
                    case "productversion": return ("", ColType.Str, ProductVersion);
                    case "productlevel": return ("", ColType.Str, "RTM");
                    case "edition": return ("", ColType.Str, "Developer Edition (64-bit)");
                    case "editionid": return ("", ColType.Int, -2117995310);  // Developer
                    case "engineedition": return ("", ColType.Int, 3);
                    case "collation": return ("", ColType.Str, DefaultCollation);
                    case "servername": case "machinename": return ("", ColType.Str, Environment.MachineName);
                    default: return ("", ColType.Str, null);
                }
            if ((m = Regex.Match(e, @"^DATABASEPROPERTYEX\((?:DB_NAME\(\)|N?'(?<db>[^']+)'), ?'(?<p>\w+)'\)$", Ci)).Success)
            {
                Database db = m.Groups["db"].Success ? Find(m.Groups["db"].Value) : c.Db;
                // Only the Collation property is answered. Every other DATABASEPROPERTYEX property
                // gives null here, although SQL Server reports it.
                return ("", ColType.Str, db != null && Table.Eq(m.Groups["p"].Value, "Collation") ? db.Collation : null);
            }
            if ((m = Regex.Match(e, @"^(?:\w+\.)?(\w+)$")).Success && t != null)
            {
                ColType type = t.TypeOf(m.Groups[1].Value) ?? throw new SqlError(207, 16, $"Invalid column name '{m.Groups[1].Value}'.");
                return (t.Columns.First(x => Table.Eq(x.name, m.Groups[1].Value)).name, type, r != null && r.Row.TryGetValue(m.Groups[1].Value, out object v) ? v : null);
            }
            throw notSupported(e);
        }
    }
}
