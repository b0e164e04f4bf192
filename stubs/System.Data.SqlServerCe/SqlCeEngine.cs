// Stand-in for SQL Server Compact's SqlCeEngine (Windows only): creates the database as an empty
// SQLite file.
using System.IO;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeEngine : IDisposable
    {
        private readonly string _ConnectionString;

        public SqlCeEngine(string connectionString)
        {
            _ConnectionString = connectionString;
        }

        /// <summary>
        /// Like SQL Server Compact, refuses to overwrite a database file that already exists.
        /// </summary>
        public void CreateDatabase()
        {
            string file = SqlCeConnection.DataSourceDi(_ConnectionString);
            if (File.Exists(file))
                throw new IOException("Il database esiste già: " + file);
            SqliteConnection.CreateFile(file);
        }

        public void Dispose()
        {
        }
    }
}
