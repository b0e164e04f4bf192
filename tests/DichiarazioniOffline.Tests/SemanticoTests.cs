/*
 * Drives ValidatoreSemantico over one stored package per model. Each package is altered by a
 * single text replacement. Each test checks both the overall StatoValidazione and the notice codes
 * filed in Utility.ListaNotificheValidazione. Notices are keyed by the part of the package they
 * concern, such as "Pacchetto", "Fornitore" or a declaration's identifying string. That table and
 * ListaNotifichePerPacchetto are static, and xUnit builds a new instance for each test, so the
 * constructor replaces both tables and codes from earlier tests don't leak in.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ValidazioneDichRespInvCiv;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    /// <summary>
    /// Rules of ValidatoreSemantico, each reached by changing one field of a valid package.
    /// </summary>
    public class SemanticoTests
    {
        public SemanticoTests()
        {
            Utility.ListaNotificheValidazione = new Hashtable();
            Utility.ListaNotifichePerPacchetto = new Hashtable();
        }

        private static Utility.StatoValidazione Valida(string modello, string da, string a)
        {
            // Uses ValidatoreTests.Pacchetto to read the package from the Pacchetti folder and
            // replace da with a before validating.
            return new ValidatoreSemantico(ValidatoreTests.Pacchetto(modello, da, a)).Valida();
        }

        /// <summary>
        /// The notices filed under a key, by their code.
        /// </summary>
        private static IEnumerable<string> Codici(string chiave)
        {
            // A notice such as "Warning - M103 ..." becomes "M103": the prefix is dropped, the
            // first four characters are taken and then trimmed, so "P31 ..." gives "P31". The key
            // must exist and hold a List<string>, and each notice needs at least four characters
            // after the prefix, or the cast or Substring throws.
            return ((List<string>)Utility.ListaNotificheValidazione[chiave]).Select(n => n.Replace("Warning - ", "").Substring(0, 4).Trim());
        }

        [Fact]
        public void Pacchetto_AnnoCampagnaDiversoP31()
        {
            // Changing only the campaign year in the header is blocking, and P31 is the single
            // notice filed under "Pacchetto".
            Assert.Equal(Utility.StatoValidazione.ErroriBloccanti, Valida("ICLAV", "AnnoCampagna=\"2025\"", "AnnoCampagna=\"2024\""));
            Assert.Equal(new[] { "P31" }, Codici("Pacchetto"));
        }

        [Fact]
        public void Anagrafica_StringaA31()
        {
            Assert.Equal(Utility.StatoValidazione.ErroriBloccanti, Valida("ICLAV", "0000002O00", "0000002U00"));
            // The altered string becomes the key under which A31 is filed, so the notice follows
            // the new, wrong value.
            Assert.Contains("A31", Codici("RSSMRA70A01H501S5120100000002U00"));
        }

        [Fact]
        public void Fornitore_ContattiSenzaTelefonoM90Bloccante()
        {
            // Removing the phone element from Contatti in an ICRIC package is blocking, and M90 is
            // filed under the supplier.
            Assert.Equal(Utility.StatoValidazione.ErroriBloccanti, Valida("ICRIC", "<Telefono>0810000000</Telefono></Contatti>", "</Contatti>"));
            Assert.Contains("M90", Codici("Fornitore"));
        }

        [Fact]
        public void Modello_SoggiornoM30ERicoveroM41()
        {
            Assert.Equal(Utility.StatoValidazione.ErroriBloccanti, Valida("ACC_AS_PS", "<Stato_Soggiorno>ITALIA", "<Stato_Soggiorno>FRANCIA"));
            Assert.Contains("M30", Codici("BNCNNA50E50F205Y5140200000002N00"));

            // The table is replaced between the two runs, so the notices of the ICRIC run are not
            // mixed with those of the ACC_AS_PS run.
            Utility.ListaNotificheValidazione = new Hashtable();
            Assert.Equal(Utility.StatoValidazione.ErroriBloccanti, Valida("ICRIC", "<FlagRicovero_ICRIC>0", "<FlagRicovero_ICRIC>1"));
            Assert.Contains("M41", Codici("VRDLCU15C15F839M5112100000002R00"));
        }

        [Fact]
        public void Legittimato_SenzaDatiDelRappresentanteA71()
        {
            Assert.Equal(Utility.StatoValidazione.ErroriBloccanti, Valida("ICLAV", "<TipoDichiarante>T</TipoDichiarante>",
                "<TipoDichiarante>L</TipoDichiarante><TipoSoggLegittimato>F</TipoSoggLegittimato><DataDecesso>20240601</DataDecesso>"));
            // A party of type L with a death date but no representative data gets A71 under the
            // declaration's key. No notice is filed under a "Dichiarazioni" key.
            Assert.Contains("A71", Codici("RSSMRA70A01H501S5120100000002O00"));
            Assert.False(Utility.ListaNotificheValidazione.ContainsKey("Dichiarazioni"));
        }

        [Fact]
        public void FrequenzaDidattica_AnniScolasticiDellaCampagna()
        {
            // School years that fit the campaign leave the package fully valid, without warnings
            // either.
            Assert.Equal(Utility.StatoValidazione.Valido, Valida("ICRIC", "<FrequenzaDidattica/>",
                "<FrequenzaDidattica><Classe><AnnoScolasticoScuolaObbligo>2024/2025</AnnoScolasticoScuolaObbligo><AnnoScolasticoCambioIstituto>2023/2024</AnnoScolasticoCambioIstituto>"
                + "<Tipo>1</Tipo><FlagVariazioneStruttura>0</FlagVariazioneStruttura></Classe></FrequenzaDidattica>"));
        }

        [Fact]
        public void RappresentanteLegale_ProvinciaDiNascitaM103Warning()
        {
            // Changing the representative's birth province from NA to RM is only a warning: the
            // state is ErroriNonBloccanti, and M103 is the one code under the declaration key.
            Assert.Equal(Utility.StatoValidazione.ErroriNonBloccanti, Valida("ICRIC", "<ProvinciaNascita>NA", "<ProvinciaNascita>RM"));
            Assert.Equal(new[] { "M103" }, Codici("VRDLCU15C15F839M5112100000002R00"));
        }
    }
}
