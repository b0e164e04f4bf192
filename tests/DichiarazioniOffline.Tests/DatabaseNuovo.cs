using System.Configuration;
using System.Data.SqlServerCe;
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
            using (SqlCeConnection c = new SqlCeConnection(ConfigurationManager.ConnectionStrings["DichiarazioniEntitiesSDF"].ConnectionString))
                File.Delete(c.DataSource);
        }
    }
}
