/*
 * Implements ILookupDAL as plain reads. List methods return every matching row, and the by-code
 * and by-id methods return the first match or null. Each method turns an InvalidOperationException
 * into null and lets any other exception reach the caller. Connection must already be set, as the
 * base class requires.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dapper;
using DichiarazioniOfflineWPF.Model;

namespace DichiarazioniOfflineWPF.DAL
{
    /// <summary>
    /// Lookup reads over the inherited Connection; each method maps rows with Dapper using a SQL
    /// text fetched by key from Sql/Commands.xml, embedded in this assembly.
    /// </summary>
    public class LookupSqlDAL<T> : BaseSqlServerCeDAL<T>, ILookupDAL
    {
        /// <summary>
        /// tbname is formatted straight into the command text as its first item, so it must already
        /// be a table name the SQL can use as written.
        /// </summary>
        public List<BaseLookup> BaseLookupGet(string tbname)
        {
            try
            {
                return Connection.Query<BaseLookup>(string.Format(GetCommand("cmdBaseLookupGet"), tbname)).ToList();
            }
            catch (InvalidOperationException)
            {
                // Null here, not an empty list: a query with no rows gives an empty list, so null
                // marks only an InvalidOperationException.
                return null;
            }
            catch (Exception ex)
            {
                // Every other exception goes to the caller, including the NullReferenceException
                // that GetCommand throws for an unknown key.
                throw ex;
            }
        }

        public BaseLookup BaseLookupItemGetByCodice(string tbname, string codice)
        {
            try
            {
                // codice goes into the SQL text rather than a parameter, so each single quote is
                // doubled to stay inside a quoted literal, e.g. D'Ar becomes D''Ar. A null codice
                // formats as an empty string.
                return Connection.Query<BaseLookup>(string.Format(GetCommand("cmdBaseLookupGetByCodice"), tbname, codice == null ? null : codice.Replace("'", "''"))).FirstOrDefault();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public BaseLookup BaseLookupItemGetById(string tbname, int Id)
        {
            try
            {
                // The id is formatted as text, e.g. 12 becomes "12". FirstOrDefault gives null
                // when no row matches, the same result as a caught InvalidOperationException.
                return Connection.Query<BaseLookup>(string.Format(GetCommand("cmdBaseLookupGetById"), tbname, Id.ToString())).FirstOrDefault();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Comuni ComuneByCodiceGet(string codicecomune)
        {
            try
            {
                // Here the code is a parameter: Dapper binds the CodiceComune property to the
                // parameter of that name in the command, so no quote doubling is needed.
                return Connection.Query<Comuni>(GetCommand("cmdComuneByCodiceGet"), new { CodiceComune = codicecomune }).FirstOrDefault();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<Comuni> ComuniGet(string codiceprovincia)
        {
            try
            {
                // An unknown province code gives an empty list, not null.
                return Connection.Query<Comuni>(GetCommand("cmdComuniGet"), new { Provincia = codiceprovincia }).ToList();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<Province> ProvinceGet()
        {
            try
            {
                return Connection.Query<Province>(GetCommand("cmdProvinceGet")).ToList();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public Province ProvinciaByCodiceGet(string codiceprovincia)
        {
            try
            {
                // Binds CodiceProvincia by name like ComuneByCodiceGet, and returns null when no
                // province has that code.
                return Connection.Query<Province>(GetCommand("cmdProvinciaByCodiceGet"), new { CodiceProvincia = codiceprovincia }).FirstOrDefault();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// TipoCfPIvaGet, TipoDomiciliazioneGet and TipoFornitoreGet differ only in command key and
        /// row type.
        /// </summary>
        public List<TipoCfPIva> TipoCfPIvaGet()
        {
            try
            {
                return Connection.Query<TipoCfPIva>(GetCommand("cmdTipoCfPIvaGet")).ToList();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<TipoDomiciliazione> TipoDomiciliazioneGet()
        {
            try
            {
                return Connection.Query<TipoDomiciliazione>(GetCommand("cmdTipoDomiciliazioneGet")).ToList();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public List<TipoFornitore> TipoFornitoreGet()
        {
            try
            {
                return Connection.Query<TipoFornitore>(GetCommand("cmdTipoFornitoreGet")).ToList();
            }
            catch (InvalidOperationException)
            {
                return null;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
