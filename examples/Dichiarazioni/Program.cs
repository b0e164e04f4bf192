using System;
using DichiarazioniOfflineWPF.Model;
using DichiarazioniOfflineWPF2017.BL;

namespace Dichiarazioni
{
    /// <summary>
    /// Brings the configured database up to date, as the program did at start-up, then prints the
    /// provinces, the number of declarations and, for a codice fiscale given as argument, the
    /// declarations stored for it.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            DichiarazioniBL dichiarazioni = new DichiarazioniBL();
            dichiarazioni.DbUpgrade();

            foreach (Province provincia in new LookupBL().ProvinceGet())
                Console.WriteLine("{0} {1}", provincia.Codice, provincia.Descrizione);
            Console.WriteLine("Dichiarazioni: {0}", dichiarazioni.CountDichiarazioni());

            if (args.Length > 0)
            {
                foreach (RicercaDichiarazioneResult r in dichiarazioni.DichiarazioneRicerca(null, args[0], null))
                    Console.WriteLine("{0} {1} {2} {3} {4} {5}", r.Id, r.TipoModello, r.AnnoEmissione, r.CodiceFiscale, r.Cognome, r.Nome);
            }
        }
    }
}
