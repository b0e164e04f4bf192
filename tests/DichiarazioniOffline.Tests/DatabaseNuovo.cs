using System;
using System.Configuration;
using System.Data.Common;
using System.IO;

namespace DichiarazioniOffline.Tests
{
    /// <summary>
    /// Base of the tests that use the configured database: each test starts from no database
    /// file, so DALManager creates a fresh one.
    /// </summary>
    public abstract class DatabaseNuovo
    {
        protected DatabaseNuovo()
        {
            DbConnectionStringBuilder sb = new DbConnectionStringBuilder();
            sb.ConnectionString = ConfigurationManager.ConnectionStrings["DichiarazioniEntitiesSDF"].ConnectionString;
            File.Delete(sb["Data Source"].ToString());
        }
    }
}
