using System;
using System.Data;
using System.Data.SqlServerCe;
using Dapper;
using DichiarazioniOfflineWPF.Model;
using System.Data.SqlClient;
using System.Configuration;
using System.Linq;
using System.Xml.Linq;
using System.Xml.XPath;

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
    /// Owns Connection and disposes it; DALManager assigns it before any query runs.
    /// </summary>
    public class BaseSqlServerCeDAL<T> : IDisposable
    {
        public BaseSqlServerCeDAL()
        { }

        /// <summary>
        /// The SQL of every command, from the commands file embedded in this assembly.
        /// </summary>
        private static readonly XDocument Comandi = XDocument.Load(typeof(AvailableConnections).Assembly.GetManifestResourceStream("DichiarazioniOfflineWPF.DAL.Commands.xml"));

        /// <summary>
        /// Null until DALManager, or a derived class, sets it; Dispose allows for that.
        /// </summary>
        protected internal IDbConnection Connection { get; set; }

        public string GetCommand(string item)
        {
            // The key is placed inside an XPath string with single quotes, so a key containing a
            // quote cannot match; a missing key makes the Attribute call throw
            // NullReferenceException.
            return Comandi.XPathSelectElement("commands/CE/add[@key='" + item + "']").Attribute("value").Value;
        }

        /// <summary>
        /// The identity of the row just inserted, read on the same open connection.
        /// </summary>
        protected int GetIdentity()
        {
            return SqlMapper.Query<int>(Connection, "SELECT @@IDENTITY").Single();
        }

        public void Dispose()
        {
            if (Connection != null)
                Connection.Dispose();
        }
    }
}
