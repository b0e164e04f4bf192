using System;
using System.Data;
using System.Data.SqlServerCe;
using Dapper;
using DichiarazioniOfflineWPF.Model;
using System.Data.SqlClient;
using System.Configuration;

namespace DichiarazioniOfflineWPF.DAL
{
    public enum AvailableConnections
    {
        DichiarazioniEntitiesSDF
    }

    public enum DataProvider
    {
        SQLServerCe,
        Oracle
    }

    /// <summary>
    /// Owns Connection and disposes it; derived classes must assign it before any query runs.
    /// </summary>
    public class BaseSqlServerCeDAL<T> : IDisposable
    {
        public BaseSqlServerCeDAL()
        { }

        /// <summary>
        /// Null until a derived class or caller sets it; Dispose allows for that.
        /// </summary>
        protected IDbConnection Connection { get; set; }

        public string GetCommand(string item)
        {
            // The key is placed inside an XPath-like string with single quotes, so a key
            // containing a quote cannot match; a missing section makes ToString throw
            // NullReferenceException.
            return ConfigurationManager.GetSection("commands/CE/add[@key='" + item + "']").ToString();
        }

        public void Dispose()
        {
            if (Connection != null)
                Connection.Dispose();
        }
    }
}
