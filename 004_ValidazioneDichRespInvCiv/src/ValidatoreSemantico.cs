/*
 * Checks an XML package of declarations, loaded from a file path or from raw XML text, against
 * numbered business rules. Each failed rule is recorded through Utility.AggiungiErrore, and the
 * call returns an overall Utility.StatoValidazione. Valida first runs package-level checks:
 * campaign year, acquisition procedure, version, campaign type, declaration count, duplicate
 * Stringa and supplier. It then walks every Dichiarazioni element inside its own try, so one
 * malformed declaration cannot stop the others. Per declaration it checks dates, holder, legal
 * representative, residence, category and flags, then the ICLAV, ICRIC and ACC_AS_PS blocks,
 * delegating shared checks to Utility and Verificatore and the attendance and presenter rules to
 * private helpers. Two instance flags set alongside the running state decide the returned status.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Xml.Linq;
using System.Globalization;

namespace ValidazioneDichRespInvCiv
{
    /// <summary>
    /// Holds one loaded package and its comuni table for the object's lifetime. The year and
    /// sollecito properties can be set before Valida is called. Valida keeps those values only when
    /// the package has no AnnoCampagna attribute: with AnnoCampagna 2025 it replaces them, and with
    /// any other value it stops at P31.
    /// </summary>
    public class ValidatoreSemantico
    {
        /// <summary>
        /// Campaign year behind GetAnnoCorrente and GetAnnoPrecedente. The initial value lasts only
        /// until Valida meets AnnoCampagna 2025 and stores 2025. From then on GetAnnoPrecedente is
        /// 2024 for the period, M62, M125 and M128 checks, and 2025 - 1 gives the 2024-01-01 floor
        /// for interruption dates.
        /// </summary>
        private int _GetAnnoCorrente = 23;
        /// <summary>
        /// Exposed through GetAnnoScolastico, and Valida writes the same text back when the
        /// campaign year matches. The school-year comparisons in controllaFrequenzaDidattica build
        /// their accepted values from GetAnnoPrecedente, not from this string.
        /// </summary>
        private string _GetAnnoScolastico = "2017/2019";
        /// <summary>
        /// When true, three things change: the A61 birth-date check is skipped, any ACC_AS_PS model
        /// fails with M121, and the value is forwarded to every Utility.ValidaDatePeriodi call.
        /// Valida forces it to false when the package's AnnoCampagna is 2025.
        /// </summary>
        private bool _IsSollecito = false;

        /// <summary>
        /// Kept only so that the File error can name what failed to load.
        /// </summary>
        private string xmlPath;
        /// <summary>
        /// The running assembly, whose simple name prefixes the embedded comuni resource name.
        /// </summary>
        private Assembly assembly;
        /// <summary>
        /// Reader over the embedded Comuni.xml resource, consumed once by the constructor to build
        /// xmlComuni.
        /// </summary>
        private XmlReader readerComuni;
        /// <summary>
        /// The package being validated. Null means loading failed, and Valida then reports a single
        /// File error and returns at once.
        /// </summary>
        private XDocument xmlDoc;
        /// <summary>
        /// Comuni reference table, passed by ref to Verificatore.LuogoNascitaCongruo for the
        /// birth-place check of attendance representatives.
        /// </summary>
        private XDocument xmlComuni;
        /// <summary>
        /// Set by each failing check together with the running state, and passed by ref to the
        /// Utility.Verifica* methods so they can set it too. The value Valida returns is derived at
        /// the end from this flag and its non-blocking twin.
        /// </summary>
        private bool flagPresenzaErroriBloccanti = false;
        /// <summary>
        /// Set only by warnings, the messages prefixed "Warning - ", and only when the running
        /// state is not already blocking. A warning that comes after a blocking error therefore
        /// leaves this flag false.
        /// </summary>
        private bool flagPresenzaErroriNonBloccanti = false;

        /// <summary>
        /// Accepts either a file path or raw XML. Load is tried first, and if it throws for any
        /// reason the same string is parsed as XML text. If any step fails, including the resource
        /// load after a successful package load, both documents become null and the exception is
        /// swallowed. The failure then only shows up when Valida reports the File error.
        /// </summary>
        public ValidatoreSemantico(string xmlPath)
        {
            this.xmlPath = xmlPath;
            try
            {
                FileInfo xmlFile = null;
                try
                {
                    xmlFile = new FileInfo(xmlPath);
                    this.xmlDoc = XDocument.Load(xmlPath);
                }
                catch (Exception)
                {
                    // Reached when Load fails, for example because xmlPath holds the XML markup
                    // itself rather than a path. A string that is neither a path nor XML makes
                    // Parse throw into the outer catch.
                    this.xmlDoc = XDocument.Parse(xmlPath);
                }
                this.assembly = Assembly.GetExecutingAssembly();
                string resHead = this.assembly.GetName().Name;
                // The manifest resource name is the assembly's simple name followed by
                // ".Comuni.xml". If no such resource exists, GetManifestResourceStream returns
                // null and XmlReader.Create throws, which lands in the outer catch.
                this.readerComuni = XmlReader.Create(this.assembly.GetManifestResourceStream(resHead + ".Comuni.xml"));
                this.xmlComuni = XDocument.Load(this.readerComuni);
            }
            catch (Exception ex)
            {
                string msgErr = ex.Message;
                // Nulling both documents is the only trace of the failure. Valida tests xmlDoc
                // first and answers with the File error naming xmlPath.
                this.xmlDoc = null;
                this.xmlComuni = null;
            }
        }

        /// <summary>
        /// A value set before Valida is replaced by 2025 when the package's AnnoCampagna is 2025.
        /// It is the base for GetAnnoPrecedente and for the interruption-date floor of Tipo 0
        /// classes.
        /// </summary>
        public int GetAnnoCorrente
        {
            get { return this._GetAnnoCorrente; }
            set { _GetAnnoCorrente = value; }
        }

        /// <summary>
        /// Always one less than the campaign year: 2025 gives 2024. It is the reference year passed
        /// to Utility.ValidaDatePeriodi and the base of the M62 age tests (2024 - 18 = 2006, 2024 -
        /// 65 = 1959). It is also the year the M125 and M128 dates must fall in, and the source of
        /// the two accepted school years.
        /// </summary>
        public int GetAnnoPrecedente
        {
            get { return this._GetAnnoCorrente - 1; }
        }

        public string GetAnnoScolastico
        {
            get { return this._GetAnnoScolastico; }
            set { _GetAnnoScolastico = value; }
        }

        public bool IsSollecito
        {
            get { return this._IsSollecito; }
            set { _IsSollecito = value; }
        }

        /// <summary>
        /// Returns Valido, ErroriNonBloccanti, ErroriBloccanti or ErroriBloccantiENonBloccanti,
        /// with details sent to Utility.AggiungiErrore. Errors are keyed by "File", "Pacchetto",
        /// "Fornitore", "Dichiarazioni", a Stringa or a Sede code. Only three cases return early: a
        /// null document, an AnnoCampagna other than 2025 (P31) and a TipoCampagna outside 1 and 2
        /// (P35). Every other failure is recorded and checking goes on, so one call reports as many
        /// errors as it can. Package-level reads run outside any try, so a missing Fornitore or an
        /// empty package throws out of Valida.
        /// </summary>
        public Utility.StatoValidazione Valida()
        {
            // Filled through ref by Verificatore.CodiceFiscaleCongruo and reused as the error text
            // when that call returns false. One variable serves every fiscal-code agreement check
            // of every declaration.
            string msgErrCodFis = "";
            int annoNascitaTitolare = 0;
            // Records whether the current declaration's Stringa passed both A31 and A53. It is
            // recomputed for each declaration and gates the M50 and M75 checks.
            bool runControlloAnag = true;
            bool flgICRICAccAS = false;
            DateTime dataControllo = new DateTime(2000 + GetAnnoCorrente, 12, 31);

            // Running state. Blocking checks overwrite it with ErroriBloccanti, warnings raise it
            // to ErroriNonBloccanti only when it is not already blocking, and Utility methods
            // receive it by ref. It is rebuilt from the two flags just before returning.
            Utility.StatoValidazione statoValidazione = Utility.StatoValidazione.Valido;
            if (this.xmlDoc == null)
            {
                // With no document there is nothing to check, so the File error is the only one
                // reported and the method returns blocking at once.
                Utility.AggiungiErrore("File", "Impossibile caricare il file " + this.xmlPath, '£', 0);
                return Utility.StatoValidazione.ErroriBloccanti;
            }
            else
            {
                // The loop runs once per AnnoCampagna attribute on a root named Pacchetto, so at
                // most once. The text "2025" fixes the campaign to 2025 with sollecito off, before
                // any declaration is read. Any other value is P31 and returns immediately. With no
                // such attribute the loop does not run, and the year and sollecito fields keep
                // whatever the caller set.
                foreach (XAttribute attPacchetto in this.xmlDoc.Elements("Pacchetto").Attributes("AnnoCampagna"))
                {
                    if (attPacchetto.Value == (2025).ToString())
                    {
                        this._IsSollecito = false;
                        this._GetAnnoCorrente = 2025;
                        this._GetAnnoScolastico = "2017/2019";
                    }
                    else
                    {
                        Utility.AggiungiErrore("Pacchetto", "P31  | Anno Campagna del Pacchetto non riferito alla campagna attuale", '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                        return statoValidazione;
                    }
                }
                string codFornTitolari = "";
                // Builds a key from the Stringa of the first and last declarations, or of the
                // first one twice when there is only one. For Stringa values "A" and "B" the key
                // is "AB"; for a single "A" it is "AA". A package with no Dichiarazioni makes
                // ElementAt(0) throw ArgumentOutOfRangeException here, outside any catch in this
                // method.
                if (xmlDoc.Root.Elements("Dichiarazioni").Count() > 1)
                    codFornTitolari = xmlDoc.Elements("Pacchetto").Elements("Dichiarazioni").ElementAt(0).Element("Anagrafica").Element("Stringa").Value
                                        + xmlDoc.Elements("Pacchetto").Elements("Dichiarazioni").ElementAt(xmlDoc.Root.Elements("Dichiarazioni").Count() - 1).Element("Anagrafica").Element("Stringa").Value.ToString();
                else
                    codFornTitolari = xmlDoc.Elements("Pacchetto").Elements("Dichiarazioni").ElementAt(0).Element("Anagrafica").Element("Stringa").Value
                                        + xmlDoc.Elements("Pacchetto").Elements("Dichiarazioni").ElementAt(0).Element("Anagrafica").Element("Stringa").Value;
                // Utility.DeCifra turns the ProceduraAcquisizione attribute into a value compared
                // with the key above. If the attribute is absent the string stays empty, and the
                // empty-string guard keeps P32 from firing.
                string provProcAcquis = "";
                foreach (XAttribute attPacchetto in this.xmlDoc.Elements("Pacchetto").Attributes("ProceduraAcquisizione"))
                {
                    provProcAcquis = Utility.DeCifra(attPacchetto.Value.ToString());
                }
                // A match between the decoded procedure and the Stringa key gives P32. It is
                // blocking, but the remaining package and declaration checks still run.
                if (provProcAcquis != "" && provProcAcquis == codFornTitolari)
                {
                    Utility.AggiungiErrore("Pacchetto", "P32  | La Procedura di Acquisizione del pacchetto risulta quella distribuita da LANDERIO, la quale non richiede la validazione del pacchetto", '£', 0);
                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                    this.flagPresenzaErroriBloccanti = true;
                }
                // Any Versione attribute other than the text "1" gives P34 and checking continues.
                // An absent attribute is accepted, because the loop body never runs.
                foreach (XAttribute attPacchetto in this.xmlDoc.Elements("Pacchetto").Attributes("Versione"))
                {
                    if (attPacchetto.Value != (1).ToString())
                    {
                        Utility.AggiungiErrore("Pacchetto", "P34  | La Versione dell'XSD con cui è stato creato il pacchetto è diversa da quella utilizzata nel programma di validazione", '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                    }
                }
                // Defaults to "1" when the attribute is absent. Only "1" and "2" pass; anything
                // else is P35 and returns at once. The value is kept for the M62 fallback branch
                // and passed to controllaFrequenzaDidattica.
                string tipoCampagna = "1";
                foreach (XAttribute attPacchetto in this.xmlDoc.Elements("Pacchetto").Attributes("TipoCampagna"))
                {
                    tipoCampagna = attPacchetto.Value;
                    if (tipoCampagna != (1).ToString() && tipoCampagna != (2).ToString())
                    {
                        Utility.AggiungiErrore("Pacchetto", "P35  | Il Tipo Campagna del pacchetto non è coerente con quello atteso (il tipo di campagna deve essere uguale a 1)", '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                        return statoValidazione;
                    }
                }
                // More than 1000 declarations is P30, yet every declaration is still validated
                // afterwards. Exactly 1000 passes.
                if (xmlDoc.Root.Elements("Dichiarazioni").Count() > 1000)
                {
                    Utility.AggiungiErrore("Pacchetto", "P30  | Pacchetto con un numero di dichiarazioni maggiore a 1.000", '£', 0);
                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                    this.flagPresenzaErroriBloccanti = true;
                }
                // Groups declarations by trimmed Stringa and keeps the groups with two or more
                // members. Each such group yields a single A30 keyed by the Stringa, whatever its
                // size: three copies of one Stringa give one error. The grouping runs lazily at
                // Count(), outside the per-declaration try, so a declaration lacking Anagrafica or
                // Stringa throws out of Valida there.
                var query = xmlDoc.Root.Elements("Dichiarazioni")
                            .GroupBy(dich => dich.Element("Anagrafica").Element("Stringa").Value.Trim())
                            .Where(dichGrp => dichGrp.Count() > 1);
                if (query != null && query.Count() > 0)
                {
                    foreach (var dupe in query)
                    {
                        Utility.AggiungiErrore(dupe.Key, "A30  | Duplicazione del campo stringa non ammessa", '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                    }
                }
                // CodiceFornitore, CodiceUfficioFornitore, TipoFornitore and Domiciliazione all go
                // to Verificatore, which decides validity. A missing Fornitore or any of these
                // four elements throws before the check can run.
                if (!Verificatore.CodiceFiscalePartitaIvaValida(xmlDoc.Root.Element("Fornitore").Element("CodiceFornitore").Value, 
                                            xmlDoc.Root.Element("Fornitore").Element("CodiceUfficioFornitore").Value, 
                                            xmlDoc.Root.Element("Fornitore").Element("TipoFornitore").Value, 
                                            xmlDoc.Root.Element("Fornitore").Element("Domiciliazione").Value))
                {
                    Utility.AggiungiErrore("Fornitore", "F30  | CF o Partita Iva o utente periferico fornitore formalmente non validi", '£', 0);
                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                    this.flagPresenzaErroriBloccanti = true;
                }
                // A missing Contatti node is reported here directly. When it is present,
                // Utility.VerificaContatti receives the five contact elements, any of which may be
                // null, with three true switches and the same M90 text. It reports through the
                // state it gets by ref.
                if (xmlDoc.Root.Element("Fornitore").Element("Contatti") == null)
                {
                    Utility.AggiungiErrore("Fornitore", "M90  | Dati dei Contatti del Fornitore mancanti od incompleti. E' obbligatorio indicare almeno un indirizzo email tra Email e Pec, ed almeno un contatto telefonico tra Cellulare, Fax e Telefono.", '£', 0);
                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                    this.flagPresenzaErroriBloccanti = true;
                }
                else
                {
                    Utility.VerificaContatti("Fornitore", "M90  | Dati dei Contatti del Fornitore mancanti od incompleti. E' obbligatorio indicare almeno un indirizzo email tra Email e Pec, ed almeno un contatto telefonico tra Cellulare, Fax e Telefono.", xmlDoc.Root.Element("Fornitore").Element("Contatti").Element("Email"), xmlDoc.Root.Element("Fornitore").Element("Contatti").Element("PEC"), xmlDoc.Root.Element("Fornitore").Element("Contatti").Element("Telefono"), xmlDoc.Root.Element("Fornitore").Element("Contatti").Element("Cellulare"), xmlDoc.Root.Element("Fornitore").Element("Contatti").Element("Fax"), true, true, true, ref statoValidazione);
                }
                // Stays null unless TipoDichiarante is "L" with a parseable DataDecesso. It is
                // passed to every Utility.ValidaDatePeriodi call for the declaration.
                DateTime? dataDecesso = null;
                // Zero-based position of the declaration being processed, appended to the message
                // when a declaration throws. It is incremented on both the normal path and the
                // catch path, so positions stay aligned: if the third declaration throws, the
                // message ends with " 2".
                int numDichiarazioni = 0;
                foreach (XElement dichiarazione in this.xmlDoc.Elements("Pacchetto").Elements("Dichiarazioni"))
                {
                    // Any exception inside a declaration abandons the rest of that declaration's
                    // checks, such as .Value on a missing element or a malformed date. Errors
                    // already recorded for it remain, and the catch adds one more.
                    try
                    {
                        // Reset so a death date or a birth year from a previous declaration is not
                        // carried over into this one.
                        dataDecesso = null;
                        annoNascitaTitolare = 0;
                        // The declaration's untrimmed Stringa keys all of its errors except A52,
                        // which uses the Sede value.
                        string chiaveDichiarazione = dichiarazione.Element("Anagrafica").Element("Stringa").Value;
                        // Dates are read as yyyyMMdd by slicing: "20250315" gives year 2025, month
                        // 03, day 15. A short string, non-digits or an impossible date such as
                        // "20250230" throws and ends the declaration in the outer catch.
                        // DataPresentazione, DatiDelega and its DocRiconoscimento dates are
                        // therefore required for every declaration.
                        DateTime dtPresentazione = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(6, 2)));
                        DateTime dtDatoDelega = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DataDelega").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DataDelega").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DataDelega").Value.Substring(6, 2)));
                        DateTime dtDatoScadenzaDelega = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DocRiconoscimento").Element("DataScadenza").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DocRiconoscimento").Element("DataScadenza").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DocRiconoscimento").Element("DataScadenza").Value.Substring(6, 2)));
                        DateTime dtDatoRilascioDelega = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DocRiconoscimento").Element("DataRilascio").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DocRiconoscimento").Element("DataRilascio").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiDelega").Element("DocRiconoscimento").Element("DataRilascio").Value.Substring(6, 2)));

                        // Fixed at 2025 whatever GetAnnoCorrente holds. It sets the A68 floor of 1
                        // January 2025.
                        int annoDichiarazione = 2025;
                        // The delega floor is 1 January 2021: a delega dated 20201231 triggers
                        // A69, one dated 20210101 passes.
                        DateTime MinDataPresentazione = new DateTime(2021, 1, 1);
                        if (dtDatoDelega < MinDataPresentazione)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, string.Format("A69  | La data delega non può essere inferiore alla data [{0}]", MinDataPresentazione.ToShortDateString()), '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // These document and delega date checks are independent and can all fire
                        // for one declaration. For example, rilascio 20300101 with scadenza
                        // 20290101 gives A62, and a delega of 20290601 adds A63.
                        if (dtDatoRilascioDelega > dtDatoScadenzaDelega)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A62  | Data rilascio del documento maggiore della data di scadenza", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        if (dtDatoScadenzaDelega < dtDatoDelega)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A63  | Data scadenza del documento minore della data delega", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // A delega dated after the presentation gives A65; the same day passes,
                        // since the test is strictly greater.
                        if (dtDatoDelega > dtPresentazione)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A65  | Data delega maggiore della data di presentazione della dichiarazione", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        if (dtDatoRilascioDelega > dtPresentazione)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A66  | Data rilascio del documento maggiore della data di presentazione della dichiarazione", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // Compared with the machine clock, so the result depends on when
                        // validation runs, not on the campaign year.
                        if (dtPresentazione > DateTime.Now)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A67  | Data presentazione della dichiarazione maggiore della data odierna", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // Built from the fixed 2025 above, so the floor is 1 January 2025. A
                        // presentation on 20241231 gives A68.
                        DateTime dtMinDataPresentazione = new DateTime(annoDichiarazione, 1, 1);
                        if (dtPresentazione < dtMinDataPresentazione)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A68  | Data presentazione della dichiarazione minore della data minima di presentazione " + dtMinDataPresentazione.ToShortDateString(), '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // Needs TipoDichiarante "L", a present and non-empty DataDecesso, and a
                        // non-null result from Utility.StringToDateTime. Only then is the date
                        // rebuilt by slicing, as for the other dates.
                        if (dichiarazione.Element("Anagrafica").Element("TipoDichiarante") != null && !string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("TipoDichiarante").Value) && dichiarazione.Element("Anagrafica").Element("TipoDichiarante").Value == "L" && dichiarazione.Element("Anagrafica").Element("DataDecesso") != null && !string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DataDecesso").Value) && Utility.StringToDateTime(dichiarazione.Element("Anagrafica").Element("DataDecesso").Value) != null)
                        {
                            dataDecesso = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataDecesso").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataDecesso").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataDecesso").Value.Substring(6, 2)));
                        }
                        // A31 takes precedence over A53: a Stringa that fails the formal check is
                        // not tested for the campaign. Either failure clears runControlloAnag. A
                        // pass sets it back to true, because the variable carries over from the
                        // previous declaration.
                        if (!Verificatore.StringaValida(chiaveDichiarazione))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A31  | Stringa formalmente non valida", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                            runControlloAnag = false;
                        }
                        else if (!Verificatore.StringaValidaCampagnaDichResp(chiaveDichiarazione))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A53  | Soggetto non interessato alla campagna Dichiarazioni di responsabilità", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                            runControlloAnag = false;
                        }
                        else
                        {
                            runControlloAnag = true;
                        }

                        // A Sede that does not parse as an integer is not reported at all. An
                        // integer outside 100 to 9599 gives A52, keyed by the Sede value rather
                        // than the Stringa: "0099" parses to 99 and fails, "100" and "9599" pass.
                        string CodSede = dichiarazione.Element("Anagrafica").Element("Sede").Value;
                        Int32 CodSedeValue = 0;
                        if (Int32.TryParse(CodSede, out CodSedeValue))
                        {
                            if (CodSedeValue < 100 || CodSedeValue > 9599)
                            {
                                Utility.AggiungiErrore(CodSede, "A52  | Codice sede errato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        // P36 when there is no Modello, or when it has none of ACC_AS_PS, ICRIC
                        // and ICLAV. With no Modello at all, the next read of a Modello child
                        // throws and the declaration ends in the outer catch after P36.
                        if (!controlloPresenzaNodiModello(dichiarazione))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "P36  | Nessun dato inserito per il modello", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }

                        // Reports A42 when DatiAnagrafici_Tit, its CF_rientrato, or any of
                        // Cognome, Nome and DataNascita is absent or blank. An A34 for a formally
                        // invalid CF does not stop the other checks. The agreement between CF,
                        // names and birth date is tested only once the birth date parses.
                        if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit") != null)
                        {
                            if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("CF_rientrato") != null)
                            {
                                if (!Verificatore.CodiceFiscaleValido(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("CF_rientrato").Value))
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "A34  | Codice fiscale rientrato titolare formalmente non valido", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Cognome") == null ||
                                        dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Nome") == null ||
                                            dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita") == null)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "A42  | Dati anagrafici del titolare mancanti od incompleti", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                else if (string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Cognome").Value.Trim()) ||
                                            string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Nome").Value.Trim()) ||
                                                string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim()))
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "A42  | Dati anagrafici del titolare mancanti od incompleti", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                else
                                {
                                    // The parse only proves that the trimmed DataNascita is a real
                                    // yyyyMMdd date before CodiceFiscaleCongruo is asked; a
                                    // failure becomes A46 instead of ending the declaration.
                                    DateTime dtDatoCalcoloCF = DateTime.Now;
                                    bool dataValida = true;
                                    try
                                    {
                                        dtDatoCalcoloCF = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(6, 2)));
                                        // annoNascitaTitolare is set only when this parse
                                        // succeeds; a declaration with no valid birth date keeps
                                        // 0 and skips the M62 checks below.
                                        annoNascitaTitolare = Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(0, 4));
                                    }
                                    catch
                                    {
                                        dataValida = false;
                                        Utility.AggiungiErrore(chiaveDichiarazione, "A46  | Data Nascita del Titolare formalmente non valida", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                    if (dataValida)
                                    {
                                        // The fifth argument differs by caller: "T" here, "R" for
                                        // the declarant's legal representative, "F" for the
                                        // attendance representative and "P" for the presenter. On
                                        // failure the error text is whatever the method left in
                                        // msgErrCodFis.
                                        if (!Verificatore.CodiceFiscaleCongruo(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("CF_rientrato").Value.Trim(), dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Cognome").Value.Trim(), dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Nome").Value.Trim(), dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim(), "T", ref msgErrCodFis))
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, msgErrCodFis, '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "A42  | Dati anagrafici del titolare mancanti od incompleti", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        else
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A42  | Dati anagrafici del titolare mancanti od incompleti", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // This second holder block re-parses DataNascita without a try. A
                        // DataNascita already reported as missing or invalid throws here and ends
                        // the declaration in the outer catch. The block also reads Stringa
                        // positions 18 and 20, Modello and FlagIndennita, so a Stringa shorter
                        // than 21 characters or a missing node throws likewise, even after A31.
                        if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit") != null)
                        {
                            DateTime? DataNascMinConSigla = null;
                            DateTime? DateDataMinSenzaSigla = null;
                            // Position 18 is compared with "4" and position 20 with "1" to "4"
                            // below. The same positions drive M50 and M72 later.
                            string categoriaTit = dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(18, 1);
                            string siglaTit = dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(20, 1);
                            DateTime dataNascTit = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("DataNascita").Value.Trim().Substring(6, 2)));
                            // ICRIC with FlagIndennita "1" is refused with M130. The later ICRIC
                            // block still runs its flag "1" checks for the same declaration.
                            if (dichiarazione.Element("Modello").Element("ICRIC") != null && dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "1")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M130  | TIPO MODELLO NON AMMESSO.", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // Runs only for non-sollecito packages with Categoria "044", an
                            // ACC_AS_PS model and position 18 equal to "4". Position 20 "1" or "3"
                            // requires birth on or before 31 December 1931. "2" or "4" requires
                            // birth between that date and 31 December of (clock year - 68):
                            // validating in 2025 gives 1957-12-31, so a holder born 1958-01-01
                            // fails.
                            if (!this.IsSollecito)
                            {
                                int annoIfAccAsPs = 0;
                                if (dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() == "044")
                                {
                                    if (dichiarazione.Element("Modello").Element("ACC_AS_PS") != null && categoriaTit == "4" && (siglaTit == "1" || siglaTit == "3"))
                                    {
                                        DateDataMinSenzaSigla = new DateTime(1931, 12, 31);
                                        if (dataNascTit > DateDataMinSenzaSigla)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "A61  | Data Nascita del Titolare non congruente con il modello", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                    if (dichiarazione.Element("Modello").Element("ACC_AS_PS") != null && categoriaTit == "4" && (siglaTit == "2" || siglaTit == "4"))
                                    {
                                        DataNascMinConSigla = new DateTime(1931, 12, 31);
                                        annoIfAccAsPs = System.DateTime.Now.Year - 68;
                                        DateDataMinSenzaSigla = new DateTime(annoIfAccAsPs, 12, 31);
                                        if (dataNascTit < DataNascMinConSigla || dataNascTit > DateDataMinSenzaSigla)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "A61  | Data Nascita del Titolare non congruente con il modello", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A42  | Dati anagrafici del titolare mancanti od incompleti", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // && binds tighter than ||, so a legal representative is required when
                        // TipoDichiarante is "R", or when FlagIndennita is "2" together with an
                        // ICRIC model. TipoDichiarante "T" with FlagIndennita "2" and ICRIC
                        // therefore still enters this branch.
                        if (dichiarazione.Element("Anagrafica").Element("TipoDichiarante").Value == "R" || dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "2" && dichiarazione.Element("Modello").Element("ICRIC") != null)
                        {
                            if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL") != null)
                            {
                                if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("CF_rientrato") != null)
                                {
                                    // CF_rientrato is tried first as a Partita IVA, which only
                                    // requires a Denominazione element to be present. Next it is
                                    // tried as a personal fiscal code, which needs non-blank
                                    // Cognome, Nome and a parseable DataNascita. A value that is
                                    // neither gives A38.
                                    if (Verificatore.PartitaIvaValida(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("CF_rientrato").Value))
                                    {
                                        if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Denominazione") == null)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "A43  | Dati anagrafici del rappresentante legale mancanti od incompleti", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                    else if (Verificatore.CodiceFiscaleValido(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("CF_rientrato").Value))
                                    {
                                        if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Cognome") == null ||
                                                dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Nome") == null ||
                                                    dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("DataNascita") == null)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "A43  | Dati anagrafici del rappresentante legale mancanti od incompleti", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else if (string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Cognome").Value.Trim()) ||
                                                    string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Nome").Value.Trim()) ||
                                                        string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("DataNascita").Value.Trim()))
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "A43  | Dati anagrafici del rappresentante legale mancanti od incompleti", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            DateTime dtDatoCalcoloCF = DateTime.Now;
                                            bool dataValida = true;
                                            try
                                            {
                                                dtDatoCalcoloCF = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("DataNascita").Value.Trim().Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("DataNascita").Value.Trim().Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("DataNascita").Value.Trim().Substring(6, 2)));
                                            }
                                            catch
                                            {
                                                dataValida = false;
                                                Utility.AggiungiErrore(chiaveDichiarazione, "A47  | Data Nascita del Rappresentante Legale formalmente non valida", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            if (dataValida)
                                            {
                                                if (!Verificatore.CodiceFiscaleCongruo(dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("CF_rientrato").Value.Trim(), dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Cognome").Value.Trim(), dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("Nome").Value.Trim(), dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL").Element("DataNascita").Value.Trim(), "R", ref msgErrCodFis))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, msgErrCodFis, '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "A38  | Codice fiscale rientrato rappresentante legale formalmente non valido", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                }
                                else
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "A43  | Dati anagrafici del rappresentante legale mancanti od incompleti", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                            else
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "A43  | Dati anagrafici del rappresentante legale mancanti od incompleti", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        else
                        {
                            // Only TipoDichiarante "T" forbids a legal representative node. Other
                            // types reaching this branch are not checked for one.
                            if (dichiarazione.Element("Anagrafica").Element("TipoDichiarante").Value == "T")
                            {
                                if (dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_RL") != null)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "A44  | Dati anagrafici del rappresentante legale non ammessi per il tipo dichiarante comunicato", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                        }
                        // A missing ResidenzaDichiarante is an error only for ICRIC with
                        // FlagIndennita "2". When it is present, CodRecapito "I" selects
                        // LuogoItalia and any other value selects LuogoEstero.
                        // Utility.VerificaRecapito then reports A33 through the state. Without
                        // CodRecapito no residence check runs.
                        if (dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante") == null)
                        {
                            if (dichiarazione.Element("Modello").Element("ICRIC") != null && dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "2")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "A33  | Dati di Residenza del Dichiarante in Anagrafica mancanti od incompleti", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        else
                        {
                            if (dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante") != null && dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("CodRecapito") != null)
                            {
                                XElement luogo;
                                if (dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("CodRecapito").Value.ToString() == "I")
                                    luogo = dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("LuogoItalia");
                                else
                                    luogo = dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("LuogoEstero");
                                Utility.VerificaRecapito(chiaveDichiarazione, "A33  | Dati di Residenza del Dichiarante in Anagrafica mancanti od incompleti", dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("CodRecapito"), dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("Indirizzo"), luogo, dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("Provincia"), dichiarazione.Element("Anagrafica").Element("ResidenzaDichiarante").Element("CAP"), false, ref statoValidazione);
                            }
                        }
                        // M71 for an empty Categoria. Otherwise Categoria must pair with Stringa
                        // position 17: "044" with "1", "077" with "2", "078" with "3". Any other
                        // combination, including an unknown Categoria, gives M70. A Categoria of
                        // spaces passes the emptiness test, then trims to "" and fails as M70.
                        if (string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("Categoria").Value))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M71  | Categoria non valorizzata", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        else
                        {
                            if (dichiarazione.Element("Anagrafica").Element("Categoria").Value == "")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M71  | Categoria non valorizzata", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            else
                            {
                                string categoria = dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(17, 1);
                                if (dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() == "044" && categoria == "1" || dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() == "077" && categoria == "2" || dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() == "078" && categoria == "3")
                                {
                                }
                                else
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M70  | Incongruenza tra la Categoria della pensione ed il Tipo Pensione contenuto nella stringa", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                        }
                        // M74 for an empty FlagIndennita. Its allowed values are checked only
                        // inside the ICRIC block, as M32.
                        if (string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M74  | Flag Indennità non valorizzato", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        else
                        {
                            if (dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M74  | Flag Indennità non valorizzato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        // Presenter checks run for every declaration, before the model-specific
                        // blocks. They can add a non-blocking warning as well as blocking errors.
                        this.controllaSoggettoPresentazione(dichiarazione, chiaveDichiarazione, ref statoValidazione);
                        // Only presence and non-emptiness are checked; the value is not validated
                        // as a fiscal code here.
                        if (dichiarazione.Element("Anagrafica").Element("CFAcquisitore") == null || string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("CFAcquisitore").Value))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M141  | Codice fiscale operatore acquisitore non valorizzato", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                        // Skipped when the Stringa failed A31 or A53, since its positions cannot
                        // be relied on then.
                        if (runControlloAnag)
                        {
                            string tipoModello = dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(18, 1);
                            // Stringa position 18 must match the compiled model: "1" with ICRIC,
                            // "2" with ICLAV, "4" with ACC_AS_PS. One matching pair is enough, so
                            // a declaration carrying several models passes if any of them fits.
                            if (dichiarazione.Element("Modello").Element("ICRIC") != null && tipoModello == "1" || dichiarazione.Element("Modello").Element("ICLAV") != null && tipoModello == "2" || dichiarazione.Element("Modello").Element("ACC_AS_PS") != null && tipoModello == "4")
                            {
                            }
                            else
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M50  | Incongruenza tra il tipo di modello nella stringa e il modello compilato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // A Stringa of ICRIC type ("1") with FlagIndennita "2" must carry an
                            // ICRIC node with at least one child. A missing or childless node is
                            // M75.
                            if ((dichiarazione.Element("Modello").Element("ICRIC") == null || dichiarazione.Element("Modello").Element("ICRIC").Elements().Count() == 0) && tipoModello == "1" && dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "2")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M75  | Dati della Frequenza Didattica mancanti od incompleti", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        // Only the first matching branch runs, so an ICRIC with FlagIndennita "2"
                        // takes precedence over ICLAV. For campaign 2025, an ICRIC holder born in
                        // 2006 must declare at least one Anno_ICRIC, and an ICLAV holder born in
                        // 1959 at least one Anno_ICLAV. With annoNascitaTitolare still 0, neither
                        // branch applies.
                        if (dichiarazione.Element("Modello").Element("ICRIC") != null && annoNascitaTitolare != 0 && dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "2")
                        {
                            if (annoNascitaTitolare == this.GetAnnoPrecedente - 18 && dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").Count() == 0)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M62  | Comunicazione di un numero di anni uguale a 0 non ammessa e/o anno dichiarato non valido", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        else if (dichiarazione.Element("Modello").Element("ICLAV") != null && annoNascitaTitolare != 0)
                        {
                            if (annoNascitaTitolare == this.GetAnnoPrecedente - 65 && dichiarazione.Element("Modello").Element("ICLAV").Elements("Anno_ICLAV").Count() == 0)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M62  | Comunicazione di un numero di anni uguale a 0 non ammessa e/o anno dichiarato non valido", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                        }
                        else
                        {
                            if (tipoCampagna != (2).ToString())
                            {
                                if (dichiarazione.Element("Modello").Element("ICLAV") != null && dichiarazione.Element("Modello").Element("ICLAV").Elements("Anno_ICLAV").Count() != 2 || dichiarazione.Element("Modello").Element("ICRIC") != null && dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").Count() != 2)
                                {
                                }
                            }
                        }
                        // The period converters are declared inside the loop and built lazily, so
                        // each declaration builds its own. They parse both dates with ParseExact
                        // in yyyyMMdd with the invariant culture. A missing or empty date throws,
                        // which ends the declaration in the outer catch even after M67 has been
                        // reported for it.
                        Func<XElement, Utility.Periodo> getPeriodoFromICLAVPeriodoXElement = null;
                        Func<XElement, Utility.Periodo> getPeriodoFromICRICPeriodoXElement = null;
                        Func<XElement, Utility.Periodo> getPeriodoFromICACASPASperiodoXElement = null;
                        Func<XElement, Utility.Periodo> getPeriodoFromACCASPAPerdioiStrettiXElement = null;
                        string dateFormat = "yyyyMMdd";
                        //Lavoratori
                        if (dichiarazione.Element("Modello").Element("ICLAV") != null)
                        {
                            // Within each Anno_ICLAV, AttLavorativa entries are grouped by trimmed
                            // FlagAttLav. A group of two or more in any year gives a single M38
                            // for the whole declaration.
                            var duplicatedAttLav = dichiarazione.Element("Modello").Element("ICLAV").Elements("Anno_ICLAV")
                            .Select(anno => new
                            {
                                flagAttLav = anno.Elements("AttLavorativa").GroupBy(attLav => attLav.Element("FlagAttLav").Value.Trim()).Where(flag => flag.Count() > 1)
                            });
                            if (duplicatedAttLav != null && duplicatedAttLav.Where(f => f.flagAttLav.Count() > 0).Count() > 0)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M38  | Duplicazione Flag Attività lavorativa non ammessa", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // An AttLavorativa with "no activity" (FlagAttLav 0) and more than one
                            // period gives M31.
                            var nessunaAttLav = dichiarazione.Element("Modello").Element("ICLAV").Elements("Anno_ICLAV").Elements("AttLavorativa").Where(a => a.Elements("Periodi_ICLAV").Count() > 1).Where((XElement attLavorativa) => attLavorativa.Element("FlagAttLav").Value == "0");
                            try
                            {
                                if (nessunaAttLav.Count() > 0)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M31  | Incompatibilità tra l'opzione Nessuna attività lavorativa e le altre comunicate", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                            catch
                            {
                            }
                            // An ICLAV model is accepted only with Categoria "044"; any other
                            // trimmed value gives M69.
                            if (dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() != "044")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M69  | Incongruenza tra la Categoria della pensione ed il Modello compilato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // Only the first Anno_ICLAV is examined for periods. Later years are
                            // covered only by M38 and M31.
                            if (dichiarazione.Element("Modello").Element("ICLAV").Elements("Anno_ICLAV").Count() > 0)
                            {
                                XElement firstAnno = dichiarazione.Element("Modello").Element("ICLAV").Elements("Anno_ICLAV").First();
                                foreach (XElement attLav in firstAnno.Elements("AttLavorativa"))
                                {
                                    // FlagAttLav "0" forbids periods (M64). Any other flag needs
                                    // at least one period (M65), and flags "1", "2" and "3" allow
                                    // at most six (M66). Other non-zero flags have no upper limit
                                    // here.
                                    if (attLav.Element("FlagAttLav").Value == "0")
                                    {
                                        if (attLav.Elements("Periodi_ICLAV").Count() > 0)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M64  | Periodi non ammessi in caso di nessuna attività lavorativa", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                    else
                                    {
                                        if (attLav.Elements("Periodi_ICLAV").Count() == 0)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M65  | Assenza di periodi non ammessa in caso di attività lavorativa", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            if (attLav.Element("FlagAttLav").Value == "1" || attLav.Element("FlagAttLav").Value == "2" || attLav.Element("FlagAttLav").Value == "3")
                                            {
                                                if (attLav.Elements("Periodi_ICLAV").Count() > 6)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M66  | Numero di periodi maggiore del numero massimo consentito per tipo di attività lavorativa", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                            else
                                            {
                                            }
                                            // Each period lacking a DataFine is reported
                                            // separately, so two such periods give two M67.
                                            foreach (XElement periodi in attLav.Elements("Periodi_ICLAV"))
                                            {
                                                XElement per = periodi;
                                                if (string.IsNullOrEmpty(per.Element("DataFine_ICLAV").Value) || per.Element("DataFine_ICLAV").Value == "")
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M67  | Periodo senza data di fine non ammesso", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                            if (getPeriodoFromICLAVPeriodoXElement == null)
                                                getPeriodoFromICLAVPeriodoXElement = arg => new Utility.Periodo(DateTime.ParseExact(arg.Element("DataInizio_ICLAV").Value, dateFormat, CultureInfo.InvariantCulture),
                                                                   DateTime.ParseExact(arg.Element("DataFine_ICLAV").Value, dateFormat, CultureInfo.InvariantCulture));
                                            // The periods of one AttLavorativa form one list.
                                            // Range and overlap are checked per activity, not
                                            // across activities.
                                            List<Utility.Periodo> periodi_iclav = attLav.Elements("Periodi_ICLAV")
                                                .Select(getPeriodoFromICLAVPeriodoXElement).ToList();
                                            // Any period ending on or before its start, such as
                                            // 20240310 to 20240310, gives M49 and skips the range
                                            // and overlap checks for this activity. Otherwise
                                            // Utility.ValidaDatePeriodi receives the list with the
                                            // previous year, the presentation date, the death
                                            // date, a false switch and the sollecito flag. When it
                                            // returns false, its out message becomes the error
                                            // text.
                                            if (periodi_iclav.Where(p => p.DataFine <= p.DataInizio).Count() > 0)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M49  | Data fine periodo antecedente/coincidente alla/con la  data inizio periodo non ammessa", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                string msgsErr = string.Empty;
                                                if (!Utility.ValidaDatePeriodi(periodi_iclav, this.GetAnnoPrecedente, dtPresentazione, dataDecesso, false, this.IsSollecito, out msgsErr))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, msgsErr, '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                // The non-strict overlap test is used for ICLAV and
                                                // ICRIC periods; ACC_AS_PS soggiorni use
                                                // PeriodiSovrappostiStrettamenteInLista instead.
                                                if (Utility.PeriodiSovrappostiInLista(periodi_iclav))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M33  | Sovrapposizione di periodi non ammessa", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // These three Utility checks receive the Anagrafica and update both
                            // the state and the blocking flag by ref. ICLAV and ACC_AS_PS call all
                            // three. ICRIC always calls the last two and calls VerificaLegittimato
                            // only for FlagIndennita "1".
                            Utility.VerificaLegittimato(dichiarazione.Element("Anagrafica"), dtPresentazione, chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            Utility.VerificaPresentatore_Titolare(dichiarazione.Element("Anagrafica"), chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            Utility.Verifica_RL_Legittimato_Titolare(dichiarazione.Element("Anagrafica"), chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                        }
                        //IC
                        if (dichiarazione.Element("Modello").Element("ICRIC") != null)
                        {
                            // Stringa position 19 must equal the trimmed FlagIndennita. A model
                            // flag of "2" with "1" in the Stringa gives M73.
                            string flagIndennita = dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(19, 1);
                            if (dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value.Trim() != flagIndennita)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M73  | Incongruenza tra il FlagIndennità del modello ed il Flag Indennità contenuto nella stringa", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // This comparison is not trimmed: " 1" passes M73 after trimming but
                            // fails here.
                            if (dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value != "1" && dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value != "2")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M32  | Incongruenza tra Flag Indennità e tipo modello compilato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // Within each Anno_ICRIC, Ricovero_Gratuito entries are grouped by
                            // trimmed FlagRicovero_ICRIC. A repeated flag in any year gives a
                            // single M35.
                            var duplicatedFlagRicovero = dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC")
                            .Select(anno => new
                            {
                                flagRicovero = anno.Elements("Ricovero_Gratuito").GroupBy(ricovero => ricovero.Element("FlagRicovero_ICRIC").Value.Trim()).Where(flag => flag.Count() > 1)
                            });
                            if (duplicatedFlagRicovero != null && duplicatedFlagRicovero.Where(f => f.flagRicovero.Count() > 0).Count() > 0)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M35  | Duplicazione Flag Ricovero non ammessa", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // An ICRIC model is accepted only with Categoria "044"; anything else
                            // is M69.
                            if (dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() != "044")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M69  | Incongruenza tra la Categoria della pensione ed il Modello compilato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // Looks across every year and ricovero. Any number of periods lacking
                            // a DataInizio_ICRIC element give a single M39. A DataInizio that is
                            // present but empty is not caught here, and for the first year it
                            // makes the later ParseExact throw.
                            if (dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").Elements("Ricovero_Gratuito").Elements("Periodi_ICRIC").Where(p => p.Element("DataInizio_ICRIC") == null).Count() > 0)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M39  | Periodo senza data di inizio non ammesso", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            Utility.VerificaPresentatore_Titolare(dichiarazione.Element("Anagrafica"), chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            Utility.Verifica_RL_Legittimato_Titolare(dichiarazione.Element("Anagrafica"), chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            //Flag indennita 1
                            if (dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "1")
                            {
                                // For FlagIndennita "1" only the first Anno_ICRIC is examined. It
                                // may hold at most one Ricovero_Gratuito (M40), whose flag must be
                                // "1" with no periods or "3" with periods (M41, M42, M43). With no
                                // Ricovero_Gratuito at all, the element lookup returns null and
                                // the flag read throws into the outer catch.
                                if (dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").Count() > 0)
                                {
                                    XElement firstAnno = dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").First();
                                    if (firstAnno.Elements("Ricovero_Gratuito").Count() > 1)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M40  | Comunicazione di più di un ricovero non ammessa per l'anno precedente", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                    else
                                    {
                                        XElement flagRicovAnnoPrec = firstAnno.Element("Ricovero_Gratuito").Element("FlagRicovero_ICRIC");
                                        if (flagRicovAnnoPrec.Value != "1" && flagRicovAnnoPrec.Value != "3")
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M41  | Opzione di ricovero comunicata non valida", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            if (flagRicovAnnoPrec.Value == "1")
                                            {
                                                if (firstAnno.Elements("Ricovero_Gratuito").Elements("Periodi_ICRIC").Count() > 0)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M42  | Periodi non ammessi in caso di nessun ricovero", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                            else
                                            {
                                                if (firstAnno.Elements("Ricovero_Gratuito").Elements("Periodi_ICRIC").Count() == 0)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M43  | Assenza di periodi non ammessa in caso di ricovero", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    foreach (XElement periodi in firstAnno.Element("Ricovero_Gratuito").Elements("Periodi_ICRIC"))
                                                    {
                                                        XElement per = periodi;
                                                        if (string.IsNullOrEmpty(per.Element("DataFine_ICRIC").Value) || per.Element("DataFine_ICRIC").Value == "")
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M67  | Periodo senza data di fine non ammesso", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                    if (getPeriodoFromICRICPeriodoXElement == null)
                                                        getPeriodoFromICRICPeriodoXElement = arg => new Utility.Periodo(DateTime.ParseExact(arg.Element("DataInizio_ICRIC").Value, dateFormat, CultureInfo.InvariantCulture),
                                                                       DateTime.ParseExact(arg.Element("DataFine_ICRIC").Value, dateFormat, CultureInfo.InvariantCulture));
                                                    List<Utility.Periodo> periodi_icric = firstAnno.Element("Ricovero_Gratuito").Elements("Periodi_ICRIC")
                                                        .Select(getPeriodoFromICRICPeriodoXElement).ToList();
                                                    if (periodi_icric.Where(p => p.DataFine <= p.DataInizio).Count() > 0)
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M49  | Data fine periodo antecedente/coincidente alla/con la  data inizio periodo non ammessa", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                    else
                                                    {
                                                        string msgsErr = string.Empty;
                                                        if (!Utility.ValidaDatePeriodi(periodi_icric, this.GetAnnoPrecedente, dtPresentazione, dataDecesso, false, this.IsSollecito, out msgsErr))
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, msgsErr, '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                        if (Utility.PeriodiSovrappostiInLista(periodi_icric))
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M33  | Sovrapposizione di periodi non ammessa", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // VerificaLegittimato is called for ICRIC only in the
                                // FlagIndennita "1" branch, after the ricovero checks.
                                Utility.VerificaLegittimato(dichiarazione.Element("Anagrafica"), dtPresentazione, chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            }
                            else
                            {
                                // Any other FlagIndennita uses the same structure with flags "0"
                                // (no periods) and "4" (periods). These checks run even when M32
                                // has already rejected the flag value.
                                if (dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").Count() > 0)
                                {
                                    XElement firstAnno = dichiarazione.Element("Modello").Element("ICRIC").Elements("Anno_ICRIC").First();
                                    if (firstAnno.Elements("Ricovero_Gratuito").Count() > 1)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M40  | Comunicazione di più di un ricovero non ammessa per l'anno precedente", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                    else
                                    {
                                        XElement flagRicovAnnoPrec = firstAnno.Element("Ricovero_Gratuito").Element("FlagRicovero_ICRIC");
                                        if (flagRicovAnnoPrec.Value != "0" && flagRicovAnnoPrec.Value != "4")
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M41  | Opzione di ricovero comunicata non valida", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            if (flagRicovAnnoPrec.Value == "0")
                                            {
                                                if (firstAnno.Elements("Ricovero_Gratuito").Elements("Periodi_ICRIC").Count() > 0)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M42  | Periodi non ammessi in caso di nessun ricovero", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                            else
                                            {
                                                if (firstAnno.Elements("Ricovero_Gratuito").Elements("Periodi_ICRIC").Count() == 0)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M43  | Assenza di periodi non ammessa in caso di ricovero", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    foreach (XElement periodi in firstAnno.Element("Ricovero_Gratuito").Elements("Periodi_ICRIC"))
                                                    {
                                                        XElement per = periodi;
                                                        if (string.IsNullOrEmpty(per.Element("DataFine_ICRIC").Value) || per.Element("DataFine_ICRIC").Value == "")
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M67  | Periodo senza data di fine non ammesso", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                    if (getPeriodoFromICRICPeriodoXElement == null)
                                                        getPeriodoFromICRICPeriodoXElement = arg => new Utility.Periodo(DateTime.ParseExact(arg.Element("DataInizio_ICRIC").Value, dateFormat, CultureInfo.InvariantCulture),
                                                                       DateTime.ParseExact(arg.Element("DataFine_ICRIC").Value, dateFormat, CultureInfo.InvariantCulture));
                                                    List<Utility.Periodo> periodi_icric = firstAnno.Element("Ricovero_Gratuito").Elements("Periodi_ICRIC")
                                                        .Select(getPeriodoFromICRICPeriodoXElement).ToList();
                                                    if (periodi_icric.Where(p => p.DataFine <= p.DataInizio).Count() > 0)
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M49  | Data fine periodo antecedente/coincidente alla/con la  data inizio periodo non ammessa", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                    else
                                                    {
                                                        string msgsErr = string.Empty;
                                                        if (!Utility.ValidaDatePeriodi(periodi_icric, this.GetAnnoPrecedente, dtPresentazione, dataDecesso, false, this.IsSollecito, out msgsErr))
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, msgsErr, '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                        if (Utility.PeriodiSovrappostiInLista(periodi_icric))
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M33  | Sovrapposizione di periodi non ammessa", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                // Every RappresentanteLegale is checked in turn. countRLFD numbers
                                // them so that the first CF can be compared with the second
                                // (M115); a third or later representative is not compared with the
                                // others.
                                if (dichiarazione.Element("Modello").Element("ICRIC").Elements("RappresentanteLegale").Count() > 0)
                                {
                                    int countRLFD = 0;
                                    string primoCF = "";
                                    foreach (XElement rappIf in dichiarazione.Element("Modello").Element("ICRIC").Elements("RappresentanteLegale"))
                                    {
                                        countRLFD++;
                                        if (rappIf.Element("DatiAnagrafici_IF") != null)
                                        {
                                            // A missing or blank CF_rientrato is M76, and it also
                                            // skips the CF-type checks and the M115 comparison for
                                            // this representative.
                                            if (rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value.Trim()))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    // The order is the reverse of the declarant's
                                                    // representative check: CF_rientrato is tried first
                                                    // as a personal fiscal code, then as a Partita IVA.
                                                    // Only the personal-code path runs the birth, place
                                                    // and document checks.
                                                    if (Verificatore.CodiceFiscaleValido(rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value))
                                                    {
                                                        // Cognome, Nome and DataNascita live inside
                                                        // DatiAnagrafici_IF, while the birth place,
                                                        // StatoNascita and ProvinciaNascita sit directly
                                                        // under RappresentanteLegale. Either
                                                        // LuogoNascitaItalia or LuogoNascitaEstero is enough
                                                        // here; StatoNascita decides below which one is
                                                        // required.
                                                        if (rappIf.Element("DatiAnagrafici_IF").Element("Cognome") == null || rappIf.Element("DatiAnagrafici_IF").Element("Nome") == null || rappIf.Element("DatiAnagrafici_IF").Element("DataNascita") == null || (rappIf.Element("LuogoNascitaItalia") == null && rappIf.Element("LuogoNascitaEstero") == null) || rappIf.Element("StatoNascita") == null || rappIf.Element("ProvinciaNascita") == null)
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                        else if (string.IsNullOrEmpty(rappIf.Element("DatiAnagrafici_IF").Element("Cognome").Value.Trim()) ||
                                                                    string.IsNullOrEmpty(rappIf.Element("DatiAnagrafici_IF").Element("Nome").Value.Trim()) ||
                                                                        string.IsNullOrEmpty(rappIf.Element("DatiAnagrafici_IF").Element("DataNascita").Value.Trim()) ||
                                                                            (rappIf.Element("LuogoNascitaItalia") == null && rappIf.Element("LuogoNascitaEstero") == null) ||
                                                                                string.IsNullOrEmpty(rappIf.Element("StatoNascita").Value.Trim()) ||
                                                                                    string.IsNullOrEmpty(rappIf.Element("ProvinciaNascita").Value.Trim()))
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                        else
                                                        {
                                                            DateTime dtDatoCalcoloCF = DateTime.Now;
                                                            bool dataValida = true;
                                                            try
                                                            {
                                                                dtDatoCalcoloCF = new DateTime(Int32.Parse(rappIf.Element("DatiAnagrafici_IF").Element("DataNascita").Value.Trim().Substring(0, 4)), Int32.Parse(rappIf.Element("DatiAnagrafici_IF").Element("DataNascita").Value.Trim().Substring(4, 2)), Int32.Parse(rappIf.Element("DatiAnagrafici_IF").Element("DataNascita").Value.Trim().Substring(6, 2)));
                                                            }
                                                            catch
                                                            {
                                                                dataValida = false;
                                                                Utility.AggiungiErrore(chiaveDichiarazione, "M106 | Data Nascita del Rappresentante Legale nella Frequenza Didattica formalmente non valida", '£', 0);
                                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                this.flagPresenzaErroriBloccanti = true;
                                                            }
                                                            if (dataValida)
                                                            {
                                                                if (!Verificatore.CodiceFiscaleCongruo(rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value.Trim(), rappIf.Element("DatiAnagrafici_IF").Element("Cognome").Value.Trim(), rappIf.Element("DatiAnagrafici_IF").Element("Nome").Value.Trim(), rappIf.Element("DatiAnagrafici_IF").Element("DataNascita").Value.Trim(), "F", ref msgErrCodFis))
                                                                {
                                                                    Utility.AggiungiErrore(chiaveDichiarazione, msgErrCodFis, '£', 0);
                                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                    this.flagPresenzaErroriBloccanti = true;
                                                                }
                                                            }
                                                            // StatoNascita "ITALIA", in any letter case and with
                                                            // surrounding spaces, requires LuogoNascitaItalia;
                                                            // any other state requires LuogoNascitaEstero. A
                                                            // missing or empty one gives M127 and leaves
                                                            // luogoNascitaVal empty, which skips the place
                                                            // check.
                                                            string luogoNascitaVal = string.Empty;
                                                            if (rappIf.Element("StatoNascita").Value.Trim().ToUpper() == "ITALIA")
                                                            {
                                                                if (rappIf.Element("LuogoNascitaItalia") == null || rappIf.Element("LuogoNascitaItalia").Value == null || string.IsNullOrEmpty(rappIf.Element("LuogoNascitaItalia").Value))
                                                                {
                                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M127  | Il campo stato nascita non è congruente con il campo luogo nascita", '£', 0);
                                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                    this.flagPresenzaErroriBloccanti = true;
                                                                }
                                                                else
                                                                    luogoNascitaVal = rappIf.Element("LuogoNascitaItalia").Value.Trim();
                                                            }
                                                            else
                                                            {
                                                                if (rappIf.Element("LuogoNascitaEstero") == null || rappIf.Element("LuogoNascitaEstero").Value == null || string.IsNullOrEmpty(rappIf.Element("LuogoNascitaEstero").Value))
                                                                {
                                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M127  | Il campo stato nascita non è congruente con il campo luogo nascita", '£', 0);
                                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                    this.flagPresenzaErroriBloccanti = true;
                                                                }
                                                                else
                                                                    luogoNascitaVal = rappIf.Element("LuogoNascitaEstero").Value.Trim();
                                                            }
                                                            // Verificatore.LuogoNascitaCongruo receives the CF,
                                                            // place, province, state and the comuni document by
                                                            // ref. A mismatch is only a warning: the message is
                                                            // prefixed "Warning - ", and it moves the state to
                                                            // ErroriNonBloccanti only when the state is not
                                                            // already blocking.
                                                            if (luogoNascitaVal != string.Empty)
                                                                if (!Verificatore.LuogoNascitaCongruo(rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value.Trim(), luogoNascitaVal, rappIf.Element("ProvinciaNascita").Value.Trim(), rappIf.Element("StatoNascita").Value.Trim(), ref xmlComuni, ref msgErrCodFis))
                                                                {
                                                                    Utility.AggiungiErrore(chiaveDichiarazione, "Warning - " + msgErrCodFis, '£', 0);
                                                                    if (statoValidazione != Utility.StatoValidazione.ErroriBloccanti)
                                                                    {
                                                                        statoValidazione = Utility.StatoValidazione.ErroriNonBloccanti;
                                                                        this.flagPresenzaErroriNonBloccanti = true;
                                                                    }
                                                                }
                                                        }
                                                    }
                                                    else if (Verificatore.PartitaIvaValida(rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value.Trim()))
                                                    {
                                                        if (rappIf.Element("DatiAnagrafici_IF").Element("Denominazione") == null || string.IsNullOrEmpty(rappIf.Element("DatiAnagrafici_IF").Element("Denominazione").Value.Trim()))
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M78  | Codice fiscale del rappresentante legale nella frequenza didattica formalmente non valido", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                    // The first representative's trimmed CF is stored,
                                                    // and the second is compared with it. An identical
                                                    // CF gives M115. The comparison runs whichever way
                                                    // the CF was classified, even after M78.
                                                    if (countRLFD == 1)
                                                    {
                                                        primoCF = rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value.Trim();
                                                    }
                                                    else if (countRLFD == 2)
                                                    {
                                                        if (primoCF == rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value.Trim())
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M115  | In caso di due genitori i codici fiscali non possono essere coincidenti", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        // Reads CF_rientrato again; a missing DatiAnagrafici_IF or
                                        // CF_rientrato, already reported as M76, skips the
                                        // document checks.
                                        if (rappIf.Element("DatiAnagrafici_IF") != null && rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato") != null && Verificatore.CodiceFiscaleValido(rappIf.Element("DatiAnagrafici_IF").Element("CF_rientrato").Value))
                                        {
                                            // DocRiconoscimento is required only for a
                                            // representative with a valid personal fiscal code.
                                            // Tipo, Numero, DataScadenza, EnteRilascio and
                                            // DataRilascio must all be present and non-blank
                                            // (M83). The dates are then parsed inside a try, so a
                                            // malformed one is M107 instead of ending the
                                            // declaration.
                                            if (rappIf.Element("DocRiconoscimento") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M82  | Documento di Riconoscimento del rappresentante legale nella frequenza didattica non valorizzato", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                if (rappIf.Element("DocRiconoscimento").Element("Tipo") == null || rappIf.Element("DocRiconoscimento").Element("Numero") == null || rappIf.Element("DocRiconoscimento").Element("DataScadenza") == null || rappIf.Element("DocRiconoscimento").Element("EnteRilascio") == null || rappIf.Element("DocRiconoscimento").Element("DataRilascio") == null)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M83  | Dati informativi del documento di Riconoscimento del rappresentante legale nella frequenza didattica errati od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else if (string.IsNullOrEmpty(rappIf.Element("DocRiconoscimento").Element("Tipo").Value.Trim()) ||
                                                            string.IsNullOrEmpty(rappIf.Element("DocRiconoscimento").Element("Numero").Value.Trim()) ||
                                                                string.IsNullOrEmpty(rappIf.Element("DocRiconoscimento").Element("DataScadenza").Value.Trim()) ||
                                                                    string.IsNullOrEmpty(rappIf.Element("DocRiconoscimento").Element("EnteRilascio").Value.Trim()) ||
                                                                        string.IsNullOrEmpty(rappIf.Element("DocRiconoscimento").Element("DataRilascio").Value.Trim()))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M83  | Dati informativi del documento di Riconoscimento del rappresentante legale nella frequenza didattica errati od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        DateTime DataRilascioDoc = new DateTime(Int32.Parse(rappIf.Element("DocRiconoscimento").Element("DataRilascio").Value.Substring(0, 4)), Int32.Parse(rappIf.Element("DocRiconoscimento").Element("DataRilascio").Value.Substring(4, 2)), Int32.Parse(rappIf.Element("DocRiconoscimento").Element("DataRilascio").Value.Substring(6, 2)));
                                                        DateTime DataScadenzaDoc = new DateTime(Int32.Parse(rappIf.Element("DocRiconoscimento").Element("DataScadenza").Value.Substring(0, 4)), Int32.Parse(rappIf.Element("DocRiconoscimento").Element("DataScadenza").Value.Substring(4, 2)), Int32.Parse(rappIf.Element("DocRiconoscimento").Element("DataScadenza").Value.Substring(6, 2)));
                                                        DateTime DataPres = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(6, 2)));
                                                        // M108 when the document was issued after it
                                                        // expires, or when it expires before the
                                                        // presentation date. A document expiring on the
                                                        // presentation day itself passes.
                                                        if (DataRilascioDoc > DataScadenzaDoc || DataScadenzaDoc < DataPres)
                                                        {
                                                            Utility.AggiungiErrore(chiaveDichiarazione, "M108 | Data Rilascio o Data Scadenza del Documento di Riconoscimento del rappresentante legale nella frequenza didattica non coerenti", '£', 0);
                                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                            this.flagPresenzaErroriBloccanti = true;
                                                        }
                                                    }
                                                    catch
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M107 | Data Rilascio o Data Scadenza del Documento di Riconoscimento del rappresentante legale nella frequenza didattica non valide", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                }
                                            }
                                        }
                                        // Required for every representative, whatever the CF type.
                                        // CodRecapito is read without a presence check, so a
                                        // Residenza_RL lacking it throws into the outer catch.
                                        if (rappIf.Element("Residenza_RL") == null)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M84  | Dati di Residenza del rappresentante legale nella frequenza didattica mancanti od incompleti", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            XElement luogo;
                                            if (rappIf.Element("Residenza_RL").Element("CodRecapito").Value.ToString() == "I")
                                                luogo = rappIf.Element("Residenza_RL").Element("LuogoItalia");
                                            else
                                                luogo = rappIf.Element("Residenza_RL").Element("LuogoEstero");
                                            Utility.VerificaRecapito(chiaveDichiarazione, "M84  | Dati di Residenza del rappresentante legale nella frequenza didattica mancanti od incompleti", rappIf.Element("Residenza_RL").Element("CodRecapito"), rappIf.Element("Residenza_RL").Element("Indirizzo"), luogo, rappIf.Element("Residenza_RL").Element("Provincia"), rappIf.Element("Residenza_RL").Element("CAP"), false, ref statoValidazione);
                                        }
                                        // Optional. When present, Luogo, Sezione, Numero and
                                        // DataDecreto must all exist and be non-blank (M86). Its
                                        // dates are parsed inside a try, so any malformed date
                                        // gives M109.
                                        if (rappIf.Element("DecretoNomina") != null)
                                        {
                                            if (rappIf.Element("DecretoNomina").Element("Luogo") == null || rappIf.Element("DecretoNomina").Element("Sezione") == null || rappIf.Element("DecretoNomina").Element("Numero") == null || rappIf.Element("DecretoNomina").Element("DataDecreto") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M86  | Dati del Decreto di Nomina del rappresentante legale nella frequenza didattica errati od incompleti", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(rappIf.Element("DecretoNomina").Element("Luogo").Value.Trim()) ||
                                                            string.IsNullOrEmpty(rappIf.Element("DecretoNomina").Element("Sezione").Value.Trim()) ||
                                                                string.IsNullOrEmpty(rappIf.Element("DecretoNomina").Element("Numero").Value.Trim()) ||
                                                                    string.IsNullOrEmpty(rappIf.Element("DecretoNomina").Element("DataDecreto").Value.Trim()))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M86  | Dati del Decreto di Nomina del rappresentante legale nella frequenza didattica errati od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    try
                                                    {
                                                        DateTime DataDecreto = new DateTime(Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecreto").Value.Substring(0, 4)), Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecreto").Value.Substring(4, 2)), Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecreto").Value.Substring(6, 2)));
                                                        DateTime DataDecorrenzaDal = new DateTime();
                                                        if (rappIf.Element("DecretoNomina").Element("DataDecorrenzaDal") != null)
                                                        {
                                                            DataDecorrenzaDal = new DateTime(Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecorrenzaDal").Value.Substring(0, 4)), Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecorrenzaDal").Value.Substring(4, 2)), Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecorrenzaDal").Value.Substring(6, 2)));
                                                            // DataDecreto later than DataDecorrenzaDal is M110,
                                                            // except when DataDecorrenzaDal equals 1 January
                                                            // 1930. The test of DataDecreto against the
                                                            // presentation date sits in the same branch, so it
                                                            // runs only when DataDecorrenzaDal is present.
                                                            if (DataDecreto > DataDecorrenzaDal && DataDecorrenzaDal != new DateTime(1930, 1, 1))
                                                            {
                                                                Utility.AggiungiErrore(chiaveDichiarazione, "M110 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non coerenti", '£', 0);
                                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                this.flagPresenzaErroriBloccanti = true;
                                                            }
                                                            if (DataDecreto > dtPresentazione)
                                                            {
                                                                Utility.AggiungiErrore(chiaveDichiarazione, "M110 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non coerenti", '£', 0);
                                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                this.flagPresenzaErroriBloccanti = true;
                                                            }
                                                        }
                                                        else
                                                            DataDecorrenzaDal = new DateTime();
                                                        // A non-empty DataDecorrenzaAl must be strictly
                                                        // after DataDecorrenzaDal: Dal 20240101 with Al
                                                        // 20240101 gives M110. When Dal is absent it holds
                                                        // default(DateTime), 1 January of year 1, so nearly
                                                        // any Al passes.
                                                        if (rappIf.Element("DecretoNomina").Element("DataDecorrenzaAl") != null)
                                                        {
                                                            if (!string.IsNullOrEmpty(rappIf.Element("DecretoNomina").Element("DataDecorrenzaAl").Value))
                                                            {
                                                                DateTime DataDecorrenzaAl = new DateTime(Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecorrenzaAl").Value.Substring(0, 4)), Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecorrenzaAl").Value.Substring(4, 2)), Int32.Parse(rappIf.Element("DecretoNomina").Element("DataDecorrenzaAl").Value.Substring(6, 2)));
                                                                if (DataDecorrenzaDal >= DataDecorrenzaAl)
                                                                {
                                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M110 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non coerenti", '£', 0);
                                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                                    this.flagPresenzaErroriBloccanti = true;
                                                                }
                                                            }
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M109 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non valide", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // An ICRIC with FlagIndennita other than "1" must name at
                                    // least one RappresentanteLegale.
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M77  | Rappresentante Legale nella frequenza didattica non valorizzato", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                // School attendance is checked only here, that is, for ICRIC with
                                // a FlagIndennita other than "1".
                                this.controllaFrequenzaDidattica(dichiarazione, chiaveDichiarazione, ref statoValidazione, tipoCampagna);
                            }
                        }
                        //AccAssPAs
                        if (dichiarazione.Element("Modello").Element("ACC_AS_PS") != null)
                        {
                            // ACC_AS_PS is refused for sollecito packages, but the remaining
                            // ACC_AS_PS checks still run.
                            if (this.IsSollecito)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M121  | Non è ammessa la tipologia di modello ACC AS/PS per i pacchetti riguardanti i solleciti", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // Stringa position 20 fixes FlagAS_PS: "1" or "3" require "0", while
                            // "2" or "4" require "1". Other characters at that position are not
                            // compared with the flag.
                            if (dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(20, 1) == "1" || dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(20, 1) == "3")
                            {
                                if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Element("FlagAS_PS").Value != "0")
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M72  | Incongruenza tra il FlagAS_PS del modello ed il Flag Tipologia AS contenuto nella stringa", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                            else
                            {
                                if (dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(20, 1) == "2" || dichiarazione.Element("Anagrafica").Element("Stringa").Value.Substring(20, 1) == "4")
                                {
                                    if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Element("FlagAS_PS").Value != "1")
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M72  | Incongruenza tra il FlagAS_PS del modello ed il Flag Tipologia AS contenuto nella stringa", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                }
                            }
                            // The && terms pair up: FlagAS_PS "1" with Categoria "077", or "0"
                            // with "078", is refused with M69. Categoria "044" passes this test
                            // with either flag.
                            if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Element("FlagAS_PS").Value == "1" && dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() == "077" || dichiarazione.Element("Modello").Element("ACC_AS_PS").Element("FlagAS_PS").Value == "0" && dichiarazione.Element("Anagrafica").Element("Categoria").Value.Trim() == "078")
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M69  | Incongruenza tra la Categoria della pensione ed il Modello compilato", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            // Across all years, a FlagSoggiorno of "0" must have Stato_Soggiorno
                            // "ITALIA" and "1" must not, compared after upper-casing and trimming.
                            if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Elements("Anno_ACC_AS_PS").Elements("Soggiorno").Where(s => s.Element("FlagSoggiorno").Value == "0" && s.Element("Stato_Soggiorno").Value.ToUpper().Trim() != "ITALIA").Count() > 0 || dichiarazione.Element("Modello").Element("ACC_AS_PS").Elements("Anno_ACC_AS_PS").Elements("Soggiorno").Where(s => s.Element("FlagSoggiorno").Value == "1" && s.Element("Stato_Soggiorno").Value.ToUpper().Trim() == "ITALIA").Count() > 0)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M30  | Incongruenza tra il campo Flag Soggiorno e il campo Stato Soggiorno", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }

                            if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Elements("Anno_ACC_AS_PS").Count() > 0)
                            {
                                XElement firstAnno = dichiarazione.Element("Modello").Element("ACC_AS_PS").Elements("Anno_ACC_AS_PS").First();
                                // Groups the first year's Soggiorno entries by trimmed
                                // FlagSoggiorno. Two distinct flags, such as one "0" and one "1",
                                // give M52 and skip the period checks. Several entries sharing one
                                // flag form a single group and pass.
                                var soggiorni = firstAnno.Elements("Soggiorno")
                                    .GroupBy(soggiorno => soggiorno.Element("FlagSoggiorno").Value.Trim()).Select(flagSoggiorno => flagSoggiorno);
                                if (soggiorni.Count() > 1)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M52  | Incompatibilità tra il soggiorno in Italia e all'estero", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                else
                                {
                                    // Entries flagged "0" must have no periods (M53), and entries
                                    // flagged "1" need at least one period between them (M55). The
                                    // period checks in the else branch also run when the year has
                                    // only "0" entries.
                                    if (firstAnno.Elements("Soggiorno").Where(s => s.Element("FlagSoggiorno").Value == "0").Elements("Periodi_Soggiorno").Count() > 0)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M53  | Periodi non ammessi in caso di soggiorno in Italia", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                    if (firstAnno.Elements("Soggiorno").Where(s => s.Element("FlagSoggiorno").Value == "1").Count() > 0 && firstAnno.Elements("Soggiorno").Where(s => s.Element("FlagSoggiorno").Value == "1").Elements("Periodi_Soggiorno").Count() == 0)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M55  | Assenza di periodi non ammessa in caso di soggiorno all'estero", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                    else
                                    {
                                        // Each soggiorno period lacking a DataFine gets its own
                                        // M67; the conversion below then throws on it.
                                        foreach (XElement periodi in firstAnno.Elements("Soggiorno").Elements("Periodi_Soggiorno"))
                                        {
                                            XElement per = periodi;
                                            if (string.IsNullOrEmpty(per.Element("DataFine_ACC_AS_PS").Value) || per.Element("DataFine_ACC_AS_PS").Value == "")
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M67  | Periodo senza data di fine non ammesso", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                        }
                                        if (getPeriodoFromICACASPASperiodoXElement == null)
                                            getPeriodoFromICACASPASperiodoXElement = arg => new Utility.Periodo(DateTime.ParseExact(arg.Element("DataInizio_ACC_AS_PS").Value, dateFormat, CultureInfo.InvariantCulture),
                                                           DateTime.ParseExact(arg.Element("DataFine_ACC_AS_PS").Value, dateFormat, CultureInfo.InvariantCulture));
                                        List<Utility.Periodo> periodi_ICACASPAS = firstAnno.Elements("Soggiorno").Elements("Periodi_Soggiorno")
                                            .Select(getPeriodoFromICACASPASperiodoXElement).ToList();
                                        // A period ending on or before its start gives M49 and
                                        // skips the remaining period checks. Otherwise the range
                                        // check runs first through Utility.ValidaDatePeriodi, then
                                        // the overlap checks.
                                        if (periodi_ICACASPAS.Where(p => p.DataFine <= p.DataInizio).Count() > 0)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M49  | Data fine periodo antecedente/coincidente alla/con la  data inizio periodo non ammessa", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            string msgsErr = string.Empty;
                                            if (!Utility.ValidaDatePeriodi(periodi_ICACASPAS, this.GetAnnoPrecedente, dtPresentazione, dataDecesso, false, this.IsSollecito, out msgsErr))
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, msgsErr, '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            // Soggiorni use the strict overlap test among
                                            // themselves. Only when they pass are they merged with
                                            // the first year's Ricovero periods and tested with
                                            // the non-strict check; a clash there gives M120.
                                            if (Utility.PeriodiSovrappostiStrettamenteInLista(periodi_ICACASPAS))
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M33  | Sovrapposizione di periodi non ammessa", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                //Controllo periodi di soggiorno dentro periodi di ricovero.
                                                if (getPeriodoFromACCASPAPerdioiStrettiXElement == null)
                                                    getPeriodoFromACCASPAPerdioiStrettiXElement = arg => new Utility.Periodo(DateTime.ParseExact(arg.Element("DataInizio_ACC_AS_PS").Value, dateFormat, CultureInfo.InvariantCulture),
                                                                   DateTime.ParseExact(arg.Element("DataFine_ACC_AS_PS").Value, dateFormat, CultureInfo.InvariantCulture));
                                                List<Utility.Periodo> periodiRicoveroNew = firstAnno.Elements("Ricovero").Elements("Periodi_ACC_AS_PS")
                                                    .Select(getPeriodoFromACCASPAPerdioiStrettiXElement).ToList();
                                                if (Utility.PeriodiSovrappostiInLista(periodiRicoveroNew.Concat(periodi_ICACASPAS).ToList()))
                                                {
                                                    flgICRICAccAS = true;
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M120  | Sovrapposizione di periodi tra i ricoveri ed i soggiorni", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // FlagAS_PS "0" forbids any Ricovero in any year.
                            if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Element("FlagAS_PS").Value == "0")
                            {
                                if (dichiarazione.Element("Modello").Element("ACC_AS_PS").Elements("Anno_ACC_AS_PS").Elements("Ricovero").Count() > 0)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M54  | Dichiarazione di ricoveri non ammessa in caso di pensione sociale", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                            // ACC_AS_PS calls all three Anagrafica verifiers, like ICLAV.
                            Utility.VerificaLegittimato(dichiarazione.Element("Anagrafica"), dtPresentazione, chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            Utility.VerificaPresentatore_Titolare(dichiarazione.Element("Anagrafica"), chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                            Utility.Verifica_RL_Legittimato_Titolare(dichiarazione.Element("Anagrafica"), chiaveDichiarazione, ref statoValidazione, ref flagPresenzaErroriBloccanti);
                        }
                        // Counts only declarations that completed; the catch keeps the count
                        // aligned for failed ones.
                        numDichiarazioni++;
                    }
                    catch (Exception ex)
                    {
                        // Keyed "Dichiarazioni" rather than by Stringa, because the failure may
                        // have happened before the Stringa was read. The exception message is
                        // followed by the zero-based index.
                        string messaggio = ex.Message + " " + numDichiarazioni;
                        Utility.AggiungiErrore("Dichiarazioni", "Dichiarazione non elaborabile: " + messaggio, '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                        numDichiarazioni++;
                    }
                }
                // The final status is rebuilt from the two flags, which are instance fields never
                // reset; a second Valida call on the same object keeps the errors of the first.
                // The Utility checks record their errors through the state alone, so a blocking
                // state counts as well.
                if (statoValidazione == Utility.StatoValidazione.ErroriBloccanti)
                    flagPresenzaErroriBloccanti = true;
                // The four branches cover every combination, so the running state matters only
                // through the line above. One blocking error plus one warning gives
                // ErroriBloccantiENonBloccanti, and a warning alone gives ErroriNonBloccanti.
                if (flagPresenzaErroriBloccanti == true && flagPresenzaErroriNonBloccanti == false)
                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                else if (flagPresenzaErroriBloccanti == true && flagPresenzaErroriNonBloccanti == true)
                    statoValidazione = Utility.StatoValidazione.ErroriBloccantiENonBloccanti;
                else if (flagPresenzaErroriBloccanti == false && flagPresenzaErroriNonBloccanti == true)
                    statoValidazione = Utility.StatoValidazione.ErroriNonBloccanti;
                else if (flagPresenzaErroriBloccanti == false && flagPresenzaErroriNonBloccanti == false)
                    statoValidazione = Utility.StatoValidazione.Valido;
                return statoValidazione;
            }
        }

        /// <summary>
        /// Checks FlagIstruzioneObbligatoria against the model. ICLAV or ACC_AS_PS refuse "0" and
        /// "1", and so does ICRIC with FlagIndennita "1". Any other ICRIC needs "0", "1" or "2":
        /// "1" requires a FrequenzaDidattica with a Classe, while "0" and "2" forbid a Classe under
        /// a present FrequenzaDidattica. Every failure is M113, and a missing flag element throws
        /// on its first .Value read.
        /// </summary>
        private void controllaFlagIstruzioneObbligatoria(XElement dichiarazione, string chiaveDichiarazione, ref Utility.StatoValidazione statoValidazione)
        {
            if ((dichiarazione.Element("Modello").Element("ICLAV") != null || dichiarazione.Element("Modello").Element("ACC_AS_PS") != null) && (dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "0" || dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "1"))
            {
                Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                this.flagPresenzaErroriBloccanti = true;
            }
            else
            {
                if (dichiarazione.Element("Modello").Element("ICRIC") != null)
                {
                    if (dichiarazione.Element("Anagrafica").Element("FlagIndennita").Value == "1")
                    {
                        if (dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "0" || dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "1")
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;

                        }
                    }
                    else
                    {
                        if (dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value != "0" && dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value != "1" && dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value != "2")
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;

                        }
                        else
                        {
                            if (dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "2")
                            {
                                if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica") != null)
                                {
                                    if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica").Element("Classe") != null)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;

                                    }
                                }
                            }
                            else if (dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "1")
                            {
                                if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica") != null)
                                {
                                    if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica").Element("Classe") == null)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;

                                    }
                                    else
                                    {
                                        if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica").Element("Classe").Element("DataInterruzioneClasse") != null)
                                        {
                                        }
                                    }
                                }
                                else
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;

                                }
                            }
                            else if (dichiarazione.Element("Anagrafica").Element("FlagIstruzioneObbligatoria").Value == "0")
                            {
                                if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica") != null)
                                {
                                    if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica").Element("Classe") != null)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;

                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Validates the FrequenzaDidattica of an ICRIC model. Each Classe needs school-year fields
        /// matching the two years around GetAnnoPrecedente, a known Tipo and
        /// FlagVariazioneStruttura, and a complete Struttura when the structure changed. The
        /// optional centre and non-compulsory school start dates must fall in the previous year. A
        /// missing FrequenzaDidattica is M129.
        /// </summary>
        private void controllaFrequenzaDidattica(XElement dichiarazione, string chiaveDichiarazione, ref Utility.StatoValidazione statoValidazione, string TipoCampagna)
        {
            int annoCorrente = this.GetAnnoCorrente;
            string annoScolastico = this.GetAnnoScolastico;
            // Both school years are built from GetAnnoPrecedente as "YYYY/YYYY" and compared
            // exactly with the trimmed values, so "2023-2024" or "2023/24" fail.
            string annoScolasticoInizio = (this.GetAnnoPrecedente - 1) + "/" + this.GetAnnoPrecedente;
            string annoScolasticoFine = this.GetAnnoPrecedente + "/" + (this.GetAnnoPrecedente + 1);
            if (dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica") != null)
            {
                XElement frequenzaDidattica = dichiarazione.Element("Modello").Element("ICRIC").Element("FrequenzaDidattica");
                if (frequenzaDidattica.Elements("Classe") == null)
                {
                    if (frequenzaDidattica.Elements("Corso") != null)
                    {
                        if (frequenzaDidattica.Elements("Corso").Count() > 0)
                        {
                            Utility.VerificaCorsi(chiaveDichiarazione, frequenzaDidattica.Elements("Corso"), ref statoValidazione);
                        }
                    }
                }
                else
                {
                    if (frequenzaDidattica.Elements("Classe").Count() == 0)
                    {
                        if (frequenzaDidattica.Elements("Corso") != null)
                        {
                            if (frequenzaDidattica.Elements("Corso").Count() > 0)
                            {
                            }
                        }
                    }
                    else
                    {
                        // Each Classe is checked on its own and its errors add up, so two faulty
                        // classes report twice.
                        foreach (XElement classe in frequenzaDidattica.Elements("Classe"))
                        {
                            // A missing AnnoScolasticoScuolaObbligo is M132; a value matching
                            // neither accepted school year is M134.
                            if (classe.Element("AnnoScolasticoScuolaObbligo") == null)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M132  | Anno scolastico scuola obbligo non valorizzato.", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            else
                            {
                                // Only the two school years that span the previous year are
                                // accepted: 2023/2024 and 2024/2025 for campaign 2025.
                                if (classe.Element("AnnoScolasticoScuolaObbligo").Value.Trim() != annoScolasticoInizio && classe.Element("AnnoScolasticoScuolaObbligo").Value.Trim() != annoScolasticoFine)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M134  | Anno scolastico scuola obbligo non valido.", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                            // AnnoScolasticoCambioIstituto follows the same pair of rules,
                            // reported as M133 when missing and M135 when outside the two accepted
                            // years.
                            if (classe.Element("AnnoScolasticoCambioIstituto") == null)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M133  | Anno scolastico cambio istituto non valorizzato.", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            else
                            {
                                if (classe.Element("AnnoScolasticoCambioIstituto").Value.Trim() != annoScolasticoInizio && classe.Element("AnnoScolasticoCambioIstituto").Value.Trim() != annoScolasticoFine)
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M135  | Anno scolastico cambio istituto non valido.", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                            }
                            // Tipo and FlagVariazioneStruttura must both be present (M87). A blank
                            // Tipo is M87 too.
                            if (classe.Element("Tipo") == null || classe.Element("FlagVariazioneStruttura") == null)
                            {
                                Utility.AggiungiErrore(chiaveDichiarazione, "M87  | Dati della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                this.flagPresenzaErroriBloccanti = true;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(classe.Element("Tipo").Value.Trim()))
                                {
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M87  | Dati della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                else if (classe.Element("Tipo").Value.Trim() == "1")
                                {
                                    // Tipo "1" forbids DataInterruzioneClasse (M118) and needs
                                    // FlagVariazioneStruttura "0" or "1" (M119).
                                    if (classe.Element("DataInterruzioneClasse") != null)
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M118 | Se il minore non frequenta la scuola dell' obbligo deve essere presente la data di interruzione di frequenza della medesima e viceversa", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                    if (classe.Element("FlagVariazioneStruttura") != null)
                                    {
                                        if (classe.Element("FlagVariazioneStruttura").Value.Trim() != "0" && classe.Element("FlagVariazioneStruttura").Value.Trim() != "1")
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M119 | Se il minore frequenta la scuola dell' obbligo deve essere specificata l' eventuale variazione della struttura scolastica", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        // A changed structure ("1") requires a Struttura with
                                        // Denominazione, Sede, CodiceMeccanografico and Contatti
                                        // present (M88), and the first three non-blank. Sede
                                        // counts as non-blank when its children hold any text,
                                        // because XElement.Value concatenates descendant text.
                                        if (classe.Element("FlagVariazioneStruttura").Value.Trim() == "1")
                                        {
                                            if (classe.Element("Struttura") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M117 | Se è variata la struttura scolastica rispetto all' anno precedente deve essere presente il nodo struttura", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                XElement struttura = classe.Element("Struttura");
                                                if (struttura.Element("Denominazione") == null || struttura.Element("Sede") == null || struttura.Element("CodiceMeccanografico") == null || struttura.Element("Contatti") == null)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M88  | Dati della Struttura della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    if (string.IsNullOrEmpty(struttura.Element("Denominazione").Value.Trim()) ||
                                                                string.IsNullOrEmpty(struttura.Element("Sede").Value.Trim()) ||
                                                                    string.IsNullOrEmpty(struttura.Element("CodiceMeccanografico").Value.Trim()))
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M88  | Dati della Struttura della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                    else
                                                    {
                                                    }
                                                }
                                                // Contacts go to Utility.VerificaContatti with no
                                                // mobile element and the switches true, false,
                                                // false, unlike the supplier's three true switches.
                                                // M89 is the message used.
                                                if (struttura.Element("Contatti") == null)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    if (struttura.Element("Contatti") == null)
                                                    {
                                                        Utility.AggiungiErrore(chiaveDichiarazione, "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.", '£', 0);
                                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                        this.flagPresenzaErroriBloccanti = true;
                                                    }
                                                    else
                                                        Utility.VerificaContatti(chiaveDichiarazione, "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.", struttura.Element("Contatti").Element("Email"), struttura.Element("Contatti").Element("PEC"), struttura.Element("Contatti").Element("Telefono"), null, struttura.Element("Contatti").Element("Fax"), true, false, false, ref statoValidazione);
                                                }
                                                // CodRecapito "I", after trimming, picks
                                                // LuogoItalia; anything else picks LuogoEstero.
                                                // VerificaRecapito gets true as its last switch
                                                // here, whereas residences pass false. A Sede
                                                // without CodRecapito throws into the declaration
                                                // catch.
                                                if (struttura.Element("Sede") == null)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M93  | Dati di Recapito della Struttura della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                    XElement luogo;
                                                    if (struttura.Element("Sede").Element("CodRecapito").Value.Trim() == "I")
                                                        luogo = struttura.Element("Sede").Element("LuogoItalia");
                                                    else
                                                        luogo = struttura.Element("Sede").Element("LuogoEstero");
                                                    Utility.VerificaRecapito(chiaveDichiarazione, "M93  | Dati di Recapito della Struttura della Classe nella frequenza didattica mancanti od incompleti", struttura.Element("Sede").Element("CodRecapito"), struttura.Element("Sede").Element("Indirizzo"), luogo, struttura.Element("Sede").Element("Provincia"), struttura.Element("Sede").Element("CAP"), true, ref statoValidazione);
                                                }
                                            }
                                        }
                                        else if(classe.Element("FlagVariazioneStruttura").Value.Trim() == "0")
                                        {
                                            if (classe.Element("Struttura") != null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M116 | Se non è variata la struttura scolastica rispetto all' anno precedente non deve essere presente il nodo struttura", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M122  | La data di interruzione della frequenza non è compresa tra gli anni di validità della dichiarazione", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                }
                                else if (classe.Element("Tipo").Value.Trim() == "0")
                                {
                                    // Tipo "0" accepts an optional DataInterruzioneClasse from 1
                                    // January of the year before the campaign up to the
                                    // presentation date, both ends included. For campaign 2025
                                    // that is 2024-01-01 to the presentation day. A malformed date
                                    // is also M122.
                                    DateTime dtPresentazione = new DateTime(Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(0, 4)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(4, 2)), Int32.Parse(dichiarazione.Element("Anagrafica").Element("DataPresentazione").Value.Substring(6, 2)));
                                    if (classe.Element("DataInterruzioneClasse") != null)
                                    {
                                        try
                                        {
                                            DateTime dtInterruzioneFreq = new DateTime(Int32.Parse(classe.Element("DataInterruzioneClasse").Value.Substring(0, 4)), Int32.Parse(classe.Element("DataInterruzioneClasse").Value.Substring(4, 2)), Int32.Parse(classe.Element("DataInterruzioneClasse").Value.Substring(6, 2)));
                                            if (dtInterruzioneFreq < new DateTime(annoCorrente - 1, 1, 1) || dtInterruzioneFreq > dtPresentazione)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M122  | La data di interruzione della frequenza non è compresa tra gli anni di validità della dichiarazione", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                        }
                                        catch
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M122  | La data di interruzione della frequenza non è compresa tra gli anni di validità della dichiarazione", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                    // For Tipo "0", FlagVariazioneStruttura may also be "2", which
                                    // needs nothing further. The Struttura rules for "1" and "0"
                                    // match those for Tipo "1".
                                    if (classe.Element("FlagVariazioneStruttura").Value.Trim() == "1")
                                    {
                                        if (classe.Element("Struttura") == null)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M117 | Se è variata la struttura scolastica rispetto all' anno precedente deve essere presente il nodo struttura", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                        else
                                        {
                                            XElement struttura = classe.Element("Struttura");
                                            if (struttura.Element("Denominazione") == null || struttura.Element("Sede") == null || struttura.Element("CodiceMeccanografico") == null || struttura.Element("Contatti") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M88  | Dati della Struttura della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                if (string.IsNullOrEmpty(struttura.Element("Denominazione").Value.Trim()) ||
                                                            string.IsNullOrEmpty(struttura.Element("Sede").Value.Trim()) ||
                                                                string.IsNullOrEmpty(struttura.Element("CodiceMeccanografico").Value.Trim()))
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M88  | Dati della Struttura della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                {
                                                }
                                            }
                                            if (struttura.Element("Contatti") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                if (struttura.Element("Contatti") == null)
                                                {
                                                    Utility.AggiungiErrore(chiaveDichiarazione, "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.", '£', 0);
                                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                    this.flagPresenzaErroriBloccanti = true;
                                                }
                                                else
                                                    Utility.VerificaContatti(chiaveDichiarazione, "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.", struttura.Element("Contatti").Element("Email"), struttura.Element("Contatti").Element("PEC"), struttura.Element("Contatti").Element("Telefono"), null, struttura.Element("Contatti").Element("Fax"), true, false, false, ref statoValidazione);
                                            }
                                            if (struttura.Element("Sede") == null)
                                            {
                                                Utility.AggiungiErrore(chiaveDichiarazione, "M93  | Dati di Recapito della Struttura della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                                this.flagPresenzaErroriBloccanti = true;
                                            }
                                            else
                                            {
                                                XElement luogo;
                                                if (struttura.Element("Sede").Element("CodRecapito").Value.Trim() == "I")
                                                    luogo = struttura.Element("Sede").Element("LuogoItalia");
                                                else
                                                    luogo = struttura.Element("Sede").Element("LuogoEstero");
                                                Utility.VerificaRecapito(chiaveDichiarazione, "M93  | Dati di Recapito della Struttura della Classe nella frequenza didattica mancanti od incompleti", struttura.Element("Sede").Element("CodRecapito"), struttura.Element("Sede").Element("Indirizzo"), luogo, struttura.Element("Sede").Element("Provincia"), struttura.Element("Sede").Element("CAP"), true, ref statoValidazione);
                                            }
                                        }
                                    }
                                    else if (classe.Element("FlagVariazioneStruttura").Value.Trim() == "0")
                                    {
                                        if (classe.Element("Struttura") != null)
                                        {
                                            Utility.AggiungiErrore(chiaveDichiarazione, "M116 | Se non è variata la struttura scolastica rispetto all' anno precedente non deve essere presente il nodo struttura", '£', 0);
                                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                            this.flagPresenzaErroriBloccanti = true;
                                        }
                                    }
                                    else if (classe.Element("FlagVariazioneStruttura").Value.Trim() == "2")
                                    {
                                    }
                                    else
                                    {
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M87  | Dati della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                    }
                                }
                                else
                                {
                                    // Any Tipo other than "0" and "1" is M87.
                                    Utility.AggiungiErrore(chiaveDichiarazione, "M87  | Dati della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                    statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                    this.flagPresenzaErroriBloccanti = true;
                                }
                                // Applied to every Tipo: only "0", "1" and "2" pass, so a Tipo "1"
                                // class flagged "2" gets M119 above but passes here.
                                switch (classe.Element("FlagVariazioneStruttura").Value.Trim())
                                {
                                    case "0":
                                    case "1":
                                    case "2":
                                        break;
                                    default:
                                        Utility.AggiungiErrore(chiaveDichiarazione, "M87  | Dati della Classe nella frequenza didattica mancanti od incompleti", '£', 0);
                                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                                        this.flagPresenzaErroriBloccanti = true;
                                        break;
                                }
                            }
                        }
                    }
                    if (frequenzaDidattica.Elements("Corso") != null)
                    {
                    }
                    // Only the first DataInizioFrequentazioneCentri is read, and its year must
                    // equal GetAnnoPrecedente: for campaign 2025 any 2024 date passes. A malformed
                    // date is not caught here and ends the declaration in Valida's catch.
                    if (frequenzaDidattica.Elements("DataInizioFrequentazioneCentri").FirstOrDefault() != null)
                    {
                        DateTime DataInizioFrequentazioneCentri = new DateTime(Int32.Parse(frequenzaDidattica.Elements("DataInizioFrequentazioneCentri").FirstOrDefault().Value.Substring(0, 4)), Int32.Parse(frequenzaDidattica.Elements("DataInizioFrequentazioneCentri").FirstOrDefault().Value.Substring(4, 2)), Int32.Parse(frequenzaDidattica.Elements("DataInizioFrequentazioneCentri").FirstOrDefault().Value.Substring(6, 2)));
                        if (DataInizioFrequentazioneCentri.Year != this.GetAnnoPrecedente)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M125  | La data di inizio frequenza corsi non rientra nell'anno di riferimento della dichiarazione", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;

                        }
                    }
                    // The first DataScuoleNoObbligo follows the same rule as the centre date,
                    // reported as M128.
                    if (frequenzaDidattica.Elements("DataScuoleNoObbligo").FirstOrDefault() != null)
                    {
                        DateTime DataScuoleNoObbligo = new DateTime(Int32.Parse(frequenzaDidattica.Elements("DataScuoleNoObbligo").FirstOrDefault().Value.Substring(0, 4)), Int32.Parse(frequenzaDidattica.Elements("DataScuoleNoObbligo").FirstOrDefault().Value.Substring(4, 2)), Int32.Parse(frequenzaDidattica.Elements("DataScuoleNoObbligo").FirstOrDefault().Value.Substring(6, 2)));
                        if (DataScuoleNoObbligo.Year != this.GetAnnoPrecedente)
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "M128  | La data di inizio frequenza scuole non obbligatorie non rientra nell'anno di riferimento della dichiarazione", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;

                        }
                    }
                }
            }
            else
            {
                // Every ICRIC declaration that reaches this method must carry a FrequenzaDidattica
                // node.
                Utility.AggiungiErrore(chiaveDichiarazione, "M129  | E' obbligatorio compilare almeno una frequenza.", '£', 0);
                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                this.flagPresenzaErroriBloccanti = true;

            }
        }
        /// <summary>
        /// Checks who presented the declaration. PresentataDa, NomeSoggPresentazione,
        /// CognomeSoggPresentazione and TipoSoggPresentazione must be non-empty (A49). The CF is
        /// checked against the names and the birth date it encodes, and the type decides further
        /// rules: "A" needs a description, "T" must match the holder. A missing presenter element
        /// throws on its .Value read.
        /// </summary>
        private void controllaSoggettoPresentazione(XElement dichiarazione, string chiaveDichiarazione, ref Utility.StatoValidazione statoValidazione)
        {
            if (string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("PresentataDa").Value) || string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("NomeSoggPresentazione").Value) || string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("CognomeSoggPresentazione").Value) || string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("NomeSoggPresentazione").Value) || string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("TipoSoggPresentazione").Value))
            {
                Utility.AggiungiErrore(chiaveDichiarazione, "A49 | Dati del soggetto della presentazione mancanti o non completi", '£', 0);
                statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                this.flagPresenzaErroriBloccanti = true;
            }
            else
            {
                string msgErrCodFis = string.Empty;
                // Two-slot array filled through ref by
                // Verificatore.DataNascitaSessoDaCodiceFiscale. Only slot 1 is used, to build the
                // birth date passed on below.
                DateTime[] dataNascitaSessoFromCF = new DateTime[] { new DateTime(), new DateTime() };
                string sessoFromCF = "M";
                Verificatore.DataNascitaSessoDaCodiceFiscale(dichiarazione.Element("Anagrafica").Element("PresentataDa").Value.Trim(), ref dataNascitaSessoFromCF, ref sessoFromCF);
                // Slot 1 is turned into yyyyMMdd by zero-padding: month 3 gives "003", whose last
                // two characters are "03", so 1980-03-07 becomes "19800307". The birth date
                // therefore comes from the CF itself, and no separately declared presenter birth
                // date is involved.
                if (!Verificatore.CodiceFiscaleCongruo(dichiarazione.Element("Anagrafica").Element("PresentataDa").Value.Trim(), dichiarazione.Element("Anagrafica").Element("CognomeSoggPresentazione").Value.Trim(), dichiarazione.Element("Anagrafica").Element("NomeSoggPresentazione").Value.Trim(), dataNascitaSessoFromCF[1].Year.ToString() + ("00" + dataNascitaSessoFromCF[1].Month.ToString()).Substring(("00" + dataNascitaSessoFromCF[1].Month.ToString()).Length - 2, 2) + ("00" + dataNascitaSessoFromCF[1].Day.ToString()).Substring(("00" + dataNascitaSessoFromCF[1].Day.ToString()).Length - 2, 2), "P", ref msgErrCodFis))
                {
                    // A mismatch here is only a warning. It sets the non-blocking flag only when
                    // the state is not already blocking, so after an earlier blocking error the
                    // final status stays ErroriBloccanti.
                    Utility.AggiungiErrore(chiaveDichiarazione, "Warning - " + msgErrCodFis, '£', 0);
                    if (statoValidazione != Utility.StatoValidazione.ErroriBloccanti)
                    {
                        statoValidazione = Utility.StatoValidazione.ErroriNonBloccanti;
                        this.flagPresenzaErroriNonBloccanti = true;
                    }
                }
            }
            // The type rules run even after A49, as long as TipoSoggPresentazione itself is
            // non-empty. The type comparison ignores letter case through ToUpper.
            if (!string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("TipoSoggPresentazione").Value))
            {
                // Type "A" requires a non-empty DsTipoSoggPresentazione; a missing element and an
                // empty one both give A49.
                if (dichiarazione.Element("Anagrafica").Element("TipoSoggPresentazione").Value.ToUpper() == "A")
                {
                    if (dichiarazione.Element("Anagrafica").Element("DsTipoSoggPresentazione") != null)
                    {
                        if (string.IsNullOrEmpty(dichiarazione.Element("Anagrafica").Element("DsTipoSoggPresentazione").Value))
                        {
                            Utility.AggiungiErrore(chiaveDichiarazione, "A49 | Dati del soggetto della presentazione mancanti o non completi", '£', 0);
                            statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                            this.flagPresenzaErroriBloccanti = true;
                        }
                    }
                    else
                    {
                        Utility.AggiungiErrore(chiaveDichiarazione, "A49 | Dati del soggetto della presentazione mancanti o non completi", '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                    }
                }
                else if (dichiarazione.Element("Anagrafica").Element("TipoSoggPresentazione").Value.ToUpper() == "T")
                {
                    // Type "T" requires the presenter's name, surname and CF to equal the holder's
                    // Nome, Cognome and CF_rientrato, ignoring letter case but not spaces. A
                    // missing DatiAnagrafici_Tit or one of its fields throws here.
                    if (dichiarazione.Element("Anagrafica").Element("NomeSoggPresentazione").Value.ToUpper() != dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Nome").Value.ToUpper() ||
                                dichiarazione.Element("Anagrafica").Element("CognomeSoggPresentazione").Value.ToUpper() != dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("Cognome").Value.ToUpper() ||
                                    dichiarazione.Element("Anagrafica").Element("PresentataDa").Value.ToUpper() != dichiarazione.Element("Anagrafica").Element("DatiAnagrafici_Tit").Element("CF_rientrato").Value.ToUpper())
                    {
                        Utility.AggiungiErrore(chiaveDichiarazione, "A50 | Incongruenza fra dati anagrafici del titolare e dati del soggetto della presentazione", '£', 0);
                        statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        this.flagPresenzaErroriBloccanti = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when Modello exists and has at least one of ACC_AS_PS, ICRIC or ICLAV.
        /// An empty child with one of those names still counts.
        /// </summary>
        private bool controlloPresenzaNodiModello(XElement dichiarazione)
        {
            if (dichiarazione.Element("Modello") == null)
                return false;
            else
            {
                if (dichiarazione.Element("Modello").Element("ACC_AS_PS") == null && dichiarazione.Element("Modello").Element("ICRIC") == null && dichiarazione.Element("Modello").Element("ICLAV") == null)
                    return false;
                else
                    return true;
            }
        }
    }
}
