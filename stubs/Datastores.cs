// Stand-in for the host's ILVSLib.Datastores: the Access database becomes an SQLite file
// (Mono.Data.Sqlite), created from the .sql script of the same name beside it when missing.
using System.Data;
using System.IO;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace ILVSLib.Datastores
{
    public enum ConnectionType { Access }

    public static class OleDbDatastore
    {
        // SQLite has no password here; the file name alone makes the connection.
        public static string PrepareConnectionString(string fileName, string password)
        {
            return fileName.Replace('\\', Path.DirectorySeparatorChar);
        }
    }

    public static class Datastores
    {
        public static Datastore CreateDatastore(string connectionString, ConnectionType type)
        {
            return new Datastore(connectionString);
        }
    }

    public class Datastore
    {
        private readonly string m_FileName;

        public Datastore(string fileName)
        {
            m_FileName = fileName;
            if (!File.Exists(fileName)) ExecScript(File.ReadAllText(fileName + ".sql"), null);
        }
        private SqliteConnection Open()
        {
            var connection = new SqliteConnection("Data Source=" + m_FileName);
            connection.Open();
            return connection;
        }
        private SqliteCommand Command(SqliteConnection connection, string sql)
        {
            // Access reads {GUID} as a GUID literal; here it is stored as text.
            return new SqliteCommand(Regex.Replace(sql, @"(\{[0-9A-Fa-f-]{36}\})", "'$1'"), connection);
        }
        public DataTable CreateAndLoadDatatable(string tableName, string sql)
        {
            var table = new DataTable(tableName);
            using (var connection = Open())
                new SqliteDataAdapter(Command(connection, sql)).Fill(table);
            return table;
        }
        public void ExecScript(string sql, object transaction)
        {
            using (var connection = Open())
                Command(connection, sql).ExecuteNonQuery();
        }
        /// <summary>Runs scripts[0], the insert, for each added row with an @Column parameter per column.</summary>
        public void UpdateDB(DataTable table, string tableName, string[] scripts, object a, object b, object c)
        {
            using (var connection = Open())
                foreach (DataRow row in table.Rows)
                {
                    if (row.RowState != DataRowState.Added) continue;
                    var command = Command(connection, scripts[0]);
                    foreach (DataColumn column in table.Columns)
                        command.Parameters.AddWithValue("@" + column.ColumnName, row[column]);
                    command.ExecuteNonQuery();
                }
            table.AcceptChanges();
        }
    }
}
