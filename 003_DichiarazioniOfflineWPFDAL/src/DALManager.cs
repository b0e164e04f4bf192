using System;
using System.Configuration;
using System.Data.SqlServerCe;
using System.IO;
using Dapper;

namespace DichiarazioniOfflineWPF.DAL
{
    /// <summary>
    /// Opens the connection named AvailableConnections.DichiarazioniEntitiesSDF in the host's
    /// .config and hands it to the DAL class that implements T: LookupSqlDAL for ILookupDAL,
    /// DichiarazioniSqlDAL for IDichiarazioneDAL. A database file that does not exist yet is
    /// created and given the schema script shipped with this assembly. Dispose closes the
    /// connection.
    /// </summary>
    public class DALManager<T> : IDisposable where T : class
    {
        private BaseSqlServerCeDAL<T> _DAL;

        public T TypedDAL
        {
            get { return _DAL as T; }
        }

        public void Open()
        {
            string connectionString = ConfigurationManager.ConnectionStrings[AvailableConnections.DichiarazioniEntitiesSDF.ToString()].ConnectionString;
            SqlCeConnection connection = new SqlCeConnection(connectionString);
            bool nuovo = !File.Exists(connection.DataSource);
            if (nuovo)
            {
                using (SqlCeEngine engine = new SqlCeEngine(connectionString))
                    engine.CreateDatabase();
            }
            connection.Open();
            if (nuovo)
                CreaSchema(connection);

            if (typeof(T) == typeof(ILookupDAL))
                _DAL = new LookupSqlDAL<T>();
            else
                _DAL = new DichiarazioniSqlDAL<T>();
            _DAL.Connection = connection;
        }

        /// <summary>
        /// Runs the schema script statement by statement; statements are separated by ';'.
        /// </summary>
        private static void CreaSchema(SqlCeConnection connection)
        {
            string script;
            using (StreamReader reader = new StreamReader(typeof(AvailableConnections).Assembly.GetManifestResourceStream("DichiarazioniOfflineWPF.DAL.Schema.sql")))
                script = reader.ReadToEnd();
            foreach (string statement in script.Split(';'))
            {
                if (statement.Trim().Length > 0)
                    SqlMapper.Execute(connection, statement);
            }
        }

        public void Dispose()
        {
            if (_DAL != null)
                _DAL.Dispose();
        }
    }
}
