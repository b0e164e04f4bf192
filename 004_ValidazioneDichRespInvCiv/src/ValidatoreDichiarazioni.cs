/*
 * Validates declaration XML files against an XSD schema embedded in the assembly and then runs
 * semantic checks. It writes one text report per file under Controllo\Esito, and for files without
 * blocking errors it builds a compressed package with a header and tail under Controllo\Trasm.
 * Both constructors load the schema into shared XmlReaderSettings. The validation event handler on
 * those settings raises statoValidazione and adds notices through Utility under
 * chiaveDichiarazione, which the reading loop updates as it meets Fornitore and Stringa elements.
 * Valida and ValidaSingoloFile follow the same order: reset the state, create an empty report,
 * read through the validating reader, run semantic checks only if the state is still Valido, then
 * branch on the final state to package, report and move the input to Elab or ElabConErrori.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using System.Collections;
using System.Reflection;
using System.Collections.Generic;

namespace ValidazioneDichRespInvCiv
{
    /// <summary>
    /// The reading loop and the validation event handler share one set of instance fields: the
    /// reader, the current key, the state and the report path. Each field describes only the file
    /// being read at that moment, so one instance works on one file at a time.
    /// </summary>
    public class ValidatoreDichiarazioni
    {
        /// <summary>
        /// Written at the start of each package, in front of the length and text of the encrypted
        /// header; see generaPacchetto.
        /// </summary>
        private string head = "<###>";
        /// <summary>
        /// Passed to HeadAndTailMaker as the tail of each package.
        /// </summary>
        private string tail = "<#+#>";

        /// <summary>
        /// The validation event handler raises this during reading. Every entry point resets it
        /// before a new file or string.
        /// </summary>
        private Utility.StatoValidazione statoValidazione = Utility.StatoValidazione.Valido;

        /// <summary>
        /// Code from the schema annotation of the current node, looked up through
        /// SchemaDichiarazioniInfo. The reading loop and the event handler both write it.
        /// </summary>
        private string appInfoErrore;
        /// <summary>
        /// Key that groups the notices in Utility's list. The loop sets it to "Fornitore" when it
        /// meets that element and to the trimmed content of a Stringa element. The handler sets it
        /// to "File XML" when it is blank on a pattern error that has no code.
        /// </summary>
        private string chiaveDichiarazione = string.Empty;
        /// <summary>
        /// Holds the last schema message from the handler. ValidaSingoloFile overwrites it with an
        /// outcome summary or appends exception text to it.
        /// </summary>
        private string erroreValidazione;
        /// <summary>
        /// Set by generaPacchetto and read by the success messages, so packaging must happen before
        /// those messages are built.
        /// </summary>
        private string pacchettoFullName;
        /// <summary>
        /// Always ends with a backslash when set by the path constructor. All Controllo subfolders
        /// are built from it.
        /// </summary>
        private string pathInput;

        /// <summary>
        /// Kept as a field so that the event handler can ask which node raised a validation event.
        /// </summary>
        private XmlReader reader;
        /// <summary>
        /// Shared by every reader this instance creates, so each reader validates against the same
        /// schema and reports to the same handler.
        /// </summary>
        private XmlReaderSettings settings;

        private Type dichiarazioni2015;

        private bool generaPacchetti;
        /// <summary>
        /// Path of the report for the file being processed. The handler records coded pattern
        /// errors only while this is not the empty string.
        /// </summary>
        public string responseFileName;

        /// <summary>
        /// Loads the schema but leaves pathInput unset, so only ValidaXMLStream, which touches no
        /// folders, works without it. Any exception while loading is swallowed and the object is
        /// still built; settings may then lack the schema or the handler.
        /// </summary>
        public ValidatoreDichiarazioni()
        {
            try
            {
                // The schema is read from a manifest resource of this assembly, not from disk.
                var _assembly = Assembly.GetExecutingAssembly();

                settings = new XmlReaderSettings();
                settings.ValidationType = ValidationType.Schema;

                // Also validates against schemas declared inside the document itself, alongside
                // the embedded one.
                settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;

                // The inner XmlReader reads the embedded XSD stream and adds it to the schema set
                // used by every validating reader.
                settings.Schemas.Add("", XmlReader.Create(_assembly.GetManifestResourceStream(string.Format(@"ValidazioneDichRespInvCiv.InvCiv_{0}_V1.xsd", 2025))));

                // With a handler attached, schema errors and warnings arrive as events instead of
                // throwing XmlSchemaValidationException, so reading goes on and every problem is
                // collected.
                settings.ValidationEventHandler += settings_ValidationEventHandler;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same schema setup as the parameterless constructor, but exceptions here propagate to the
        /// caller.
        /// </summary>
        public ValidatoreDichiarazioni(string pathInput)
        {
            // Adds the trailing separator so folder names can be concatenated, e.g. "data" becomes
            // "data\" and the report folder becomes "data\Controllo\Esito\". An empty string
            // throws here because index -1 is read.
            if (pathInput[pathInput.Length - 1] != '\\') pathInput += '\\';

            this.pathInput = pathInput;

            var _assembly = Assembly.GetExecutingAssembly();

            settings = new XmlReaderSettings();
            settings.ValidationType = ValidationType.Schema;

            settings.ValidationFlags |= XmlSchemaValidationFlags.ProcessInlineSchema;

            settings.Schemas.Add("", XmlReader.Create(_assembly.GetManifestResourceStream(string.Format(@"ValidazioneDichRespInvCiv.InvCiv_{0}_V1.xsd", 2025))));

            settings.ValidationEventHandler += settings_ValidationEventHandler;

            // Sets GeneraPacchetti, which the methods shown here do not check before packaging.
            GeneraPacchetti = true;
        }

        public Type Dichiarazioni2015
        {
            get => dichiarazioni2015;
            set => dichiarazioni2015 = value;
        }

        /// <summary>
        /// After ValidaSingoloFile this holds the outcome summary or error text. After the other
        /// methods it holds the last schema message, or empty if none was raised.
        /// </summary>
        public string ErroreValidazione
        {
            get
            {
                return erroreValidazione;
            }
        }

        public bool GeneraPacchetti
        {
            get => generaPacchetti;
            set => generaPacchetti = value;
        }

        /// <summary>
        /// Report path of the most recently processed file.
        /// </summary>
        public string ResponseFileName
        {
            get
            {
                return responseFileName;
            }
        }

        /// <summary>
        /// Processes every .xml file directly in pathInput. Per-file XML, IO and other exceptions
        /// are caught and written to that file's report, and the loop goes on to the next file.
        /// Files with an outcome are moved into Controllo subfolders, so a second run does not see
        /// them again.
        /// </summary>
        public void Valida()
        {
            erroreValidazione = string.Empty;
            // Reset once per run, while the per-file notice list is reset inside the loop.
            Utility.ListaNotifichePerPacchetto = new Hashtable();

            // Extensions are compared after trimming and lowering, so "a.XML" is included and
            // "a.xml.bak" is not. Only the top folder is listed, not subfolders.
            var files = Directory.GetFiles(pathInput).Where(f => Path.GetExtension(f).Trim().ToLower() == ".xml").ToArray();

            string responseFileNameOld = pathInput + @"Controllo\Esito\";
            string destinationPath = pathInput + @"Controllo\Elab\";
            string destinationPathError = pathInput + @"Controllo\ElabConErrori\";
            ValidatoreSemantico validaSemantico;
            string responseMessage = string.Empty;
            // The three output folders are created before the loop, so copying and report writing
            // can assume they exist.
            if (!Directory.Exists(responseFileNameOld)) Directory.CreateDirectory(responseFileNameOld);
            if (!Directory.Exists(destinationPath)) Directory.CreateDirectory(destinationPath);
            if (!Directory.Exists(destinationPathError)) Directory.CreateDirectory(destinationPathError);
            foreach (string item in files)
            {
                responseMessage = string.Empty;
                // Stays 0 until the Pacchetto element's AnnoCampagna attribute is read. It is then
                // passed to generaPacchetto.
                int annoCampagna = 0;
                // Reset for each file, because the event handler only ever raises the state and
                // adds notices to the current list under the current key.
                statoValidazione = Utility.StatoValidazione.Valido;
                chiaveDichiarazione = string.Empty;
                Utility.NomePacchettoInElaborazione = Path.GetFileNameWithoutExtension(item);
                // A fresh table for each file, so a report lists only that file's notices.
                Utility.ListaNotificheValidazione = new Hashtable();
                // For input "data\a.xml" the report is "data\Controllo\Esito\a.txt".
                responseFileName = responseFileNameOld + Path.GetFileNameWithoutExtension(item) + ".txt";
                // Creates the report empty, or truncates an existing one, so a report file exists
                // even if validation stops before anything is written.
                createFile(responseFileName);

                // Built outside the try, so an exception from this constructor ends the whole run
                // instead of being reported for this file.
                validaSemantico = new ValidatoreSemantico(item);
                appInfoErrore = string.Empty;

                // True only while the reading loop runs. The generic catch uses it to add the
                // current key and node name to the report.
                bool pacchettoInElaborazione = false;

                try
                {
                    // Every Read on this reader validates, so handler events for a node fire while
                    // the loop is at that node.
                    this.reader = XmlReader.Create(item, this.settings);
                    pacchettoInElaborazione = true;

                    while (this.reader.Read())
                    {
                        if ((string.IsNullOrEmpty(SchemaDichiarazioniInfo.GetAppInfoErrore(this.reader))) && this.reader.NodeType == XmlNodeType.EndElement)
                        {
                            appInfoErrore = SchemaDichiarazioniInfo.GetAppInfoErrore(this.reader);

                            if (!string.IsNullOrEmpty(appInfoErrore))
                                appInfoErrore = appInfoErrore.Trim();
                        }

                        // Convert.ToInt32 of a missing attribute gives 0, so the attribute is
                        // tried again at the next Pacchetto node. A non-numeric value throws
                        // FormatException and goes to the generic catch.
                        if (this.reader.LocalName == "Pacchetto" && annoCampagna == 0)
                            annoCampagna = Convert.ToInt32(this.reader.GetAttribute("AnnoCampagna"));
                        else if (this.reader.LocalName == "Fornitore")
                            chiaveDichiarazione = this.reader.LocalName;
                        else if (this.reader.LocalName == "Stringa")
                        {
                            // ReadInnerXml moves the reader past the whole Stringa element, and
                            // any markup inside it becomes part of the key. Content " ABC "
                            // becomes key "ABC" after trimming.
                            chiaveDichiarazione = this.reader.ReadInnerXml();

                            if (!string.IsNullOrEmpty(chiaveDichiarazione))
                                chiaveDichiarazione = chiaveDichiarazione.Trim();
                        }
                    }

                    // Reading is finished, so later exceptions no longer name a node in the
                    // report.
                    pacchettoInElaborazione = false;

                    // Closed here so the file is released before semantic checks, packaging,
                    // copying and deletion.
                    this.reader.Close();

                    // Semantic checks run only when the schema pass raised no event. Otherwise the
                    // schema result alone decides the outcome.
                    if (this.statoValidazione == Utility.StatoValidazione.Valido)
                        this.statoValidazione = validaSemantico.Valida();

                    switch (this.statoValidazione)
                    {
                        case Utility.StatoValidazione.Valido:
                            // Must run before the message is built, because it sets
                            // pacchettoFullName. If packaging fails it throws, so no success is
                            // reported and the file stays in the input folder.
                            generaPacchetto(item, annoCampagna);

                            // The package path is shown in full, built from pacchettoFullName,
                            // which generaPacchetto has just set.
                            responseMessage += "00 | Esito Corretto" + Environment.NewLine + "Nessun Errore e Nessun Warning" + Environment.NewLine
                                + Environment.NewLine + "Il file è stato salvato correttamente nel percorso: " + Path.GetFullPath(this.pacchettoFullName)
                                + Environment.NewLine + Environment.NewLine;
                            // Copy with overwrite replaces any earlier file of the same name in
                            // Elab. The original is then deleted.
                            File.Copy(item, destinationPath + Path.GetFileName(item), true);
                            // cancellare file iniziale
                            File.Delete(item);
                            break;

                        // Groups are written in Hashtable key order, which is not defined, so the
                        // order of sections can vary between runs.
                        case Utility.StatoValidazione.ErroriBloccanti:
                            responseMessage += "Sono stati riscontrati Errori Bloccanti:" + Environment.NewLine + Environment.NewLine;

                            foreach (string chiave in Utility.ListaNotificheValidazione.Keys)
                            {
                                // For key "K" with messages "E1" and "E2" this branch writes "K",
                                // then "   E1" and "   E2" each on a new line, then a line break.
                                var nomeFoglioExcel = chiave;

                                responseMessage += nomeFoglioExcel;

                                // The empty key holds the general entries the handler adds for
                                // non-pattern errors. They are written flush left, one per line.
                                if (nomeFoglioExcel != string.Empty)
                                {
                                    foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                    {
                                        var notificaErrore = messaggio;

                                        responseMessage += Environment.NewLine + "   " + notificaErrore;
                                    }

                                    responseMessage += Environment.NewLine;
                                }
                                else
                                {
                                    foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                    {
                                        var notificaErrore = messaggio;

                                        // The header above already makes the message non-empty, so
                                        // each message is appended on a new line.
                                        if (responseMessage.Trim().Length > 0)
                                            responseMessage += Environment.NewLine + notificaErrore;
                                        else
                                            responseMessage = notificaErrore;
                                    }
                                }
                            }

                            // Blocking errors: no package is built and the input goes to
                            // ElabConErrori.
                            File.Copy(item, destinationPathError + Path.GetFileName(item), true);
                            // cancellare file iniziale
                            File.Delete(item);
                            break;

                        case Utility.StatoValidazione.ErroriNonBloccanti:

                            // Warnings are collected first, while the Valido case has none to
                            // collect.
                            var warning = string.Empty;

                            foreach (string chiave in Utility.ListaNotificheValidazione.Keys)
                            {
                                var nomeFoglioExcel = chiave;

                                warning += nomeFoglioExcel;

                                // Every key, including the empty one, gets its messages indented
                                // here.
                                foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                {
                                    var notificaErrore = messaggio;

                                    warning += Environment.NewLine + "   " + notificaErrore;
                                }

                                warning += Environment.NewLine;
                            }

                            // Packaging happens even though warnings exist. If it throws, the
                            // generic catch replaces this report with the exception text.
                            generaPacchetto(item, annoCampagna);

                            responseMessage += "00 | Esito Corretto" + Environment.NewLine + "Nessun Errore Bloccante" + Environment.NewLine
                                + Environment.NewLine + "Il file è stato salvato correttamente nel percorso: " + Path.GetFullPath(this.pacchettoFullName)
                                + Environment.NewLine + Environment.NewLine + "Di seguito vengono riportati i Warning riscontrati:" + Environment.NewLine + Environment.NewLine + warning;
                            File.Copy(item, destinationPath + Path.GetFileName(item), true);
                            // cancellare file iniziale
                            File.Delete(item);
                            break;

                        // As with blocking errors alone, no package is built and the file goes to
                        // ElabConErrori.
                        case Utility.StatoValidazione.ErroriBloccantiENonBloccanti:

                            responseMessage += "Sono stati riscontrati Errori Bloccanti e Warning:" + Environment.NewLine + Environment.NewLine;

                            foreach (string chiave in Utility.ListaNotificheValidazione.Keys)
                            {
                                var nomeFoglioExcel = chiave;

                                responseMessage += nomeFoglioExcel;

                                if (nomeFoglioExcel != string.Empty)
                                {
                                    foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                    {
                                        var notificaErrore = messaggio;

                                        responseMessage += Environment.NewLine + "   " + notificaErrore;
                                    }

                                    responseMessage += Environment.NewLine;
                                }
                                else
                                {
                                    foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                    {
                                        var notificaErrore = messaggio;

                                        if (responseMessage.Trim().Length > 0)
                                            responseMessage += Environment.NewLine + notificaErrore;
                                        else
                                            responseMessage = notificaErrore;
                                    }
                                }
                            }

                            File.Copy(item, destinationPathError + Path.GetFileName(item), true);
                            // cancellare file iniziale
                            File.Delete(item);
                            break;
                    }

                    // Overwrites the empty report created above.
                    var responseWriter = new StreamWriter(responseFileName);
                    using (responseWriter)
                    {
                        responseWriter.Write(responseMessage);
                        responseWriter.Close();
                    }
                }
                catch (XmlException ex)
                {
                    // Raised for XML that is not well formed. Schema violations arrive through the
                    // handler instead.
                    responseMessage = "Il file '" + Path.GetFullPath(item) + "' presenta errori nella struttura Xml.";

                    var responseWriter = new StreamWriter(responseFileName);
                    using (responseWriter)
                    {
                        responseWriter.Write(responseMessage + Environment.NewLine + ex.Message);
                        responseWriter.Close();
                    }

                    // Also recorded as an X30 notice under key "XML-File" in Utility's list.
                    Utility.AggiungiErrore("XML-File", "X30" + " | " + responseMessage, '£', 0);

                    // The reader still holds the file open, so it is closed before the file moves.
                    this.reader.Close();
                    // spostare file iniziale
                    File.Copy(item, destinationPathError + Path.GetFileName(item), true);
                    // cancellare file iniziale
                    File.Delete(item);
                }
                catch (IOException ex)
                {
                    // The report holds only the exception message. This handler does not copy or
                    // delete the input.
                    var responseWriter = new StreamWriter(responseFileName);
                    using (responseWriter)
                    {
                        responseWriter.Write(ex.Message);
                        responseWriter.Close();
                    }
                }
                catch (Exception ex)
                {
                    // The message names the last key read, which may be empty if the failure came
                    // before any Fornitore or Stringa element.
                    responseMessage = "Si sono verificati dei problemi imprevisti durante la validazione del file. Chiave: " + chiaveDichiarazione + "";

                    var responseWriter = new StreamWriter(responseFileName);
                    using (responseWriter)
                    {
                        responseWriter.Write(responseMessage + Environment.NewLine + ex.Message);

                        // Node details are added only when the failure happened while the file was
                        // still being read.
                        if (pacchettoInElaborazione)
                        {
                            if (!string.IsNullOrEmpty(chiaveDichiarazione))
                            {
                                responseWriter.Write(Environment.NewLine + "L'elemento " + chiaveDichiarazione + " presenta delle anomalie ");

                                if (this.reader != null)
                                {
                                    responseWriter.Write("nel nodo " + this.reader.LocalName + ". ");
                                }
                            }

                            responseWriter.Write(Environment.NewLine);
                        }

                        responseWriter.Close();
                    }
                }
                finally
                {
                    // reader is assigned in every path that reaches this block except a throw from
                    // XmlReader.Create itself, where the reader from the previous file, if any, is
                    // closed again.
                    if (this.reader != null)
                        this.reader.Close();
                }
            }
        }

        /// <summary>
        /// Validates one file and returns the final state name, e.g. "ErroriNonBloccanti". It
        /// returns an empty string if the semantic validator cannot be built. An XmlException is
        /// rethrown after the report is written, while IO and other exceptions are caught and the
        /// state reached so far is returned. Unlike Valida, the report starts with a version header
        /// and erroreValidazione receives an outcome summary.
        /// </summary>
        public string ValidaSingoloFile(string fullFileName)
        {
            erroreValidazione = string.Empty;
            Utility.ListaNotifichePerPacchetto = new Hashtable();
            chiaveDichiarazione = string.Empty;
            string responseFileNameOld = pathInput + @"Controllo\Esito\";
            string destinationPath = pathInput + @"Controllo\Elab\";
            string destinationPathError = pathInput + @"Controllo\ElabConErrori\";
            // Trasm is created here as well, although generaPacchetto also creates it when needed.
            string destinationPathDownload = pathInput + @"Controllo\Trasm\";
            int annoCampagna = 0;
            ValidatoreSemantico validaSemantico;
            string responseMessage = string.Empty;


            string intestazioneMessaggio = "Dichiarazioni di responsabilità (2025) - vers. " + Assembly.GetCallingAssembly().GetName().Version.Major.ToString() + " - rev. " + Assembly.GetCallingAssembly().GetName().Version.Revision.ToString() + " - build " + Assembly.GetCallingAssembly().GetName().Version.Build.ToString() + " (Validatore - vers. " + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + " - rev. " + Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString() + " - build " + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + ")" + Environment.NewLine + Environment.NewLine;

            bool pacchettoInElaborazione = false;

            if (!Directory.Exists(responseFileNameOld)) Directory.CreateDirectory(responseFileNameOld);
            if (!Directory.Exists(destinationPath)) Directory.CreateDirectory(destinationPath);
            if (!Directory.Exists(destinationPathError)) Directory.CreateDirectory(destinationPathError);
            if (!Directory.Exists(destinationPathDownload)) Directory.CreateDirectory(destinationPathDownload);

            // Reset before reading because the handler only raises the state, never lowers it.
            statoValidazione = Utility.StatoValidazione.Valido;
            Utility.NomePacchettoInElaborazione = Path.GetFileNameWithoutExtension(fullFileName);
            Utility.ListaNotificheValidazione = new Hashtable();
            responseFileName = responseFileNameOld + Path.GetFileNameWithoutExtension(fullFileName) + ".txt";
            createFile(responseFileName);

            try
            {
                // On failure the method returns before any reading, leaving the empty report and
                // the input file where they are.
                validaSemantico = new ValidatoreSemantico(fullFileName);
            }
            catch (Exception)
            {
                return string.Empty;
            }

            appInfoErrore = string.Empty;
            try
            {
                // Stored in the field so the handler can look up annotation codes for the node
                // being read.
                this.reader = XmlReader.Create(fullFileName, this.settings);
                pacchettoInElaborazione = true;

                while (this.reader.Read())
                {
                    if ((string.IsNullOrEmpty(SchemaDichiarazioniInfo.GetAppInfoErrore(this.reader))) && this.reader.NodeType == XmlNodeType.EndElement)
                    {
                        appInfoErrore = SchemaDichiarazioniInfo.GetAppInfoErrore(this.reader);

                        if (!string.IsNullOrEmpty(appInfoErrore))
                            appInfoErrore = appInfoErrore.Trim();
                    }

                    // Same key and attribute tracking as in Valida, so notices are grouped the
                    // same way.
                    if (this.reader.LocalName == "Pacchetto" && annoCampagna == 0)
                        annoCampagna = Convert.ToInt32(this.reader.GetAttribute("AnnoCampagna"));
                    else if (this.reader.LocalName == "Fornitore")
                        chiaveDichiarazione = this.reader.LocalName;
                    else if (this.reader.LocalName == "Stringa")
                    {
                        chiaveDichiarazione = this.reader.ReadInnerXml();

                        if (!string.IsNullOrEmpty(chiaveDichiarazione))
                            chiaveDichiarazione = chiaveDichiarazione.Trim();
                    }
                }

                pacchettoInElaborazione = false;

                // Closed before copying and deleting the file, which needs the handle released.
                this.reader.Close();

                // As in Valida, semantic checks run only when the schema pass left the state
                // Valido. Otherwise the schema result decides the outcome.
                if (this.statoValidazione == Utility.StatoValidazione.Valido)
                    this.statoValidazione = validaSemantico.Valida();

                switch (this.statoValidazione)
                {
                    case Utility.StatoValidazione.Valido:
                        // Must come before the message, which reads pacchettoFullName set here.
                        generaPacchetto(fullFileName, annoCampagna);

                        responseMessage += "00 | Esito Corretto" + Environment.NewLine + "Nessun Errore e Nessun Warning" + Environment.NewLine
                            + Environment.NewLine + "Il file è stato salvato correttamente nel percorso: " + Path.GetFullPath(this.pacchettoFullName)
                            + Environment.NewLine + Environment.NewLine;
                        // Copy only; deletion happens once after the switch, for every outcome.
                        File.Copy(fullFileName, destinationPath + Path.GetFileName(fullFileName), true);
                        break;

                    case Utility.StatoValidazione.ErroriBloccanti:
                        responseMessage += "Sono stati riscontrati Errori Bloccanti:" + Environment.NewLine + Environment.NewLine;

                        foreach (string chiave in Utility.ListaNotificheValidazione.Keys)
                        {
                            var nomeFoglioExcel = chiave;

                            responseMessage += nomeFoglioExcel;

                            if (nomeFoglioExcel != string.Empty)
                            {
                                foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                {
                                    var notificaErrore = messaggio;

                                    // Unlike Valida, each message ends with its own line break, so
                                    // "K" with "E1" gives "K", then "   E1" on a new line,
                                    // followed by a line break.
                                    responseMessage += Environment.NewLine + "   " + notificaErrore + Environment.NewLine;
                                }
                            }
                            else
                            {
                                foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                {
                                    var notificaErrore = messaggio;

                                    if (responseMessage.Trim().Length > 0)
                                        responseMessage += Environment.NewLine + notificaErrore;
                                    else
                                        responseMessage = notificaErrore;
                                }
                            }
                        }

                        // Replaces any schema message, so callers reading ErroreValidazione see a
                        // short outcome summary.
                        erroreValidazione = "SONO STATI RISCONTRATI ERRORI BLOCCANTI";

                        File.Copy(fullFileName, destinationPathError + Path.GetFileName(fullFileName), true);
                        break;

                    case Utility.StatoValidazione.ErroriNonBloccanti:

                        var warning = string.Empty;

                        foreach (string chiave in Utility.ListaNotificheValidazione.Keys)
                        {
                            var nomeFoglioExcel = chiave;

                            warning += nomeFoglioExcel;

                            foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                            {
                                var notificaErrore = messaggio;

                                // No special case for the empty key here: all groups are indented
                                // alike.
                                warning += Environment.NewLine + "   " + notificaErrore + Environment.NewLine;
                            }
                        }

                        // Packaged despite warnings. A failure throws into the generic catch
                        // below.
                        generaPacchetto(fullFileName, annoCampagna);

                        responseMessage += "00 | Esito Corretto" + Environment.NewLine + "Nessun Errore Bloccante" + Environment.NewLine
                            + Environment.NewLine + "Il file è stato salvato correttamente nel percorso: " + Path.GetFullPath(this.pacchettoFullName)
                            + Environment.NewLine + Environment.NewLine + "Di seguito vengono riportati i Warning riscontrati:" + Environment.NewLine + Environment.NewLine + warning;

                        // Summary for callers; the package is still built and the file goes to
                        // Elab.
                        erroreValidazione = "SONO STATI RISCONTRATI WARNINGS - NON BLOCCANTI";
                        File.Copy(fullFileName, destinationPath + Path.GetFileName(fullFileName), true);
                        break;

                    case Utility.StatoValidazione.ErroriBloccantiENonBloccanti:

                        responseMessage += "Sono stati riscontrati Errori Bloccanti e Warning:" + Environment.NewLine + Environment.NewLine;

                        foreach (string chiave in Utility.ListaNotificheValidazione.Keys)
                        {
                            var nomeFoglioExcel = chiave;

                            responseMessage += nomeFoglioExcel;

                            if (nomeFoglioExcel != string.Empty)
                            {
                                foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                {
                                    var notificaErrore = messaggio;

                                    responseMessage += Environment.NewLine + "   " + notificaErrore + Environment.NewLine;
                                }
                            }
                            else
                            {
                                foreach (var messaggio in ((List<string>)Utility.ListaNotificheValidazione[chiave]).ToList())
                                {
                                    var notificaErrore = messaggio;

                                    if (responseMessage.Trim().Length > 0)
                                        responseMessage += Environment.NewLine + notificaErrore;
                                    else
                                        responseMessage = notificaErrore;
                                }
                            }
                        }

                        // Blocking errors and warnings together: no package, and the file goes to
                        // ElabConErrori.
                        erroreValidazione = "SONO STATI RISCONTRATI ERRORI BLOCCANTI E WARNINGS";

                        File.Copy(fullFileName, destinationPathError + Path.GetFileName(fullFileName), true);
                        break;
                }

                // The input file is removed once it was copied to Elab or ElabConErrori above.
                File.Delete(fullFileName);

                // The header goes only into successful or validated reports, not into the
                // exception reports below.
                var responseWriter = new StreamWriter(responseFileName);
                using (responseWriter)
                {
                    responseWriter.Write(intestazioneMessaggio + responseMessage);
                    responseWriter.Close();
                }
            }
            catch (XmlException ex)
            {
                // Written when the XML is not well formed. The input file is neither moved nor
                // deleted here.
                responseMessage = "Il file '" + Path.GetFullPath(fullFileName) + "' presenta errori nella struttura Xml.";

                var responseWriter = new StreamWriter(responseFileName);
                using (responseWriter)
                {
                    responseWriter.Write(responseMessage + Environment.NewLine + ex.Message);
                    responseWriter.Close();

                    // Appended, so a schema message recorded earlier by the handler stays in
                    // front.
                    erroreValidazione += responseMessage + Environment.NewLine + ex.Message;
                }

                // Same X30 notice as in Valida, under key "XML-File".
                Utility.AggiungiErrore("XML-File", "X30" + " | " + responseMessage, '£', 0);

                // Passed to the caller after the report is written; the finally block still closes
                // the reader.
                throw ex;
            }
            catch (IOException ex)
            {
                // Swallowed: the method goes on to return the state reached before the exception,
                // even if the file was not moved.
                var responseWriter = new StreamWriter(responseFileName);
                using (responseWriter)
                {
                    responseWriter.Write(ex.Message);
                    responseWriter.Close();

                    erroreValidazione += ex.Message;
                }
            }
            catch (Exception ex)
            {
                // Names the last key read; node details are added below only if reading was in
                // progress.
                responseMessage = "Si sono verificati dei problemi imprevisti durante la validazione del file. Chiave: " + chiaveDichiarazione + "";

                var responseWriter = new StreamWriter(responseFileName);
                using (responseWriter)
                {
                    responseWriter.Write(responseMessage + Environment.NewLine + ex.Message);

                    if (pacchettoInElaborazione)
                    {
                        if (!string.IsNullOrEmpty(chiaveDichiarazione))
                        {
                            responseWriter.Write(Environment.NewLine + "L'elemento " + chiaveDichiarazione + " presenta delle anomalie ");

                            if (this.reader != null)
                            {
                                responseWriter.Write("nel nodo " + this.reader.LocalName + ". ");
                            }
                        }

                        responseWriter.Write(Environment.NewLine);
                    }

                    responseWriter.Close();

                    // Appended after any schema message already held, followed by a line break.
                    erroreValidazione += responseMessage + Environment.NewLine;
                }
            }
            finally
            {
                // No reader yet when XmlReader.Create itself threw for the first file.
                if (this.reader != null)
                    this.reader.Close();
            }

            // Convert.ToString of the enum gives the member name, e.g. "Valido".
            return System.Convert.ToString(statoValidazione);
        }

        /// <summary>
        /// Writes a blocking-error report for errors produced outside this class, moves the input
        /// to ElabConErrori and deletes the original. The report path is returned through
        /// ResponseFileNameError before the report is written. Errori must hold at least one
        /// element, because its first element supplies the section title.
        /// </summary>
        public void GestioneEsitiControlloFileXml(List<Utility.ValidationError> Errori, string fullFileName, ref string ResponseFileNameError)
        {
            string responseFileNameOld = pathInput + @"Controllo\Esito\";
            string destinationPathError = pathInput + @"Controllo\ElabConErrori\";
            string responseMessage = string.Empty;

            // Same version header as ValidaSingoloFile, with the calling assembly first.
            string intestazioneMessaggio = "Dichiarazioni di responsabilità (2025) - vers. " + Assembly.GetCallingAssembly().GetName().Version.Major.ToString() + " - rev. " + Assembly.GetCallingAssembly().GetName().Version.Revision.ToString() + " - build " + Assembly.GetCallingAssembly().GetName().Version.Build.ToString() + " (Validatore - vers. " + Assembly.GetExecutingAssembly().GetName().Version.Major.ToString() + " - rev. " + Assembly.GetExecutingAssembly().GetName().Version.Revision.ToString() + " - build " + Assembly.GetExecutingAssembly().GetName().Version.Build.ToString() + ")" + Environment.NewLine + Environment.NewLine;

            if (!Directory.Exists(responseFileNameOld)) Directory.CreateDirectory(responseFileNameOld);
            if (!Directory.Exists(destinationPathError)) Directory.CreateDirectory(destinationPathError);

            Utility.NomePacchettoInElaborazione = Path.GetFileNameWithoutExtension(fullFileName);
            Utility.ListaNotificheValidazione = new Hashtable();
            responseFileName = responseFileNameOld + Path.GetFileNameWithoutExtension(fullFileName) + ".txt";
            // Set before the file is written, so the caller gets the path even if a later step
            // throws.
            ResponseFileNameError = responseFileName;
            // Created empty first, then overwritten by the writer at the end.
            createFile(responseFileName);

            responseMessage += "Validazione Schema:" + Environment.NewLine + Environment.NewLine + "Sono stati riscontrati Errori Bloccanti:" + Environment.NewLine + Environment.NewLine;
            // Only the first error's FieldName is used, as one title for all the messages below
            // it.
            responseMessage = responseMessage + Environment.NewLine + "   " + Errori[0].FieldName + Environment.NewLine;

            // Each error's message goes on its own indented line, separated by blank lines.
            foreach (var valerr in Errori.ToList())
            {
                responseMessage = responseMessage + Environment.NewLine + "   " + valerr.ErrorMessage + Environment.NewLine;
            }

            // Overwrites any file of the same name already in ElabConErrori.
            File.Copy(fullFileName, destinationPathError + Path.GetFileName(fullFileName), true);
            // cancellare file iniziale
            File.Delete(fullFileName);

            var responseWriter = new StreamWriter(responseFileName);
            using (responseWriter)
            {
                responseWriter.Write(intestazioneMessaggio + responseMessage);
                responseWriter.Close();
            }
        }

        /// <summary>
        /// Schema-checks an XML string without writing any files. Each call starts from the
        /// Valido state.
        /// </summary>
        public bool ValidaXMLStream(string xml)
        {
            try
            {
                // erroreValidazione will hold the last schema message, if any.
                erroreValidazione = string.Empty;
                statoValidazione = Utility.StatoValidazione.Valido;
                // The text goes through UTF-8 and back, so accented characters are kept.
                var asc = new UTF8Encoding();
                var encodeByte = asc.GetBytes(xml);
                xml = Encoding.UTF8.GetString(encodeByte);

                // Uses the same settings and handler, so notices go into Utility's current lists,
                // which this method does not reset.
                this.reader = XmlReader.Create(new StringReader(xml), this.settings);

                // Reading to the end is what drives validation; the handler records every event
                // along the way.
                while (this.reader.Read()) { }

                // Returns true only if no event was raised. A warning-coded pattern error also
                // gives false, because the state is then ErroriNonBloccanti.
                return statoValidazione == Utility.StatoValidazione.Valido;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so an XmlException from text that is not well formed reaches
                // the caller.
                throw;
            }
        }

        /// <summary>
        /// File.Create creates the file or truncates an existing one. Closing the handle at once
        /// lets a later StreamWriter open the same path.
        /// </summary>
        private void createFile(string fileName)
        {
            var sw = File.Create(fileName);
            sw.Close();
        }

        /// <summary>
        /// Compresses the file to a temporary .cmp in Trasm, then wraps it with the encrypted
        /// header and the tail into the final package named after the input file. On failure the
        /// exception text replaces the report contents and the exception is passed on, so the
        /// caller neither reports the file as packaged nor moves it.
        /// </summary>
        private void generaPacchetto(string filePath, int anno)
        {
            // Built from pathInput, so a packaging call needs the path constructor.
            var destinationPathDownload = pathInput + @"Controllo\Trasm\";
            // The temporary file name comes from the current time down to seconds.
            var dateTime = DateTime.Now.ToString("ddMMyyyy_hhmmss");
            var newFilePath = destinationPathDownload + dateTime + ".cmp";
            // Named after the input file plus Utility's extension constant, e.g. "data\a.xml"
            // becomes "data\Controllo\Trasm\a" followed by that extension.
            this.pacchettoFullName = destinationPathDownload + Path.GetFileNameWithoutExtension(filePath) + Utility.ESTENSIONE_FILE_ANNO_CORRENTE;
            if (!Directory.Exists(destinationPathDownload)) Directory.CreateDirectory(destinationPathDownload);
            string encriptedHeader, publicKeyHeader;
            try
            {
                // Compresses the validated input into the temporary .cmp file, which is the body
                // of the package.
                GZipCompressor.Compress(filePath, newFilePath);
                encriptedHeader = string.Empty;
                var _assembly = Assembly.GetExecutingAssembly();
                // The embedded resource is read as text, and that text is passed as the key to the
                // encryption call.
                var _textStreamReader = _assembly.GetManifestResourceStream(@"ValidazioneDichRespInvCiv.PublicKey.pfx");
                using (_textStreamReader)
                {
                    var textStreamReader = new StreamReader(_textStreamReader);
                    using (textStreamReader) { publicKeyHeader = textStreamReader.ReadToEnd(); }
                }

                // Encrypts a fixed marker text with a 1024-bit key size.
                encriptedHeader = AsymmetricEncryption.EncryptText(String.Format(@"ValidatoDaValidatore"), 1024, publicKeyHeader);
                // The header is head, then the encrypted text's length in characters, then the
                // text. For 150 characters it reads head followed by "150" and the text. The
                // compressed body follows, then tail.
                HeadAndTailMaker.AddHeaderTailFileStream(newFilePath, this.pacchettoFullName, String.Format("{0}{1}{2}", this.head, encriptedHeader.Length.ToString(), encriptedHeader), this.tail);
                // The temporary file is deleted only on success; after a failure it stays in
                // Trasm.
                File.Delete(newFilePath);
            }
            catch (Exception ex)
            {
                // Replaces the report contents with the exception message. Valida's and
                // ValidaSingoloFile's generic catch then rewrites the report with their own
                // message.
                var responseWriter = new StreamWriter(responseFileName);
                using (responseWriter)
                {
                    responseWriter.Write(ex.Message);
                    responseWriter.Close();
                }
                throw;
            }
        }

        private void settings_ValidationEventHandler(object sender, ValidationEventArgs args)
        {
            // Every event overwrites this, so only the last message is kept.
            erroreValidazione = args.Message;

            // Gestione speciale degli errori di Pattern
            if (args.Message.ToLower().Contains("pattern"))
            {
                // The code is looked up on the node that failed: an attribute, the end of an
                // element with content, or an empty element, which the reading loop has not
                // reached yet.
                appInfoErrore = SchemaDichiarazioniInfo.GetAppInfoErrore(this.reader);

                // A code was found in the schema annotation; its text decides whether the problem
                // counts as a warning.
                if (!string.IsNullOrEmpty(appInfoErrore))
                {
                    if (this.responseFileName != string.Empty)
                    {
                        var error = appInfoErrore;

                        // A code containing "W" is a warning unless a blocking error was already
                        // seen. Codes "W1" then "E2" move the state Valido, then
                        // ErroriNonBloccanti, then ErroriBloccanti; "E2" then "W1" leaves it
                        // ErroriBloccanti.
                        if (error.Contains("W") && this.statoValidazione != Utility.StatoValidazione.ErroriBloccanti)
                        {
                            this.statoValidazione = Utility.StatoValidazione.ErroriNonBloccanti;
                        }
                        else
                        {
                            this.statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                        }

                        // The code itself, not the schema message, is recorded under the current
                        // key.
                        Utility.AggiungiErrore(this.chiaveDichiarazione, this.appInfoErrore, '£', 0);
                    }
                }
                else
                {
                    // The default key stays for the rest of the file, since it is reset only when
                    // the next file starts.
                    if (chiaveDichiarazione.Trim() == "")
                    {
                        chiaveDichiarazione = "File XML";
                    }

                    // Without a code, the raw schema message is recorded and the error counts as
                    // blocking.
                    this.appInfoErrore = args.Message;
                    this.statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                    Utility.AggiungiErrore(this.chiaveDichiarazione, this.appInfoErrore, '£', 0);
                }
            }
            else
            {
                // gestione speciale non cura Severity = Error o Warning
                if (this.statoValidazione != Utility.StatoValidazione.ErroriBloccanti)
                {
                    // A general heading under the empty key, added only if the state was not
                    // already blocking, so normally once per file.
                    Utility.AggiungiErrore(string.Empty, "Documento XML non conforme allo schema ", '£', 0);
                    Utility.AggiungiErrore(string.Empty, "\r\n", '£', 0);
                }

                // Every non-pattern event is blocking, whatever its severity.
                this.statoValidazione = Utility.StatoValidazione.ErroriBloccanti;
                // Looked up on the node that raised the event, to put its code in front of the
                // message when there is one.
                var error = SchemaDichiarazioniInfo.GetAppInfoErrore(this.reader);

                if (!string.IsNullOrEmpty(error))
                {
                    // Recorded as "code - message" under the current key, followed by a separating
                    // line break under the empty key.
                    Utility.AggiungiErrore(this.chiaveDichiarazione, error.ToString().Trim() + " - " + args.Message, '£', 0);
                    Utility.AggiungiErrore(string.Empty, "\r\n", '£', 0);
                }
                else
                {
                    // No code: the plain schema message is recorded under the current key.
                    Utility.AggiungiErrore(this.chiaveDichiarazione, args.Message, '£', 0);
                    Utility.AggiungiErrore(string.Empty, "\r\n", '£', 0);
                }
            }
        }
    }
}
