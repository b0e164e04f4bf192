using System.Collections.Generic;
using DichiarazioniOfflineWPF.Model;

namespace DichiarazioniOfflineWPF2017.BL
{
    /// <summary>
    /// Business-layer contract for reference data: provinces, municipalities and generic code
    /// tables. Every call reads through a fresh DAL connection.
    /// </summary>
    public interface ILookupBL
    {
        List<Province> ProvinceGet();
        List<Comuni> ComuniGet(string provincia);
        Province ProvinciaByCodiceGet(string codiceprovincia);
        Comuni ComuneByCodiceGet(string codicecomune);

        /// <summary>
        /// The tbname parameter selects the table for the generic lookups.
        /// </summary>
        List<BaseLookup> BaseLookupGet(string tbname);
        BaseLookup BaseLookupItemGetById(string tbname, int Id);
        /// <summary>
        /// Looks up by code, not by Id.
        /// </summary>
        BaseLookup BaseLookupItemGetByCodice(string tbname, string codice);
        List<TipoFornitore> TipoFornitoreGet();
        List<TipoDomiciliazione> TipoDomiciliazioneGet();
        List<TipoCfPIva> TipoCfPIvaGet();
    }
}
