/*
 * Runs ValidatoreDichiarazioni end to end on a fresh temporary folder for each test. Packages are
 * written there as XML, validated, and the results are read back from the Controllo subfolders.
 * The result text goes to Controllo/Esito, and the input XML is moved to Elab or ElabConErrori. A
 * package that passes also gets a transmission file under Trasm, which Spacchetta strips of its
 * header and decompresses so it can be compared with the input. Pacchetto, shared with
 * SemanticoTests, reads a stored package and applies one text replacement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using ValidazioneDichRespInvCiv;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    /// <summary>
    /// The validator keeps its notices in static members of Utility: each test starts them anew,
    /// and the tests run one at a time (xunit.runner.json).
    /// </summary>
    public class ValidatoreTests
    {
        /// <summary>
        /// A new GUID for each test instance gives each test its own folder, so files from other
        /// tests never mix in.
        /// </summary>
        private readonly string cartella = Path.Combine(Path.GetTempPath(), "validazione-" + Guid.NewGuid().ToString("N"));

        public ValidatoreTests()
        {
            Utility.ListaNotificheValidazione = new Hashtable();
            Utility.ListaNotifichePerPacchetto = new Hashtable();
            Directory.CreateDirectory(cartella);
        }

        internal static string Pacchetto(string modello, string da = null, string a = null)
        {
            string xml = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Pacchetti", modello + ".xml"));
            // String.Replace changes every occurrence of da. A da that is absent leaves the text
            // unchanged, and so does a null da.
            return da == null ? xml : xml.Replace(da, a);
        }

        /// <summary>
        /// An ICLAV whose presenter's codice fiscale doesn't match the name (warning A51) and
        /// with two overlapping periods (blocking M33).
        /// </summary>
        private static string BloccoEWarning()
        {
            // The extra period is inserted after each closing Periodi_ICLAV tag in the package.
            return Pacchetto("ICLAV", "<NomeSoggPresentazione>MARIO", "<NomeSoggPresentazione>LUIGI")
                .Replace("</Periodi_ICLAV>", "</Periodi_ICLAV><Periodi_ICLAV><DataInizio_ICLAV>20240301</DataInizio_ICLAV><DataFine_ICLAV>20240801</DataFine_ICLAV></Periodi_ICLAV>");
        }

        private string Scrivi(string nome, string xml)
        {
            string file = Path.Combine(cartella, nome + ".xml");
            File.WriteAllText(file, xml);
            // The full path is returned because ValidaSingoloFile and
            // GestioneEsitiControlloFileXml take a path.
            return file;
        }

        private string Esito(string nome)
        {
            return File.ReadAllText(Path.Combine(cartella, "Controllo", "Esito", nome + ".txt"));
        }

        private bool In(string sottocartella, string nome)
        {
            return File.Exists(Path.Combine(cartella, "Controllo", sottocartella, nome + ".xml"));
        }

        /// <summary>
        /// Takes the header off a package (it starts with the marker and the length of the
        /// encrypted text, in UTF-16) and decompresses the rest.
        /// </summary>
        private string Spacchetta(string nome)
        {
            string pacchetto = Path.Combine(cartella, "Controllo", "Trasm", nome + Utility.ESTENSIONE_FILE_ANNO_CORRENTE);
            byte[] inizio = File.ReadAllBytes(pacchetto);
            // UTF-16 uses two bytes per character, so bytes 10 to 15 are characters 5 to 7, the
            // three length digits. int.Parse throws if they are not digits.
            int lunghezza = int.Parse(Encoding.Unicode.GetString(inizio, 10, 6));
            // The 8 counts the five characters before the length plus its three digits. For a
            // length of 123, (8 + 123) * 2 = 262 bytes, which is 131 characters of header.
            string testa = Encoding.Unicode.GetString(inizio, 0, (8 + lunghezza) * 2);
            HeadAndTailMaker.RemoveHeaderTailFileStream(pacchetto, pacchetto + ".gz", testa, "<#+#>");
            // The .gz and .xml files are written beside the package, and only the decompressed
            // text is returned.
            GZipCompressor.Decompress(pacchetto + ".gz", pacchetto + ".xml");
            return File.ReadAllText(pacchetto + ".xml");
        }

        [Fact]
        public void Valida_PacchettoValidoDiOgniModello()
        {
            string[] modelli = { "ICRIC", "ICLAV", "ACC_AS_PS" };
            foreach (string m in modelli)
                Scrivi(m, Pacchetto(m));

            // A single Valida call handles every XML file in the folder.
            new ValidatoreDichiarazioni(cartella).Valida();

            foreach (string m in modelli)
            {
                Assert.StartsWith("00 | Esito Corretto", Esito(m));
                Assert.True(In("Elab", m), m);
                Assert.False(File.Exists(Path.Combine(cartella, m + ".xml")));
                // A valid package gives a result starting with 00, lands in Elab and leaves the
                // folder. Its transmission file decompresses to exactly the input text.
                Assert.Equal(Pacchetto(m), Spacchetta(m));
            }
        }

        [Fact]
        public void Valida_ErroreBloccanteEXmlMalformato()
        {
            Scrivi("sede", Pacchetto("ICLAV", "<Sede>1300</Sede>", "<Sede>0050</Sede>"));
            // Only the first 700 characters are kept, so the document is cut off and can't be
            // parsed. It still gets a result file and goes to ElabConErrori.
            Scrivi("rotto", Pacchetto("ICLAV").Substring(0, 700));

            new ValidatoreDichiarazioni(cartella).Valida();

            // Sede 0050 fits the schema but is a wrong code, so the semantic step reports A52.
            Assert.Contains("A52  | Codice sede errato", Esito("sede"));
            Assert.True(In("ElabConErrori", "sede"));
            Assert.Contains("presenta errori nella struttura Xml", Esito("rotto"));
            Assert.True(In("ElabConErrori", "rotto"));
        }

        [Fact]
        public void Valida_ErroriBloccantiEWarningInElabConErrori()
        {
            Scrivi("bloccoewarning", BloccoEWarning());

            new ValidatoreDichiarazioni(cartella).Valida();

            Assert.Contains("M33", Esito("bloccoewarning"));
            Assert.True(In("ElabConErrori", "bloccoewarning"));
            // A blocking error together with a warning still sends the XML to ElabConErrori and
            // removes it from the input folder.
            Assert.False(File.Exists(Path.Combine(cartella, "bloccoewarning.xml")));
        }

        [Fact]
        public void Valida_ErroreInTestaNonSottoLaStringaDelFilePrecedente()
        {
            Scrivi("iclav", Pacchetto("ICLAV", "AnnoCampagna=\"2025\"", "AnnoCampagna=\"20250\""));
            // Both files carry the same header error and are handled in turn by one Valida call.
            // Each result is checked for not containing the other file's declaration string.
            Scrivi("icric", Pacchetto("ICRIC", "AnnoCampagna=\"2025\"", "AnnoCampagna=\"20250\""));

            new ValidatoreDichiarazioni(cartella).Valida();

            Assert.Contains("AnnoCampagna", Esito("iclav"));
            Assert.DoesNotContain("VRDLCU15C15F839M5112100000002R00", Esito("iclav"));
            Assert.DoesNotContain("RSSMRA70A01H501S5120100000002O00", Esito("icric"));
        }

        [Fact]
        public void PassoSchema_PatternBloccanteWarningEAltroErrore()
        {
            Scrivi("pattern", Pacchetto("ICLAV", "<Sede>1300</Sede>", "<Sede>13A0</Sede>"));
            Scrivi("warning", Pacchetto("ICRIC", "<CAP>80100</CAP></ResidenzaDichiarante>", "<CAP>8O100</CAP></ResidenzaDichiarante>"));
            Scrivi("enumerazione", Pacchetto("ICLAV", "<Categoria>044", "<Categoria>099"));
            Scrivi("capvuoto", Pacchetto("ICRIC", "<CAP>80100</CAP></ResidenzaDichiarante>", "<CAP/></ResidenzaDichiarante>"));

            new ValidatoreDichiarazioni(cartella).Valida();

            // A letter in Sede fails a schema pattern. This A52 is listed on the line after the
            // declaration's string, indented, in a different layout from the semantic A52.
            Assert.Contains("RSSMRA70A01H501S5120100000002O00" + Environment.NewLine + "   A52 | Codice sede errato", Esito("pattern"));
            Assert.True(In("ElabConErrori", "pattern"));
            Assert.Contains("Nessun Errore Bloccante", Esito("warning"));
            // A letter O in place of a digit in CAP is only a warning: the result says no blocking
            // error, and the XML goes to Elab.
            Assert.Contains("W01 | CAP", Esito("warning"));
            Assert.True(In("Elab", "warning"));
            // A Categoria outside the allowed values has no code of its own and is reported as a
            // generic schema error naming the element.
            Assert.Contains("Documento XML non conforme allo schema", Esito("enumerazione"));
            Assert.Contains("'Categoria'", Esito("enumerazione"));
            Assert.True(In("ElabConErrori", "enumerazione"));
            // An empty element gets its own code too.
            Assert.Contains("W01 | CAP", Esito("capvuoto"));
            Assert.True(In("Elab", "capvuoto"));
        }

        [Fact]
        public void ValidaSingoloFile_Valido()
        {
            string file = Scrivi("singolo", Pacchetto("ACC_AS_PS"));
            // ValidaSingoloFile returns the state's name as a string, and a valid file follows the
            // same Elab and Trasm path as in Valida.
            Assert.Equal("Valido", new ValidatoreDichiarazioni(cartella).ValidaSingoloFile(file));
            Assert.True(In("Elab", "singolo"));
            Assert.Equal(Pacchetto("ACC_AS_PS"), Spacchetta("singolo"));
        }

        [Fact]
        public void ValidaSingoloFile_FileMancante()
        {
            new ValidatoreDichiarazioni(cartella).ValidaSingoloFile(Path.Combine(cartella, "mancante.xml"));
            // A missing file still gets a result file named after it, and its text mentions the
            // file name.
            Assert.Contains("mancante.xml", Esito("mancante"));
        }

        [Fact]
        public void ValidaSingoloFile_ErroriBloccantiInElabConErrori()
        {
            string sede = Scrivi("sede", Pacchetto("ICLAV", "<Sede>1300</Sede>", "<Sede>33X0</Sede>"));
            // Removing the Periodi_ICLAV elements produces M65.
            string periodi = Scrivi("periodi", Regex.Replace(Pacchetto("ICLAV"), "<Periodi_ICLAV>.*</Periodi_ICLAV>", ""));
            string bloccoEWarning = Scrivi("bloccoewarning", BloccoEWarning());

            Assert.Equal("ErroriBloccanti", new ValidatoreDichiarazioni(cartella).ValidaSingoloFile(sede));
            Assert.Equal("ErroriBloccanti", new ValidatoreDichiarazioni(cartella).ValidaSingoloFile(periodi));
            // Each call uses a new validator, and the third file's state names both kinds of
            // error.
            Assert.Equal("ErroriBloccantiENonBloccanti", new ValidatoreDichiarazioni(cartella).ValidaSingoloFile(bloccoEWarning));

            Assert.Contains("M65", Esito("periodi"));
            foreach (string nome in new[] { "sede", "periodi", "bloccoewarning" })
            {
                Assert.True(In("ElabConErrori", nome), nome);
                // No file with blocking errors gets a transmission package.
                Assert.False(File.Exists(Path.Combine(cartella, "Controllo", "Trasm", nome + Utility.ESTENSIONE_FILE_ANNO_CORRENTE)), nome);
            }
        }

        [Fact]
        public void GestioneEsitiControlloFileXml_ConGliErroriDelChiamante()
        {
            string file = Scrivi("errato", Pacchetto("ICLAV"));
            string esito = null;
            var errori = new List<Utility.ValidationError>
            {
                new Utility.ValidationError { FieldName = "Anagrafica", ErrorMessage = "Sede mancante" },
                new Utility.ValidationError { FieldName = "Anagrafica", ErrorMessage = "Categoria mancante" }
            };

            // The caller supplies its own errors. Both messages go into the result file, whose
            // path comes back through esito, and the XML is moved to ElabConErrori.
            new ValidatoreDichiarazioni(cartella).GestioneEsitiControlloFileXml(errori, file, ref esito);

            string testo = File.ReadAllText(esito);
            Assert.Contains("Sede mancante", testo);
            Assert.Contains("Categoria mancante", testo);
            Assert.True(In("ElabConErrori", "errato"));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void ValidaXMLStream_ValidoENonConforme()
        {
            var validatore = new ValidatoreDichiarazioni();
            // Built without a folder, ValidaXMLStream takes the XML text itself. The Sede pattern
            // failure gives false and an untouched ICRIC gives true.
            Assert.False(validatore.ValidaXMLStream(Pacchetto("ICLAV", "<Sede>1300</Sede>", "<Sede>13A0</Sede>")));
            Assert.True(validatore.ValidaXMLStream(Pacchetto("ICRIC")));
        }
    }
}
