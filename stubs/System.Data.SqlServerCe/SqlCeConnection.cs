// Stand-in for SQL Server Compact's SqlCeConnection (Windows only): the connection works on a
// SQLite file through Mono.Data.Sqlite, and its commands give the SQL Server Compact forms that
// SQLite reads otherwise (see SqlCeCommand).
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeConnection : DbConnection
    {
        private readonly SqliteConnection _Connessione;
        private string _ConnectionString;

        public SqlCeConnection(string connectionString)
        {
            _Connessione = new SqliteConnection();
            ConnectionString = connectionString;
        }

        internal SqliteConnection Connessione
        {
            get { return _Connessione; }
        }

        /// <summary>
        /// The SQL Server Compact connection string; only its Data Source (the database file) is
        /// handed to SQLite.
        /// </summary>
        public override string ConnectionString
        {
            get { return _ConnectionString; }
            set
            {
                _ConnectionString = value;
                _Connessione.ConnectionString = "Data Source=" + DataSourceDi(value);
            }
        }

        public override string DataSource
        {
            get { return DataSourceDi(_ConnectionString); }
        }

        public override string Database
        {
            get { return _Connessione.Database; }
        }

        public override string ServerVersion
        {
            // Gives the version of the SQLite engine underneath, where the real SqlCeConnection
            // reports a SQL Server Compact version.
            get { return _Connessione.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return _Connessione.State; }
        }

        public override void ChangeDatabase(string databaseName)
        {
            _Connessione.ChangeDatabase(databaseName);
        }

        public override void Open()
        {
            _Connessione.Open();
        }

        public override void Close()
        {
            _Connessione.Close();
        }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            return _Connessione.BeginTransaction(isolationLevel);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new SqlCeCommand(_Connessione.CreateCommand(), this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Connessione.Dispose();
            base.Dispose(disposing);
        }

        internal static string DataSourceDi(string connectionString)
        {
            DbConnectionStringBuilder sb = new DbConnectionStringBuilder();
            sb.ConnectionString = connectionString;
            return sb.ContainsKey("Data Source") ? sb["Data Source"].ToString() : string.Empty;
        }
    }
}
