using System.Collections.Generic;
using DichiarazioniOfflineWPF2017.Model;

namespace DichiarazioniOfflineWPF2017.BL
{
    /// <summary>
    /// Lookups of provinces, municipalities and generic code tables. Every call reads through a
    /// fresh DAL connection.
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
        BaseLookup BaseLookupItemGetByCodice(string tbname, string codice);
        List<TipoFornitore> TipoFornitoreGet();
        List<TipoDomiciliazione> TipoDomiciliazioneGet();
        List<TipoCfPIva> TipoCfPIvaGet();
    }
}
