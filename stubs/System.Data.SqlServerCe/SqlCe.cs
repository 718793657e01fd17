// Replacement of SQL Server Compact 3.5 (System.Data.SqlServerCe) over SQLite (Mono.Data.Sqlite).
// Only the members the program calls exist. Statements are translated from T-SQL by Translator.
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    [Flags]
    public enum ResultSetOptions { None = 0, Updatable = 1, Scrollable = 2, Sensitive = 4, Insensitive = 8 }

    public class SqlCeException : DbException
    {
        public SqlCeException(string message) : base(message) { }
        public SqlCeException(string message, Exception inner) : base(message, inner) { }
    }

    // Never thrown by this replacement; exists for the program's catch clause.
    public class SqlCeInvalidDatabaseFormatException : SqlCeException
    {
        public SqlCeInvalidDatabaseFormatException(string message) : base(message) { }
    }

    static class ConnString
    {
        // "Data Source = file:/dir\\homebuh.sdf;..." -> "/dir/homebuh.sdf"
        public static string DataSource(string cs)
        {
            foreach (string part in (cs ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string key = part.Substring(0, eq).Replace(" ", "").ToLowerInvariant();
                if (key != "datasource") continue;
                string p = part.Substring(eq + 1).Trim();
                if (p.StartsWith("file:", StringComparison.OrdinalIgnoreCase)) p = p.Substring(5);
                p = p.Replace('\\', '/');
                while (p.Contains("//")) p = p.Replace("//", "/");
                return p.Replace('/', Path.DirectorySeparatorChar);
            }
            throw new SqlCeException("No Data Source in the connection string");
        }
    }

    public class SqlCeConnection : DbConnection
    {
        string connStr;
        internal SqliteConnection Lite;

        public SqlCeConnection() { }
        public SqlCeConnection(string connectionString) { connStr = connectionString; }

        public override string ConnectionString { get { return connStr; } set { connStr = value; } }
        public override string Database { get { return ""; } }
        public override string DataSource { get { return ConnString.DataSource(connStr); } }
        /// <summary>
        /// This is a fixed string, whereas SQL Server Compact reports its engine's full version
        /// number.
        /// </summary>
        public override string ServerVersion { get { return "3.5"; } }
        public override ConnectionState State { get { return Lite == null ? ConnectionState.Closed : ConnectionState.Open; } }

        public override void Open()
        {
            if (Lite != null) throw new InvalidOperationException("The connection is already open");
            Lite = OpenFile(ConnString.DataSource(connStr));
        }

        internal static SqliteConnection OpenFile(string path)
        {
            if (!File.Exists(path)) throw new SqlCeException("The database file cannot be found. [ File name = " + path + " ]");
            Functions.Register();
            var c = new SqliteConnection("Data Source=" + path + ";Pooling=False");
            try
            {
                c.Open();
                using (var cmd = c.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA foreign_keys=ON; PRAGMA synchronous=NORMAL; SELECT count(*) FROM sqlite_master;";
                    cmd.ExecuteNonQuery();
                }
                return c;
            }
            catch (SqliteException e)
            {
                c.Dispose();
                throw new SqlCeException(e.Message, e);
            }
        }

        public override void Close()
        {
            if (Lite == null) return;
            Lite.Close();
            Lite.Dispose();
            Lite = null;
        }

        protected override void Dispose(bool disposing) { if (disposing) Close(); base.Dispose(disposing); }

        public new SqlCeCommand CreateCommand() { return new SqlCeCommand("", this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }
        /// <summary>
        /// Transactions are not supported here, and any attempt throws NotSupportedException. SQL
        /// Server Compact's BeginTransaction works.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { throw new NotSupportedException(); }
        public override void ChangeDatabase(string databaseName) { throw new NotSupportedException(); }
    }

    public class SqlCeParameterCollection
    {
        internal readonly List<KeyValuePair<string, object>> Items = new List<KeyValuePair<string, object>>();
        public void AddWithValue(string parameterName, object value) { Items.Add(new KeyValuePair<string, object>(parameterName, value)); }
        public void Clear() { Items.Clear(); }
        public int Count { get { return Items.Count; } }
    }

    public class SqlCeCommand : DbCommand
    {
        SqlCeConnection conn;
        readonly SqlCeParameterCollection parameters = new SqlCeParameterCollection();

        public SqlCeCommand() { }
        public SqlCeCommand(string commandText) { CommandText = commandText; }
        public SqlCeCommand(string commandText, SqlCeConnection connection) { CommandText = commandText; conn = connection; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new SqlCeConnection Connection { get { return conn; } set { conn = value; } }
        protected override DbConnection DbConnection { get { return conn; } set { conn = (SqlCeConnection)value; } }
        public new SqlCeParameterCollection Parameters { get { return parameters; } }
        /// <summary>
        /// Reading the base Parameters collection or creating a DbParameter throws here, while the
        /// library's versions work. Only the AddWithValue list is passed on to SQLite.
        /// </summary>
        protected override DbParameterCollection DbParameterCollection { get { throw new NotSupportedException(); } }
        protected override DbTransaction DbTransaction { get; set; }
        public override void Cancel() { }
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { throw new NotSupportedException(); }

        Translation Translate()
        {
            if (conn == null || conn.Lite == null) throw new InvalidOperationException("The connection is not open");
            try { return Translator.Translate(CommandText, conn); }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        SqliteCommand Prepared(string sql)
        {
            var cmd = conn.Lite.CreateCommand();
            cmd.CommandText = sql;
            foreach (var p in parameters.Items)
                cmd.Parameters.Add(new SqliteParameter(p.Key, Values.ToSqlite(p.Value)));
            return cmd;
        }

        public override int ExecuteNonQuery()
        {
            var t = Translate();
            if (t.Sql == null) return 0;
            try
            {
                using (var cmd = Prepared(t.Sql)) return cmd.ExecuteNonQuery();
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        // Runs the statement and reads every row into a DataTable with the column types of the statement.
        internal DataTable Materialise()
        {
            var t = Translate();
            var table = new DataTable();
            if (t.Sql == null) return table;
            try
            {
                using (var cmd = Prepared(t.Sql))
                using (var r = cmd.ExecuteReader())
                {
                    int n = r.FieldCount;
                    var rows = new List<object[]>();
                    while (r.Read())
                    {
                        var row = new object[n];
                        for (int i = 0; i < n; i++) row[i] = Values.Raw(r, i);
                        rows.Add(row);
                    }
                    for (int i = 0; i < n; i++)
                    {
                        Type type = (t.Types != null && i < t.Types.Count) ? t.Types[i] : null;
                        if (type == null) type = Values.Guess(rows, i);
                        string name = Text.RegularExpressions.Regex.Replace(r.GetName(i), @":\d+$", "");
                        string unique = name;
                        for (int k = 1; table.Columns.Contains(unique); k++) unique = name + k;
                        table.Columns.Add(unique, type);
                    }
                    table.BeginLoadData();
                    foreach (var row in rows)
                    {
                        for (int i = 0; i < n; i++) row[i] = Values.To(row[i], table.Columns[i].DataType);
                        table.Rows.Add(row);
                    }
                    table.EndLoadData();
                }
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
            return table;
        }

        /// <summary>
        /// The behavior argument is ignored, and every row is read into memory before the reader is
        /// returned, whereas the library's reader streams rows from the engine.
        /// </summary>
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return Materialise().CreateDataReader(); }

        /// <summary>
        /// The options are ignored. The result is always a read-only snapshot, not the updatable or
        /// sensitive cursor that SQL Server Compact can return.
        /// </summary>
        public SqlCeResultSet ExecuteResultSet(ResultSetOptions options) { return new SqlCeResultSet(Materialise()); }

        public override object ExecuteScalar()
        {
            var t = Materialise();
            return t.Rows.Count == 0 || t.Columns.Count == 0 ? null : t.Rows[0][0];
        }
    }

    // A materialised, insensitive snapshot of the rows (as SQL CE's scrollable result set).
    public class SqlCeResultSet : IDisposable
    {
        readonly DataTable table;
        int pos = -1;

        internal SqlCeResultSet(DataTable table) { this.table = table; }

        public bool HasRows { get { return table.Rows.Count > 0; } }
        public int FieldCount { get { return table.Columns.Count; } }
        public bool ReadFirst() { pos = 0; return pos < table.Rows.Count; }
        public bool Read() { pos++; return pos < table.Rows.Count; }
        public object this[int ordinal] { get { return table.Rows[pos][ordinal]; } }
        public object this[string name] { get { return table.Rows[pos][name]; } }
        public object GetValue(int ordinal) { return this[ordinal]; }
        /// <summary>
        /// Close and Dispose do nothing here, because the snapshot holds only an in-memory
        /// DataTable.
        /// </summary>
        public void Close() { }
        public void Dispose() { }
    }

    public class SqlCeDataAdapter : DbDataAdapter
    {
        public SqlCeDataAdapter() { }
        public SqlCeDataAdapter(SqlCeCommand selectCommand) { SelectCommand = selectCommand; }
        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection selectConnection)
        {
            SelectCommand = new SqlCeCommand(selectCommandText, selectConnection);
        }

        public new SqlCeCommand SelectCommand
        {
            get { return (SqlCeCommand)base.SelectCommand; }
            set { base.SelectCommand = value; }
        }
    }

    public class SqlCeEngine : IDisposable
    {
        readonly string path;

        public SqlCeEngine() { }
        public SqlCeEngine(string connectionString) { path = ConnString.DataSource(connectionString); }

        // Creates an empty SQLite database file; fails if the file exists (as SQL CE does).
        public void CreateDatabase()
        {
            if (File.Exists(path)) throw new SqlCeException("The database file already exists. [ File name = " + path + " ]");
            Functions.Register();
            try
            {
                SqliteConnection.CreateFile(path);
                using (var c = SqlCeConnection.OpenFile(path)) { }
            }
            catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
        }

        // Writes a compacted copy of the database to the destination of the given connection string.
        public void Compact(string destConnectionString)
        {
            string dest = destConnectionString == null ? null : ConnString.DataSource(destConnectionString);
            // A null destination, which SQL Server Compact takes as compacting in place, throws
            // here.
            if (dest == null) throw new SqlCeException("Compact in place is not supported");
            if (File.Exists(dest)) throw new SqlCeException("The destination database file already exists. [ File name = " + dest + " ]");
            using (var c = SqlCeConnection.OpenFile(path))
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "VACUUM INTO @dest";
                cmd.Parameters.Add(new SqliteParameter("@dest", dest));
                try { cmd.ExecuteNonQuery(); }
                catch (SqliteException e) { throw new SqlCeException(e.Message, e); }
            }
        }

        /// <summary>
        /// Upgrade only writes a compacted copy, with no format conversion, unlike the library,
        /// which converts an older database file.
        /// </summary>
        public void Upgrade(string destConnectionString) { Compact(destConnectionString); }

        public void Dispose() { }
    }
}
