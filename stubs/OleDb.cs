// Stand-in for the Jet OLE DB provider off Windows: only the members DbClass calls.
// SQLite (Mono.Data.Sqlite) does the work on the file named by "Data Source".
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    internal class OleDbConnection
    {
        internal readonly SqliteConnection Sqlite;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder();
            sqlite.DataSource = (string)builder["Data Source"];
            sqlite.FailIfMissing = true;
            Sqlite = new SqliteConnection(sqlite.ConnectionString);
        }

        public void Open()
        {
            Sqlite.Open();
        }

        public void Close()
        {
            Sqlite.Close();
        }
    }

    internal class OleDbDataAdapter
    {
        private readonly SqliteDataAdapter adapter;

        public OleDbDataAdapter(string sql, OleDbConnection conn)
        {
            adapter = new SqliteDataAdapter(sql, conn.Sqlite);
        }

        public void Fill(DataSet dataSet, string srcTable)
        {
            adapter.Fill(dataSet, srcTable);
        }
    }
}
