using DichiarazioniOfflineWPF2017.Model;
using System.Collections.Generic;

namespace DichiarazioniOfflineWPF2017.BL
{
    /// <summary>
    /// Business-layer contract for reference data; callers depend on this interface so the data
    /// source behind it can be swapped.
    /// </summary>
    public interface ILookupBL
    {
        List<BaseLookup> BaseLookupGet(string tbname);
        List<Comuni> ComuniGet(string provincia);
        List<Province> ProvinceGet();
        BaseLookup BaseLookupItemGetById(string tbname, int Id);
        /// <summary>
        /// Looks up by code, although the parameter is named Id.
        /// </summary>
        BaseLookup BaseLookupItemGetByCodice(string tbname, string Id);
        Comuni ComuneByCodiceGet(string codicecomune);
        Province ProvinciaByCodiceGet(string codiceprovincia);
        List<TipoDomiciliazione> TipoDomiciliazioneGet();
        List<TipoFornitore> TipoFornitoreGet();
        List<TipoCfPIva> TipoCfPIvaGet();
    }
}
