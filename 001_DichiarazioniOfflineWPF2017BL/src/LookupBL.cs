/*
 * Read-only lookup service. Each method opens a new DALManager<ILookupDAL>, calls Open, returns
 * the single TypedDAL result, and disposes the manager when the using block exits. Nothing is
 * cached, filtered or transformed in this class, so every call costs one DAL round trip and
 * returns exactly what the DAL produced. The manager is disposed even when the DAL call throws.
 */
using System.Collections.Generic;
using DichiarazioniOfflineWPF.DAL;
using DichiarazioniOfflineWPF.Model;

namespace DichiarazioniOfflineWPF2017.BL
{
    public class LookupBL : ILookupBL
    {
        #region ILookupBL Members
        
        #region Residenza

        public List<Province> ProvinceGet()
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ProvinceGet();
            }
        }

        /// <summary>
        /// The provincia argument is forwarded unchanged; any filtering by it happens inside the
        /// DAL.
        /// </summary>
        public List<Comuni> ComuniGet(string provincia)
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ComuniGet(provincia);
            }
        }

        /// <summary>
        /// A code with no match yields whatever the DAL returns for it; this method adds no check.
        /// </summary>
        public Province ProvinciaByCodiceGet(string codiceprovincia)
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ProvinciaByCodiceGet(codiceprovincia);
            }
        }

        public Comuni ComuneByCodiceGet(string codicecomune)
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ComuneByCodiceGet(codicecomune);
            }
        }

        #endregion


        /// <summary>
        /// tbname selects the generic table to read and is passed through without validation, so
        /// the DAL alone decides which names are accepted.
        /// </summary>
        public List<BaseLookup> BaseLookupGet(string tbname)
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.BaseLookupGet(tbname);
            }
        }

        /// <summary>
        /// TipoFornitoreGet, TipoDomiciliazioneGet and TipoCfPIvaGet read their own typed tables
        /// instead of going through BaseLookupGet.
        /// </summary>
        public List<TipoFornitore> TipoFornitoreGet()
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.TipoFornitoreGet();
            }
        }

        public List<TipoDomiciliazione> TipoDomiciliazioneGet()
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.TipoDomiciliazioneGet();
            }
        }

        public List<TipoCfPIva> TipoCfPIvaGet()
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.TipoCfPIvaGet();
            }
        }

        /// <summary>
        /// The Id and codice variants differ only in which DAL lookup they forward to, both scoped
        /// by the same tbname.
        /// </summary>
        public BaseLookup BaseLookupItemGetById(string tbname, int Id)
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.BaseLookupItemGetById(tbname, Id);
            }
        }

        public BaseLookup BaseLookupItemGetByCodice(string tbname, string codice)
        {
            using (DALManager<ILookupDAL> dalman = new DALManager<ILookupDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.BaseLookupItemGetByCodice(tbname, codice);
            }
        }
        #endregion
    }
}
