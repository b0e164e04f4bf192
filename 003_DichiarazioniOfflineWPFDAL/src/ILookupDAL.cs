/*
 * Declares the lookup reads. Generic lookup tables are chosen by table name and read whole, by
 * code or by id, beside province, comuni by province code and the three type lists.
 */
using System.Collections.Generic;
using DichiarazioniOfflineWPF.Model;

namespace DichiarazioniOfflineWPF.DAL
{
    public interface ILookupDAL
    {
        List<BaseLookup> BaseLookupGet(string tbname);
        BaseLookup BaseLookupItemGetByCodice(string tbname, string codice);
        BaseLookup BaseLookupItemGetById(string tbname, int Id);
        Comuni ComuneByCodiceGet(string codicecomune);
        List<Comuni> ComuniGet(string codiceprovincia);
        List<Province> ProvinceGet();
        Province ProvinciaByCodiceGet(string codiceprovincia);
        List<TipoCfPIva> TipoCfPIvaGet();
        List<TipoDomiciliazione> TipoDomiciliazioneGet();
        List<TipoFornitore> TipoFornitoreGet();
    }
}
