// Stand-in for the Jet OLE DB provider, which runs only on Windows (Mono's System.Data.OleDb only
// throws). It holds just the members that AliData calls and hands the work on to SQLite through
// Mono.Data.Sqlite: the Data Source file is an SQLite database, created from the .sql file of the
// same name beside it when it does not exist yet. Compiled into the library only off Windows.
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private readonly string file;
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            file = Regex.Match(connectionString, "Data Source=(?<file>[^;]*)").Groups["file"].Value.Replace('\\', Path.DirectorySeparatorChar);
            Sqlite = new SqliteConnection("Data Source=" + file);
        }

        public void Open()
        {
            bool created = !File.Exists(file);
            Sqlite.Open();
            string schema = Path.ChangeExtension(file, ".sql");
            if (created && File.Exists(schema))
                using (SqliteCommand cmd = new SqliteCommand(File.ReadAllText(schema), Sqlite))
                    cmd.ExecuteNonQuery();
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<object> Values = new List<object>();

        // OLE DB binds the ? placeholders in the order the values are added; the name is not used.
        public void AddWithValue(string parameterName, object value)
        {
            Values.Add(value);
        }
    }

    public class OleDbCommand : IDisposable
    {
        private readonly string commandText;
        private readonly OleDbConnection connection;
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            commandText = cmdText;
            this.connection = connection;
        }

        internal SqliteCommand ToSqlite()
        {
            // Access's "select top N ..." is SQLite's "select ... limit N".
            string sql = commandText;
            Match top = Regex.Match(sql, @"^\s*select\s+top\s+(?<n>\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
                sql = "select " + sql.Substring(top.Length) + " limit " + top.Groups["n"].Value;
            SqliteCommand cmd = new SqliteCommand(sql, connection.Sqlite);
            foreach (object value in Parameters.Values)
                cmd.Parameters.Add(new SqliteParameter { Value = value });
            return cmd;
        }

        public object ExecuteScalar()
        {
            using (SqliteCommand cmd = ToSqlite())
                return cmd.ExecuteScalar();
        }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand cmd = ToSqlite())
                return cmd.ExecuteNonQuery();
        }

        public void Dispose()
        {
        }
    }

    public class OleDbDataAdapter : IDisposable
    {
        public OleDbCommand SelectCommand { get; }

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
        {
            SelectCommand = new OleDbCommand(selectCommandText, selectConnection);
        }

        public int Fill(DataSet dataSet)
        {
            using (SqliteCommand cmd = SelectCommand.ToSqlite())
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(cmd))
                return adapter.Fill(dataSet);
        }

        public void Dispose()
        {
        }
    }
}
