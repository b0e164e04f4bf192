using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DapperExtensions;
using System.Data.SqlServerCe;
using Dapper;
using System.Collections.ObjectModel;
using DichiarazioniOfflineWPF.Model;


namespace DichiarazioniOfflineWPF.DAL
{
    /// <summary>
    /// Every public method here implements IDichiarazioneDAL. Connection, GetCommand and
    /// GetIdentity come from BaseSqlServerCeDAL. Apart from the few InvalidOperationException cases
    /// mapped to false below, exceptions reach the caller.
    /// </summary>
    public class DichiarazioniSqlDAL<T> : BaseSqlServerCeDAL<T>, IDichiarazioneDAL
    {
        /// <summary>
        /// Runs cmdAcquisitoreExist and reads its single int: a value above 0 gives true and 0
        /// gives false. Single throws InvalidOperationException when the command yields no row or
        /// more than one row. That exception, and any other InvalidOperationException raised here,
        /// is reported as false.
        /// </summary>
        public bool AcquisitoreExist()
        {
            bool ret = false;

            try
            {
                var l =SqlMapper.Query<int>(this.Connection, this.GetCommand("cmdAcquisitoreExist"));
                if (l.Single<int>() > 0)
                    ret = true;
            }
            catch (System.InvalidOperationException)
            {
                ret = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Returns the first row of cmdAcquisitoreGet mapped to Acquisitore, or null when the
        /// command yields none, so callers must handle null.
        /// </summary>
        public Acquisitore AcquisitoreGet()
        {
            var l = SqlMapper.Query<Acquisitore>(this.Connection, this.GetCommand("cmdAcquisitoreGet"));
            var ret = l.FirstOrDefault<Acquisitore>();
            return ret;
        }
        /// <summary>
        /// Replaces the stored acquirer: cmdAcquisitoreDelete runs with no parameters, then
        /// cmdAcquisitoreInsert runs with four fields of item. Returns true when the insert
        /// affected at least one row.
        /// </summary>
        public bool AcquisitoreInsert(Acquisitore item)
        {
            bool ret = false;

            try
            {
                // Delete and insert run in one transaction, so a failed insert leaves the
                // earlier acquirer in place.
                using (var transazione = this.Connection.BeginTransaction())
                {
                    // Each Execute receives the transaction explicitly. Dapper attaches it to its
                    // command, so both statements belong to the same unit of work.
                    SqlMapper.Execute(this.Connection, this.GetCommand("cmdAcquisitoreDelete"), null, transazione);
                    var ris = SqlMapper.Execute(this.Connection, this.GetCommand("cmdAcquisitoreInsert"),
                                    new {CodiceFiscale=item.CodiceFiscale,Nome=item.Nome,Cognome=item.Cognome,DataNascita=item.DataNascita }, transazione);
                    // Execute returns the number of rows affected, and any positive count means
                    // the new acquirer was stored.
                    if (ris > 0)
                        ret = true;
                    // Commit does not depend on ris: if the insert affected no rows, the delete is
                    // still committed and the method returns false with no acquirer left.
                    transazione.Commit();
                }
            }
            catch (System.InvalidOperationException)
            {
                // An InvalidOperationException from BeginTransaction, the commands or Commit
                // becomes false, after the using block has disposed the uncommitted transaction.
                // Other exceptions are rethrown.
                ret = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret; 
        }
        #region "AnagraficaFornitore"
        /// <summary>
        /// Same pattern as AcquisitoreExist over the supplier registry. A single positive int means
        /// a supplier is stored; no row, several rows or any other InvalidOperationException give
        /// false.
        /// </summary>
        public bool AnagraficaFornitoreExist()
        {
            bool ret = false;

            try
            {
                var l = SqlMapper.Query<int>(this.Connection, this.GetCommand("cmdAnagrficaFornitoreExist"));
                if (l.Single<int>() > 0)
                    ret = true;
            }
            catch (System.InvalidOperationException)
            {
                ret = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Loads the single supplier with its address and contact in one query. Returns null when
        /// the command yields no row, because FirstOrDefault replaces the instance created above.
        /// </summary>
        public AnagraficaFornitore AnagraficaFornitoreGet()
        {
            AnagraficaFornitore anagraficaFornitore = new AnagraficaFornitore();
            try
            {
                // Dapper splits each row at the columns Via, Provincia and Telefono. The columns
                // before Via fill AnagraficaFornitore, the columns from Via fill Indirizzo, from
                // Provincia StatoPVComune and from Telefono Contatto. The command must select them
                // in that order for the split to line up with the generic arguments.
                anagraficaFornitore = SqlMapper.Query<AnagraficaFornitore, Indirizzo, StatoPVComune, Contatto, AnagraficaFornitore>(
                    this.Connection, this.GetCommand("cmdAnagraficaFornitoreGet"),
                    (forn, ind, statopvcomune, cont) =>
                        {
                            // StatoPVComune hangs off the address rather than the supplier, so the
                            // address is assigned before the state is set on it.
                            forn.Indirizzo = ind;
                            forn.Indirizzo.StatoPVComune = statopvcomune;
                            forn.Contatto = cont;
                            return forn;
                        }, null, null, false, "Via, Provincia, Telefono").FirstOrDefault();
            }
            catch(Exception ex)
            {
                throw ex;
            }
            return anagraficaFornitore;
        }
        /// <summary>
        /// Flattens the supplier, its address, the address's StatoPVComune and its contact into one
        /// parameter set. All three nested objects must be set, otherwise reading them throws
        /// NullReferenceException, which is rethrown. Returns true when at least one row was
        /// inserted; an InvalidOperationException gives false.
        /// </summary>
        public bool AnagraficaFornitoreInsert(AnagraficaFornitore item)
        {
            bool ret = false;
            try
            {
                var ris = SqlMapper.Execute(this.Connection, this.GetCommand("cmdAnagraficaFornitoreInsert"),
                                new 
                                {
                                    IdTipoFornitore = item.IdTipoFornitore,
                                    IdTipoDomiciliazione = item.IdTipoDomiciliazione,
                                    IdTipoCFPIva = item.IdTipoCFPIva,
                                    CodFiscPIva = item.CodFiscPIva,
                                    UtentePeriferico = item.UtentePeriferico,
                                    Denominazione = item.Denominazione,
                                    Cognome = item.Cognome,
                                    Nome = item.Nome,
                                    Provincia = item.Indirizzo.StatoPVComune.Provincia,
                                    Comune = item.Indirizzo.StatoPVComune.Comune,
                                    Via = item.Indirizzo.Via,
                                    Cap = item.Indirizzo.Cap,
                                    Telefono = item.Contatto.Telefono,
                                    Cellulare = item.Contatto.Cellulare,
                                    Fax = item.Contatto.Fax,
                                    Email = item.Contatto.Email,
                                    Pec = item.Contatto.Pec,
                                    EmailConferma = item.Contatto.EmailConferma,
                                    PecConferma = item.Contatto.PecConferma
                                });
                // At least one inserted row gives true; a count of 0 gives false without an
                // exception.
                if (ris > 0)
                    ret = true;
            }
            catch (System.InvalidOperationException)
            {
                ret = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Takes the same parameters as AnagraficaFornitoreInsert plus the supplier's Id, with the
        /// same need for the nested objects to be set. An update that affects 0 rows gives false.
        /// </summary>
        public bool AnagraficaFornitoreUpdate(AnagraficaFornitore item)
        {
            bool ret = false;
            try
            {
                var ris = SqlMapper.Execute(this.Connection, this.GetCommand("cmdAnagraficaFornitoreUpdate"),
                                new
                                {
                                    Id = item.Id,
                                    IdTipoFornitore = item.IdTipoFornitore,
                                    IdTipoDomiciliazione = item.IdTipoDomiciliazione,
                                    IdTipoCFPIva = item.IdTipoCFPIva,
                                    CodFiscPIva = item.CodFiscPIva,
                                    UtentePeriferico = item.UtentePeriferico,
                                    Denominazione = item.Denominazione,
                                    Cognome = item.Cognome,
                                    Nome = item.Nome,
                                    Provincia = item.Indirizzo.StatoPVComune.Provincia,
                                    Comune = item.Indirizzo.StatoPVComune.Comune,
                                    Via = item.Indirizzo.Via,
                                    Cap = item.Indirizzo.Cap,
                                    Telefono = item.Contatto.Telefono,
                                    Cellulare = item.Contatto.Cellulare,
                                    Fax = item.Contatto.Fax,
                                    Email = item.Contatto.Email,
                                    Pec = item.Contatto.Pec,
                                    EmailConferma = item.Contatto.EmailConferma,
                                    PecConferma = item.Contatto.PecConferma            
                                });
                if (ris > 0)
                    ret = true;
            }
            catch (System.InvalidOperationException)
            {
                ret = false;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// Returns the first int of cmdCountDichiarazioni, or 0 when the command yields no row.
        /// </summary>
        public int CountDichiarazioni()
        {
            try
            {
                var ret = SqlMapper.Query<int>(this.Connection, this.GetCommand("cmdCountDichiarazioni")).FirstOrDefault<int>();
                return ret;
            }
            catch(Exception)
            {
                throw;
            }
        }
       
        /// <summary>
        /// Brings an existing database file up to the current schema and lookup data. Most steps
        /// first look for the state they produce and skip their change when they find it. Running
        /// this again therefore repeats only the unguarded ALTER COLUMN and the TipoPensione
        /// rename. A failing step stops the steps after it, and the ones already run stay applied
        /// because no transaction wraps them.
        /// </summary>
        public void DbUpgrade()
        {
            try
            {
                //Modifica campo Provincia in PeriodiRicoveriACC_AS_PS
                SqlMapper.Execute(this.Connection, "ALTER TABLE PeriodiRicoveriACC_AS_PS ALTER COLUMN Provincia nvarchar(2)");
                
                //Inserimento nuovi stati
                Stati stato = SqlMapper.Query<Stati>(this.Connection, "SELECT [Id],[Codice],[Descrizione] FROM [Stati] WHERE Codice = 'MV'").FirstOrDefault(); //Maldive
                // The state is inserted only when no row carries its Codice, so a second run finds
                // it and adds nothing.
                if (stato == null)
                    SqlMapper.Execute(this.Connection, "INSERT INTO [Stati] ([Codice],[Descrizione]) VALUES('MV','MALDIVE')");

                // Same check-then-insert as above for the second state code.
                stato = SqlMapper.Query<Stati>(this.Connection, "SELECT [Id],[Codice],[Descrizione] FROM [Stati] WHERE Codice = 'XK'").FirstOrDefault(); //Kosovo
                if (stato == null)
                    SqlMapper.Execute(this.Connection, "INSERT INTO [Stati] ([Codice],[Descrizione]) VALUES('XK','KOSOVO')");
                
                //Update [TipoInQualitaDi]
                BaseLookup qualita = SqlMapper.Query<BaseLookup>(this.Connection, "SELECT [Id],[Codice],[Descrizione] FROM [TipoInQualitaDi] WHERE Codice = 4 and Descrizione ='Genitore affidatario'").FirstOrDefault();
                // The four codes are rewritten only while 'Genitore affidatario' does not yet
                // carry Codice 4; once it does, the renumbering counts as done. Each UPDATE
                // matches by exact description, so a row whose text differs keeps its old code.
                if (qualita == null)
                {
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoInQualitaDi] SET [Codice] = 4 WHERE Descrizione = 'Genitore affidatario'");
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoInQualitaDi] SET [Codice] = 5 WHERE Descrizione = 'Tutore'");
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoInQualitaDi] SET [Codice] = 6 WHERE Descrizione = 'Amministratore di sostegno'");
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoInQualitaDi] SET [Codice] = 7 WHERE Descrizione = 'Curatore'");
                }

                //Update ICRIC_Frequenza
                string nomeTabella = "ICRIC_FREQUENZA";
                string nomeColonna = "FlagFreqScuoleNoObbligo";
                // Counts the rows of INFORMATION_SCHEMA.COLUMNS for the table and column, where 0
                // means the column is missing. The column is then added NOT NULL with DEFAULT (0),
                // so rows already in the table receive 0.
                int cntCol = SqlMapper.Query(Connection, string.Format("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{0}' AND COLUMN_NAME = '{1}'", nomeTabella, nomeColonna)).Count();
                if (cntCol == 0)
                {
                    SqlMapper.Execute(Connection, string.Format("ALTER TABLE {0} ADD {1} BIT NOT NULL DEFAULT (0) ", nomeTabella, nomeColonna));
                }
                // The same check for the start-date column, which is added as nullable DATETIME so
                // existing rows hold NULL.
                nomeColonna = "DataInizioFreqScuoleNoObbligo";
                cntCol = SqlMapper.Query(Connection, string.Format("SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{0}' AND COLUMN_NAME = '{1}'", nomeTabella, nomeColonna)).Count();
                if (cntCol == 0)
                {
                    SqlMapper.Execute(Connection, string.Format("ALTER TABLE {0} ADD {1} DATETIME NULL ", nomeTabella, nomeColonna));
                }
                // Finds frequency rows whose IdAnnoScolasticoCambioIstituto is 2 while
                // FlagEtaCompresa5_6_15_16 is 0, and sets that column to null. The UPDATE uses the
                // same two conditions, so the count only skips a statement that would change
                // nothing.
                int cntRec = SqlMapper.Query(Connection, string.Format("SELECT * FROM [ICRIC_Frequenza] WHERE [IdAnnoScolasticoCambioIstituto] = 2 and [FlagEtaCompresa5_6_15_16] = 0")).Count();
                if (cntRec > 0)
                {
                    SqlMapper.Execute(Connection, "UPDATE [ICRIC_Frequenza] SET [IdAnnoScolasticoCambioIstituto] = null WHERE [FlagEtaCompresa5_6_15_16] = 0 AND [IdAnnoScolasticoCambioIstituto] = 2");
                }
                //Modifico il TipoPresentatore case Familiare => Descrizione = 'Figlio'
                BaseLookup tipo = SqlMapper.Query<BaseLookup>(this.Connection, "SELECT [Id],[Codice],[Descrizione] FROM TipoPresentatore where id= 4 and upper(RTRIM(LTRIM(Descrizione))) = upper('Familiare')").FirstOrDefault();
                // The match on Id 4 trims and upper-cases the description, so spacing or case
                // differences still match. After the rename the query finds nothing and the update
                // is skipped.
                if (tipo != null)
                {
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoPresentatore] SET [Descrizione] = 'Figlio'  WHERE Id = 4");
                }
                //Modifico il [TipoSoggLegittimato] case = Id= 2 => Descrizione = 'Figlio'
                BaseLookup tipo1 = SqlMapper.Query<BaseLookup>(this.Connection, "SELECT [Id],[Codice],[Descrizione] FROM TipoSoggLegittimato where id= 2 and upper(RTRIM(LTRIM(Descrizione))) = upper('Figli')").FirstOrDefault();
                // Same pattern for Id 2 of TipoSoggLegittimato, which is renamed only while it
                // reads 'Figli' in any case or spacing.
                if (tipo1 != null)
                {
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoSoggLegittimato] SET [Descrizione] = 'Figlio'  WHERE Id = 2");
                }
                //Modifico il [TipoDocumento] case descrizioni diverse -> Descrizione = 'Patente', Descrizione = 'Passaporto'
                BaseLookup tipo2 = SqlMapper.Query<BaseLookup>(this.Connection, "SELECT [Id],[Codice],[Descrizione] FROM [TipoDocumento] Where Id = 2 and Descrizione ='Patente'").FirstOrDefault();
                // Runs while Id 2 reads 'Patente': the UPDATEs then set Id 3 to 'Patente' and Id 2
                // to 'Passaporto'. Afterwards Id 2 no longer reads 'Patente', so the pair runs
                // only once.
                if (tipo2 != null)
                {
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoDocumento] SET [Descrizione] = 'Patente'  WHERE Id = 3");
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoDocumento] SET [Descrizione] = 'Passaporto'  WHERE Id = 2");
                }
                // Clears HasConsenso on hospital-stay rows marked HasNotRicovero. The UPDATE
                // filters only on HasNotRicovero, but rows already at 0 do not change, so the
                // effect is limited to the rows counted.
                int cntInPassatoGratuito = SqlMapper.Query(Connection, "SELECT * FROM [RicoveriACC_AS_PS] WHERE HasNotRicovero = 1 and [HasConsenso] = 1").Count();
                if (cntInPassatoGratuito > 0)
                    SqlMapper.Execute(Connection, "UPDATE [RicoveriACC_AS_PS] SET [HasConsenso] = 0 WHERE HasNotRicovero = 1");
                // Drops CF_Operatore from Dichiarazioni only while INFORMATION_SCHEMA still lists
                // it, so the ALTER never runs against a missing column.
                int cInd = SqlMapper.Query(Connection, "SELECT column_name FROM information_schema.columns WHERE (column_name = 'CF_Operatore') AND (table_name = 'Dichiarazioni')").Count();
                if (cInd > 0)
                    SqlMapper.Execute(Connection, "ALTER TABLE Dichiarazioni DROP COLUMN CF_Operatore");
                //Modifico il TipoPensione case = Id= 1 => Descrizione = '044'
                BaseLookup tipo3 = SqlMapper.Query<BaseLookup>(this.Connection, "SELECT [Id] FROM TipoPensione where id = 1").FirstOrDefault();
                // Only the Id is selected because the check is for existence alone; the
                // description is rewritten on every run while row 1 exists.
                if (tipo3 != null)
                {
                    SqlMapper.Execute(this.Connection, "UPDATE [TipoPensione] SET [Descrizione] = '044' WHERE Id = 1");
                }
                
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        #region Ricerca

        /// <summary>
        /// Returns every row of cmdDichiarazioniRicerca that matches the filters that are set. A
        /// null or empty filter is not applied, so with all three unset every row comes back.
        /// </summary>
        public ObservableCollection<RicercaDichiarazioneResult> DichiarazioneRicerca(int? IdTipoModello, string CodiceFiscale, int? AnnoEmissione)
        {
            ObservableCollection<RicercaDichiarazioneResult> ret;
            try
            {
                DynamicParameters p = new DynamicParameters();
                // The fiscal code goes in as the @CodiceFiscale parameter. It is added under the
                // same test that makes FormatCommandDichRicerca write the placeholder, so text and
                // parameter always appear together. The other two filters are written into the
                // text as numbers.
                if (!string.IsNullOrEmpty(CodiceFiscale))
                    p.Add("CodiceFiscale", CodiceFiscale);
                // The materialised list is copied into an ObservableCollection; an empty result
                // gives an empty collection.
                ret = new ObservableCollection<RicercaDichiarazioneResult>(
                    SqlMapper.Query<RicercaDichiarazioneResult>(Connection, FormatCommandDichRicerca(IdTipoModello, CodiceFiscale, AnnoEmissione), p).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Appends a WHERE clause to cmdDichiarazioniRicerca, with one condition per filter that is
        /// set, joined by AND, so the named command has to end where a WHERE can follow. With
        /// IdTipoModello 3, no fiscal code and AnnoEmissione 2020 it yields the command followed by
        /// " WHERE IdTipoModello = 3 AND AnnoEmissione = '2020'". With no filter it returns the
        /// command unchanged.
        /// </summary>
        private string FormatCommandDichRicerca(int? IdTipoModello, string CodiceFiscale, int? AnnoEmissione)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(GetCommand("cmdDichiarazioniRicerca"));
                if (IdTipoModello.HasValue)
                 {
                    // When a fiscal code follows, the AND is written here already. The fiscal-code
                    // block below therefore adds WHERE only when no model filter opened the
                    // clause.
                    sb.Append(string.Format(" WHERE IdTipoModello = {0}", IdTipoModello.Value));
                    if (!string.IsNullOrEmpty(CodiceFiscale))
                        sb.Append(" AND ");
                 }
                if (!string.IsNullOrEmpty(CodiceFiscale))
                {
                    if (!IdTipoModello.HasValue)
                        sb.Append(" WHERE ");
                    sb.Append("Titolare.CodiceFiscale = @CodiceFiscale");
                }
                if (AnnoEmissione.HasValue)
                {
                    // The year opens the clause only when neither earlier filter did; otherwise it
                    // is joined with AND. The year is quoted as text, while IdTipoModello is not.
                    if (!IdTipoModello.HasValue && string.IsNullOrEmpty(CodiceFiscale))                    
                        sb.Append(" WHERE ");
                    else
                        sb.Append(" AND ");
                    sb.Append(string.Format("AnnoEmissione = '{0}'", AnnoEmissione.Value));
                }

                return sb.ToString();
            }
            catch(Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Builds the query for declarations of the given AnnoEmissione that carry no IdPackage
        /// yet, which is the set LoadDichToPack returns. Anno goes into the text as a number.
        /// </summary>
        private string FormatCommandLoadDichToPack(int Anno)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(GetCommand("cmdDichiarazioniRicerca"));
                sb.Append(string.Format(" WHERE IdPackage IS NULL AND AnnoEmissione = {0}", Anno));

                return sb.ToString();
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region packages
        /// <summary>
        /// Lists the declarations linked to IdPackage as search results, exposed as object in the
        /// returned collection. The id is written into the SQL text, and the anonymous parameter
        /// object carries the same value.
        /// </summary>
        public ObservableCollection<object> DichiarazioniPackageGet(int IdPackage)
        {
            ObservableCollection<object> ret;
            try
            {
                ObservableCollection<RicercaDichiarazioneResult> tmp = new ObservableCollection<RicercaDichiarazioneResult>(
                    SqlMapper.Query<RicercaDichiarazioneResult>(Connection,
                        string.Format("{0} WHERE IdPackage = {1}", GetCommand("cmdDichiarazioniRicerca"), IdPackage),
                        new { IdPackage = IdPackage }));

                ret = new ObservableCollection<object>(
                        tmp.ToList<object>());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Returns true when the first int of cmdExistingStringa for the given value is above 0. No
        /// row reads as 0 and so as false.
        /// </summary>
        public bool ExistingStringa(string stringa)
        {
            bool ret = false;
            try
            {
                DynamicParameters p = new DynamicParameters(new {Stringa = stringa});
                var l = 
                    SqlMapper.Query<int>(Connection, GetCommand("cmdExistingStringa"),p);

                ret =l.FirstOrDefault<int>() > 0;
            }
            catch (Exception)
            {
                throw;
            }
            return ret;
        }
        /// <summary>
        /// Carica Dichiarazioni non messi in package, 
        /// </summary>
        /// <returns></returns>
        public ObservableCollection<RicercaDichiarazioneResult> LoadDichToPack(int Anno)
        {
            ObservableCollection<RicercaDichiarazioneResult> ret;
            try
            {
                // The query text comes from FormatCommandLoadDichToPack; an empty result gives an
                // empty collection, not null.
                ret = new ObservableCollection<RicercaDichiarazioneResult>(
                    SqlMapper.Query<RicercaDichiarazioneResult>(Connection, FormatCommandLoadDichToPack(Anno)).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Returns all rows of cmdPackagesGet as Package objects; an empty table gives an empty
        /// collection.
        /// </summary>
        public ObservableCollection<Package> PackagesGet()
        {
            ObservableCollection<Package> ret;
            try
            {
                ret = new ObservableCollection<Package>(
                    SqlMapper.Query<Package>(this.Connection, GetCommand("cmdPackagesGet")).ToList());
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Unlocks a package and then the declarations that carry its id. Only a negative row count
        /// from the first command stops early with false. A count of 0, as for an id matching no
        /// row, still runs the second command and returns true.
        /// </summary>
        public bool UnlockPackage(int IdPackage)
        {
            try
            {
                var l = SqlMapper.Execute(this.Connection, this.GetCommand("cmdUnlockPackage"),
                    new DynamicParameters(new { Id = IdPackage }));

                if (l < 0)
                    return false;

                // The result of this second command is not checked, and the method returns true
                // whatever it reports.
                SqlMapper.Execute(this.Connection, this.GetCommand("cmdUnlockDichiarazioni"), new DynamicParameters(new { IdPackage = IdPackage }));
                

            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }
        /// <summary>
        /// Creates the package row, then writes its new id onto each declaration the package lists.
        /// If the package insert affects no rows, PackageInsert returns -1 and that value is
        /// written to the declarations. The return value comes from UpdateIdPackageDich alone.
        /// </summary>
        public bool UpdateDichAfterPackage(Package package)
        {
            bool ret = true;
            try
            {
                // PackageInsert must run first because the declarations receive the id it returns.
                int IdPackage = PackageInsert(package);
                ret = UpdateIdPackageDich(IdPackage,package);
            }
            catch (Exception)
            {
                throw;
            }
            return ret;
        }

        /// <summary>
        /// Writes the cancellation flag of one declaration. Only a negative row count gives false,
        /// so an id that matches no row still returns true.
        /// </summary>
        public bool UpdateDichFlagAnnullamento(int IdDichiarazione, bool annullamento)
        {
            try
            {
                if (SqlMapper.Execute(this.Connection, this.GetCommand("cmdUpdateFlagAnnullamentoDich"),
                      new DynamicParameters(new { IdDichiarazione = IdDichiarazione, FlagAnnullamento = annullamento })) < 0)
                    return false;        
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }
            #endregion
        #region ACC_AS_PS
        /// <summary>
        /// Residence records and the previous year's hospital stays are read for the year before
        /// AnnoCorrente, matching the year before the issue year used on insert; the current
        /// year's hospital stays are read at AnnoCorrente.
        /// </summary>
        public ACC_AS_PS ACC_AS_PS_Get(int IdDichiarazione, int AnnoCorrente)
        {
            ACC_AS_PS ret = new ACC_AS_PS();
            try
            {
                // Loads the ACC_AS_PS row with its pension details, acquirer and Stringa in one
                // query, split at Categoria, CodiceFiscale and StringaValue in that order. When
                // the command yields no row, ret is null.
                ret = SqlMapper.Query<ACC_AS_PS, EstremiPensione, Acquisitore, Stringa, ACC_AS_PS>(this.Connection, this.GetCommand("cmdACC_AS_PS_Get"),
                    (dic, estr, acq, str) =>
                        {
                            dic.EstremiPensione = estr;
                            dic.Acquisitore = acq;
                            dic.Stringa = str;
                            return dic;
                        }, new {Id=IdDichiarazione},null,false,"Categoria, CodiceFiscale, StringaValue").FirstOrDefault();
                // Recupero Base Dichiarazione
                this.BaseDichiarazioneGet(ret);
                // Runs before the null check below, because that check reads what this call
                // stored.
                this.SoggiornoItaACC_AS_PS_Get(ret, AnnoCorrente);
                // No Italian stay was saved for the year, which happens when foreign stays were
                // chosen at insert. The flag is then set to false and an empty address replaces
                // null, so code bound to it finds an object.
                if (ret.SoggiorniAnnoPrecedente.SoggiornoItalia == null)
                {
                    ret.SoggiorniAnnoPrecedente.IsSoggiornoItalia = false;
                    ret.SoggiorniAnnoPrecedente.SoggiornoItalia = new Indirizzo();
                }
                // Foreign stays and hospital stays are read for every ACC_AS_PS declaration,
                // whatever its IdTipoAS. RicoveriAC_ACC_AS_PS_Get leaves the defaults in place
                // when no row exists.
                this.SoggiorniEsteroACC_AS_PS_Get(ret, AnnoCorrente);
                this.RicoveriAC_ACC_AS_PS_Get(ret, AnnoCorrente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;

        }


        /// <summary>
        /// The base declaration is written first because its identity links every child row. Stays
        /// are saved under AnnoEmissione - 1, inside SoggiorniACC_AS_PSInsert. Hospital stays are
        /// saved only for AS types 2 and 4, the types whose stays DeleteRicoveriAS removes.
        /// </summary>
        public bool ACC_AS_PS_Insert(ACC_AS_PS item)
        {
            bool ret = true;
            int idDich = -1;

            try
            {
                idDich = this.BaseDichiarazioneInsert(item);
                this.SoggiorniACC_AS_PSInsert(item, item.Stringa.AnnoEmissione, idDich);
                if (item.Stringa.IdTipoAS == 2 || item.Stringa.IdTipoAS == 4)
                    this.RicoveriACC_AS_PS_Insert(item, idDich);
                // The model row is written last because it carries the base id. Its outcome alone
                // sets the return value; the results of the stay and hospital-stay inserts are not
                // checked.
                DynamicParameters p = new DynamicParameters(new {IdDichiarazione = idDich, FlagNoDichResidDich = item.FlagNoDichResidDichiarante});
                ret = this.Connection.Execute(this.GetCommand("cmdACC_AS_PS_Insert"), p) > 0;

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        #region AS_PS
        /// <summary>
        /// Writes one row per foreign stay, using the year already lowered by the caller; an empty
        /// collection writes nothing. Each stay needs its Indirizzo, StatoPVComune and Periodo set.
        /// </summary>
        private void SoggiorniEsteroInsert(ObservableCollection<SoggiornoEstero> soggiorni, int anno, int iddichiarazione)
        {
            try
            {
                foreach (var item in soggiorni)
                {
                    DynamicParameters p =
                        new DynamicParameters(
                            new
                            {
                                IdDichiarazine = iddichiarazione,
                                Anno = anno,
                                CodiceStato = item.Indirizzo.StatoPVComune.CodiceStato,
                                Provincia = item.Indirizzo.StatoPVComune.Provincia,
                                Comune = item.Indirizzo.StatoPVComune.Comune,
                                CittaEstero = item.Indirizzo.StatoPVComune.CittaEstero,
                                Via = item.Indirizzo.Via,
                                Cap = item.Indirizzo.Cap,
                                Dal = item.Periodo.Dal,
                                Al = item.Periodo.Al
                            });

                     this.Connection.Execute(this.GetCommand("cmdSoggiornoEsteroInsert"), p); 
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Reads the Italian stay of year Anno - 1, splitting each row at CodiceStato into
        /// Indirizzo and StatoPVComune. Without a row it stores null, which ACC_AS_PS_Get then
        /// replaces with an empty address.
        /// </summary>
        private void SoggiornoItaACC_AS_PS_Get(ACC_AS_PS ret, int Anno)
        {
            ret.SoggiorniAnnoPrecedente.SoggiornoItalia =
                SqlMapper.Query<Indirizzo, StatoPVComune, Indirizzo>(this.Connection,
                                this.GetCommand("cmdSoggItaACC_AS_PS_Get"), 
                                   (ind, statopvcomune) =>                                    
                                    {
                                        // Dapper can pass null for either part. The state is
                                        // attached only when both parts are present; otherwise the
                                        // address keeps the StatoPVComune it was built with.
                                        if(statopvcomune != null && ind != null)
                                            ind.StatoPVComune = statopvcomune;
                                        return ind;
                                   }, new {Id=ret.Id,Anno=(Anno-1)},null,false,
                                   "CodiceStato").FirstOrDefault();
        }

        /// <summary>
        /// Reads the foreign stays of year Anno - 1, splitting each row at CodiceStato, Via and Dal
        /// into StatoPVComune, Indirizzo and Periodo. The generic argument order and the split
        /// order must match.
        /// </summary>
        private void SoggiorniEsteroACC_AS_PS_Get(ACC_AS_PS ret, int Anno)
        {
            List<SoggiornoEstero> soggiorni = SqlMapper.Query<SoggiornoEstero, StatoPVComune, Indirizzo, Periodo, SoggiornoEstero>(this.Connection,
                        this.GetCommand("cmdSoggEsteroACC_AS_PS_Get"), (sogg, spc, ind, per) =>
                                   {
                                       // Each row is expected to yield an address; the state is
                                       // set on it before the address is attached to the stay.
                                       ind.StatoPVComune = spc;
                                       sogg.Indirizzo = ind;
                                       sogg.Periodo = per;
                                       return sogg;
                                   }, new {Id=ret.Id,Anno=Anno-1},null,false,"CodiceStato,Via,Dal").ToList();
            // ToList yields an empty list rather than null when there are no rows, so the model's
            // collection is then replaced with an empty one.
            if (soggiorni != null)
                ret.SoggiorniAnnoPrecedente.SoggiorniEstero = new ObservableCollection<SoggiornoEstero>(soggiorni.ToList<SoggiornoEstero>());
        }

        /// <summary>
        /// Stores the previous year's residence as either one Italian address or the list of
        /// foreign stays, never both, as IsSoggiornoItalia chooses. The year is lowered here, so an
        /// issue year Y is saved as Y - 1, which is the year ACC_AS_PS_Get reads back for
        /// AnnoCorrente Y.
        /// </summary>
        private void SoggiorniACC_AS_PSInsert(ACC_AS_PS item, int anno, int iddichiarazione)
        {
            try
            {
                // Only one of the two stores runs; the other kind of stay held in the model is not
                // written.
                if (item.SoggiorniAnnoPrecedente.IsSoggiornoItalia)
                    SoggiornoItaliaInsert(item.SoggiorniAnnoPrecedente.SoggiornoItalia, anno - 1, iddichiarazione);
                else
                    SoggiorniEsteroInsert(item.SoggiorniAnnoPrecedente.SoggiorniEstero, anno - 1, iddichiarazione);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes one Italian stay; the address's StatoPVComune must be set.
        /// </summary>
        private void SoggiornoItaliaInsert(Indirizzo item, int anno, int iddichiarazione)
        {
            try
            {
                DynamicParameters p =
                    new DynamicParameters(
                        new
                        {
                            IdDichiarazione = iddichiarazione,
                            Anno = anno,
                            CodiceStato = item.StatoPVComune.CodiceStato,
                            Provincia = item.StatoPVComune.Provincia,
                            Comune = item.StatoPVComune.Comune,
                            CittaEstero = item.StatoPVComune.CittaEstero,
                            Via = item.Via,
                            Cap = item.Cap
                        });

                Connection.Execute(this.GetCommand("cmdSoggiornoItaliaInsert"), p);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The previous year's flags and stays are read from the row of Anno - 1, the current
        /// year's from the row of Anno. Without a row the defaults stay.
        /// </summary>
        private void RicoveriAC_ACC_AS_PS_Get(ACC_AS_PS ret, int Anno)
        {
            try
            {
                // The previous-year record is read with Anno - 1. When found, it replaces the
                // default and its stay periods are loaded into it.
                RicoveriACCASPS prec = SqlMapper.Query<RicoveriACCASPS>(this.Connection, this.GetCommand("cmdRicoveriACC_AS_PS_Get"),
                    new { Id = ret.Id, Anno = Anno - 1 }).FirstOrDefault();
                if (prec != null)
                {
                    ret.DatiRicoveroAnnoPrecedente = prec;
                    // The periods are added to the same object just assigned to the declaration,
                    // so they appear on DatiRicoveroAnnoPrecedente.
                    this.PeriodiRicoveroAS_PS_Get(prec, prec.Id);
                }
                // The same command is mapped to RicoveriACCASPSAnnoInCorso, so the flags declared
                // on that type are filled as well as the base ones.
                RicoveriACCASPSAnnoInCorso corr = SqlMapper.Query<RicoveriACCASPSAnnoInCorso>(this.Connection, this.GetCommand("cmdRicoveriACC_AS_PS_Get"),
                    new { Id = ret.Id, Anno = Anno }).FirstOrDefault();
                if (corr != null)
                {
                    ret.DatiRicoveroAnnoInCorso = corr;
                    this.PeriodiRicoveroAS_PS_Get(corr, corr.Id);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Each stay goes back where its TipologiaRicoveroASPS says it was: the lists for the
        /// past stays, the two single stays of the current year for the present ones.
        /// </summary>
        private void PeriodiRicoveroAS_PS_Get(RicoveriACCASPS ricoveri, int IdRicovero)
        {
            foreach (RicoveroACCASPS item in SqlMapper.Query<RicoveroACCASPS>(this.Connection, this.GetCommand("cmdPeriodiRicoveriACC_AS_PS_Get"), new { IdRicovero = IdRicovero }))
            {
                switch (item.TipologiaRicoveroASPS)
                {
                    case Model.ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.StatoRicoveratoCaricoSSN:
                        ricoveri.DatiRicoveriCaricoSSN.Add(item);
                        break;
                    case Model.ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.StatoRicoveratoCaricoProprio:
                        ricoveri.DatiRicoveriCaricoProprio.Add(item);
                        break;
                    // The current-stay cases cast the record to RicoveriACCASPSAnnoInCorso, and
                    // only the current-year call passes one, so such a row under a previous-year
                    // record would throw InvalidCastException. A type that no case lists is
                    // skipped.
                    case Model.ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.AttualmenteRicoveratoCaricoSSN:
                        ((RicoveriACCASPSAnnoInCorso)ricoveri).DatiRicoveroCorrenteCaricoSSN = item;
                        break;
                    case Model.ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.AttualmenteRicoveratoCaricoProprio:
                        ((RicoveriACCASPSAnnoInCorso)ricoveri).DatiRicoveroCorrenteCaricoProprio = item;
                        break;
                }
            }
        }

        /// <summary>
        /// One RicoveriACC_AS_PS row a year, previous (AnnoEmissione - 1) and current
        /// (AnnoEmissione), with every stay of its lists and, for the current year, its two single
        /// stays.
        /// </summary>
        private void RicoveriACC_AS_PS_Insert(ACC_AS_PS item, int IdDichiarazione)
        {
            try
            {
                // The previous-year record is saved first under AnnoEmissione - 1. Its id is not
                // needed here, since its stay lists are written inside RicoveroAS_PS_Insert.
                this.RicoveroAS_PS_Insert(item.DatiRicoveroAnnoPrecedente, IdDichiarazione, item.Stringa.AnnoEmissione - 1);
                int idCorr = this.RicoveroAS_PS_Insert(item.DatiRicoveroAnnoInCorso, IdDichiarazione, item.Stringa.AnnoEmissione);
                // The two single current stays are written under the current-year record idCorr.
                // RicoveroAS_PS_Insert writes only the two lists, so these two are passed in
                // separately here.
                this.PeriodoRicoveroAS_PS_Insert(item.DatiRicoveroAnnoInCorso.DatiRicoveroCorrenteCaricoProprio, idCorr, IdDichiarazione);
                this.PeriodoRicoveroAS_PS_Insert(item.DatiRicoveroAnnoInCorso.DatiRicoveroCorrenteCaricoSSN, idCorr, IdDichiarazione);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Returns -1 when the insert affects no rows. The current year's flags are read through
        /// RicoveriACCASPSAnnoInCorso, whose own flags hide the base ones.
        /// </summary>
        private int RicoveroAS_PS_Insert(RicoveriACCASPS item, int iddichiarazione, int anno)
        {
            int ret = -1;
            try
            {
                // The as cast gives null for a previous-year record. The ternaries then read the
                // base flags, and the two current-stay flags come out false through the &&
                // short-circuit.
                RicoveriACCASPSAnnoInCorso corr = item as RicoveriACCASPSAnnoInCorso;
                DynamicParameters p = new DynamicParameters(new
                {
                    IdDichiarazione = iddichiarazione,
                    Anno = anno,
                    HasNotRicovero = corr != null ? corr.HasNotRicovero : item.HasNotRicovero,
                    HasConsenso = item.HasConsenso,
                    HasRicoveroCaricoProprio = corr != null ? corr.HasRicoveroCaricoProprio : item.HasRicoveroCaricoProprio,
                    HasRicoveroCaricoSSN = corr != null ? corr.HasRicoveroCaricoSSN : item.HasRicoveroCaricoSSN,
                    HasRicoveroCorrenteCaricoProrprio = corr != null && corr.HasRicoveroCorrenteCaricoProrprio,
                    HasRicoveroCorrenteCaricoSSN = corr != null && corr.HasRicoveroCorrenteCaricoSSN
                });

                // ret becomes the new id only when a row was written. Otherwise it stays -1, and
                // the stays below are still inserted with IdRicovero -1.
                if (Connection.Execute(this.GetCommand("cmdRicoveriACC_AS_PS_Insert"), p) > 0)
                    ret = this.GetIdentity();

                // Both lists of past stays are written for either year's record, the privately
                // paid ones first.
                foreach (RicoveroACCASPS r in item.DatiRicoveriCaricoProprio)
                    this.PeriodoRicoveroAS_PS_Insert(r, ret, iddichiarazione);
                foreach (RicoveroACCASPS r in item.DatiRicoveriCaricoSSN)
                    this.PeriodoRicoveroAS_PS_Insert(r, ret, iddichiarazione);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Writes one stay row, storing the enum as its int value. IdDichiarazione is stored as
        /// well, which lets DeleteRicoveriAS remove the stays by declaration. Returns true when a
        /// row was written.
        /// </summary>
        private bool PeriodoRicoveroAS_PS_Insert(RicoveroACCASPS item, int IdRicovero, int IdDichiarazione)
        {
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        IdRicovero = IdRicovero,
                        TipologiaRicovero =(int)item.TipologiaRicoveroASPS,
                        Istituto = item.Istituto,
                        DataInizio = item.DataInizio,
                        DataFine = item.DataFine,
                        Importo = item.Importo,
                        IdDichiarazione = IdDichiarazione,
                        Comune = item.Comune,
                        Provincia = item.Provincia
                    });

                return (this.Connection.Execute(this.GetCommand("cmdPeriodoRicoveroAS_PS_Insert"), p) > 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
        #endregion
        #endregion
        #region ICLAV

        /// <summary>
        /// Loads an ICLAV declaration the way ACC_AS_PS_Get does: one split query for the model
        /// row, pension details, acquirer and Stringa, then the common part, then the work activity
        /// of AnnoCorrente - 1 and AnnoCorrente.
        /// </summary>
        public ICLAV ICLAV_Get(int IdDichiarazione, int AnnoCorrente)
        {
            ICLAV ret = new ICLAV();
            try
            {
                ret = SqlMapper.Query<ICLAV, EstremiPensione, Acquisitore, Stringa, ICLAV>(this.Connection, this.GetCommand("cmdICLAVGet"),
                    (dic, estr, acq, str) =>
                    {
                        dic.EstremiPensione = estr;
                        dic.Acquisitore = acq;
                        dic.Stringa = str;
                        return dic;
                    }, new { Id = IdDichiarazione }, null, false, "Categoria, CodiceFiscale, StringaValue").FirstOrDefault();
                // Recupero Base Dichiarazione
                this.BaseDichiarazioneGet(ret);
                // Reads by ret.Id, so it needs the row mapped by the query above.
                this.AttivitaLavorativeGet(ret, AnnoCorrente);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;

        }

        private void AttivitaLavorativeGet(ICLAV ret, int AnnoCorrente)
        {
            try
            {
                // The previous year's work activity is read from the rows of AnnoCorrente - 1, the
                // current year's from those of AnnoCorrente, each with its periods.
                ret.AttivitaLavPrecedente =
                    SqlMapper.Query<AttivitaLavorativaAnnoPrecedente>(this.Connection, this.GetCommand("cmdAttivitaLavorativeGet"),
                                        new { Id = ret.Id, Anno = AnnoCorrente - 1 }).FirstOrDefault<AttivitaLavorativaAnnoPrecedente>();
                // Periods are read only when the previous-year activity exists; otherwise
                // AttivitaLavPrecedente stays null.
                if (ret.AttivitaLavPrecedente != null)
                {
                    var l = SqlMapper.Query<PeriodoAttivitaLavorativaPrecedente>(this.Connection, this.GetCommand("cmdPeriodiAttivitaLavorativaGet"),
                          new { IdAttivitaLavorativa = ret.AttivitaLavPrecedente.Id }).ToList();
                    if(l != null)
                        ret.AttivitaLavPrecedente.PeriodiAttivitaLavorativa =
                            new ObservableCollection<PeriodoAttivitaLavorativaPrecedente>(l.ToList<PeriodoAttivitaLavorativaPrecedente>());
                }
                ret.AttivitaLavCorrente =
                    SqlMapper.Query<AttivitaLavorativaAnnoCorrente>(this.Connection, this.GetCommand("cmdAttivitaLavorativeGet"),
                                        new { Id = ret.Id, Anno = AnnoCorrente }).FirstOrDefault<AttivitaLavorativaAnnoCorrente>();
                // When no current-year row exists, AttivitaLavCorrente is null and no periods are
                // read.
                if (ret.AttivitaLavCorrente != null)
                    ret.AttivitaLavCorrente.PeriodiAttivitaLavorativa = new ObservableCollection<PeriodoAttivitaLavorativaCorrente>(
                        SqlMapper.Query<PeriodoAttivitaLavorativaCorrente>(this.Connection, this.GetCommand("cmdPeriodiAttivitaLavorativaGet"),
                          new { IdAttivitaLavorativa = ret.AttivitaLavCorrente.Id }));
                }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the base declaration, then the previous year's activity under AnnoEmissione - 1,
        /// the current one under AnnoEmissione and finally the ICLAV row. The activity rows carry
        /// the declaration id themselves, so the ICLAV row needs only idDich. The return value
        /// reflects only that last insert.
        /// </summary>
        public bool ICLAVInsert(ICLAV item)
        {
            int idDich = -1;
            int idAtAP = -1;
            int idAtAC = -1;
            try
            {
                // BaseDichiarazioneInsert returns the declaration id that every later row stores.
                idDich = this.BaseDichiarazioneInsert(item);
                idAtAP = AttivitaLavorativaAPInsert(item.AttivitaLavPrecedente, idDich, item.Stringa.AnnoEmissione - 1);
                idAtAC = AttivitaLavorativaACInsert(item.AttivitaLavCorrente, idDich, item.Stringa.AnnoEmissione);
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        IdDichiarazione = idDich,
                        FlagNoDichResidDich = item.FlagNoDichResidDichiarante,
                        IsConsegnatoCert = item.IsConsegnatoCert
                    });
                
                return (Connection.Execute(this.GetCommand("cmdICLAVInsert"), p) > 0);

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the previous-year activity and its periods. That year has no FlagPresDati or
        /// FlagOccupato data in the model, so those columns get false. Returns the new id, or -1
        /// when no row was written, in which case the periods carry -1.
        /// </summary>
        private int AttivitaLavorativaAPInsert(AttivitaLavorativaAnnoPrecedente item, int iddichiarazione, int anno)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                    new DynamicParameters(
                        new
                        {
                            IdDichiarazione = iddichiarazione,
                            AnnoPeriodo = anno,
                            FlagLegge68 = item.FlagLegge68,
                            FlagPrestaAut = item.FlagHaPrestatoAutonoma,
                            FlagPrestaDip = item.FlagHaPrestatoDipendente,
                            FlagPresDatiAutonomo = false,
                            FlagPresDatiDipendente = false,
                            FlagNoRedditoAP = item.FlagNoAttivita,
                            FlagOccupato = false
                        });

                if (Connection.Execute(this.GetCommand("cmdAttivitaLavorativaInsert"), p) > 0)
                    ret = this.GetIdentity();

                foreach (PeriodoAttivitaLavorativaPrecedente per in item.PeriodiAttivitaLavorativa)
                {
                    p =
                    new DynamicParameters(
                        new
                        {
                            IdAttivitaLavorativa = ret,
                            TipologiaReddito = (int)per.TipoAttivita,
                            Importo = per.Importo,
                            Dal = per.Dal,
                            Al = per.Al
                        });
                    // A period is stored only when the flag for its type is set: with
                    // FlagHaPrestatoDipendente false, a HaPrestatoDipendente period is skipped. A
                    // type that no case lists leaves check false and is skipped too.
                    bool check = false;
                    switch (per.TipoAttivita)
                    {
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC.HaPrestatoAutonoma:
                            check = item.FlagHaPrestatoAutonoma;
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC.HaPrestatoDipendente:
                            check = item.FlagHaPrestatoDipendente;
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC.Legge68:
                            check = item.FlagLegge68;
                            break;
                    }
                    if (check)
                        Connection.Execute(this.GetCommand("cmdPeriodoAttivitaLavorativaInsert"), p); 
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// The current-year counterpart of AttivitaLavorativaAPInsert, where every flag comes from
        /// the model, including FlagPrestaAutonoma, FlagPrestaDipendente and FlagOccupato. Returns
        /// the new id, or -1 when no row was written.
        /// </summary>
        private int AttivitaLavorativaACInsert(AttivitaLavorativaAnnoCorrente item, int iddichiarazione, int anno)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                    new DynamicParameters(
                        new
                        {
                            IdDichiarazione = iddichiarazione,
                            AnnoPeriodo = anno,
                            FlagLegge68 = item.FlagLegge68,
                            FlagPrestaAut = item.FlagHaPrestatoAutonoma,
                            FlagPrestaDip = item.FlagHaPrestatoDipendente,
                            FlagPresDatiAutonomo = item.FlagPrestaAutonoma,
                            FlagPresDatiDipendente = item.FlagPrestaDipendente,
                            FlagNoRedditoAP = item.FlagNoAttivita,
                            FlagOccupato = item.FlagOccupato
                        });
                    
                if (Connection.Execute(this.GetCommand("cmdAttivitaLavorativaInsert"), p) > 0)
                    ret = this.GetIdentity();

                foreach (PeriodoAttivitaLavorativaCorrente per in item.PeriodiAttivitaLavorativa)
                {
                    p =
                    new DynamicParameters(
                        new
                        {
                            IdAttivitaLavorativa = ret,
                            TipologiaReddito = (int)per.TipoAttivita,
                            Importo = per.Importo,
                            Dal = per.Dal,
                            Al = per.Al
                        });
                    // Each period type is paired with the flag that enables it, as in the
                    // previous-year method, and a period whose flag is off is dropped.
                    bool check = false;
                    switch (per.TipoAttivita)
                    {
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.HaPrestatoAutonoma:
                            check = item.FlagHaPrestatoAutonoma;
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.HaPrestatoDipendente:
                            check = item.FlagHaPrestatoDipendente;
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.Legge68:
                            check = item.FlagLegge68;
                            break;
                        // NoAttivita never sets check, so periods of this type are never stored.
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.NoAttivita:
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.PrestaAutonoma:
                            check = item.FlagPrestaAutonoma;
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.PrestaDipendente:
                            check = item.FlagPrestaDipendente;
                            break;
                        case Model.ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.Occupato:
                            check = item.FlagOccupato;
                            break;


                    }
                    if (check)
                        Connection.Execute(this.GetCommand("cmdPeriodoAttivitaLavorativaInsert"), p);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        #endregion

        #region ICRIC_ACCOMPAGNAMENTO
        /// <summary>
        /// Loads an ICRIC accompaniment declaration: the split query, the common part, then the
        /// previous year's hospital stay through ICRIC_RicoveriGet.
        /// </summary>
        public ICRIC_Accompagnamento ICRIC_AccompagnamentoGet(int IdDichiarazione, int AnnoCorrente)
        {
            ICRIC_Accompagnamento ret = new ICRIC_Accompagnamento();
            try
            {
                ret = SqlMapper.Query<ICRIC_Accompagnamento, EstremiPensione, Acquisitore, Stringa, ICRIC_Accompagnamento>(this.Connection, this.GetCommand("cmdICRIC_AccompagnamentoGet"),
                                (dic, estr, acq, str) =>
                                {
                                    dic.EstremiPensione = estr;
                                    dic.Acquisitore = acq;
                                    dic.Stringa = str;
                                    return dic;
                                }, new { Id = IdDichiarazione }, null, false, "Categoria, CodiceFiscale, StringaValue").FirstOrDefault();
                // Recupero Base Dichiarazione
                this.BaseDichiarazioneGet(ret);
                // IdDichiarazione is passed on, but the stay is read by ret.Id, which holds the
                // same value once the row was found.
                this.ICRIC_RicoveriGet(ret, IdDichiarazione, AnnoCorrente);

            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;

        }

        /// <summary>
        /// Writes the base declaration, then the previous year's hospital stay only when the
        /// certificate was not delivered, then the ICRIC row, whose result is returned.
        /// </summary>
        public bool ICRIC_AccompagnamentoInsert(ICRIC_Accompagnamento item)
        {
            bool ret = true;
            int idDich = -1;
            try
            {
                idDich = this.BaseDichiarazioneInsert(item);
                // With a delivered certificate no stay is written. DeleteRicoveri later handles
                // that case through a null RicoveroAnnoPrecedente.
                if (!item.IsConsegnatoCert)
                {
                    // The stay is saved under AnnoEmissione - 1, the year ICRIC_RicoveriGet reads
                    // when AnnoCorrente equals the issue year. ICRIC_RicoveroInsert returns -1
                    // when no row is written, so idRicovero always has a value.
                    int? idRicovero = ICRIC_RicoveroInsert(item.RicoveroAnnoPrecedente, idDich, item.Stringa.AnnoEmissione - 1);
                    //Inserimento in [PeriodiRicoveri], solo se periodi aggiunti
                    if (item.RicoveroAnnoPrecedente.InPassatoGratuito)
                        this.ICRIC_PeriodiRicoveroInsert(item.RicoveroAnnoPrecedente.Periodi, idRicovero.Value);

                }
                // The ICRIC row stores IsConsegnatoCert, which decided above whether a stay was
                // written.
                ret = ICRIC_DichInsert(item, idDich);
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }


        #endregion

        #region ICRIC_FREQUENZA
        /// <summary>
        /// Loads an ICRIC frequency declaration: the split query and common part, then the other
        /// parent when flagged, the hospital stays, the school and the custody decree.
        /// </summary>
        public ICRIC_Frequenza ICRIC_FrequenzaGet(int IdDichiarazione, int AnnoCorrente)
        {
            ICRIC_Frequenza ret = new ICRIC_Frequenza();
            try
            {
                ret = SqlMapper.Query<ICRIC_Frequenza, EstremiPensione, Acquisitore, Stringa, ICRIC_Frequenza>(this.Connection, this.GetCommand("cmdICRIC_FrequenzaGet"),
                                (dic, estr, acq, str) =>
                                {
                                    dic.EstremiPensione = estr;
                                    dic.Acquisitore = acq;
                                    dic.Stringa = str;
                                    return dic;
                                }, new { Id = IdDichiarazione }, null, false, "Categoria, CodiceFiscale, StringaValue").FirstOrDefault();
                // Recupero Base Dichiarazione
                this.BaseDichiarazioneGet(ret);

                //Riavvalorazione RL a seguito di flag primo genitore
                if (ret.FlagDatiAltroGenitore)
                {
                    // The other parent is read by IdAltroGenitore and split at CodiceStato and
                    // Telefono into the birth StatoPVComune and the Contatto. Parts that Dapper
                    // returns as null leave the object's defaults in place.
                    ret.AltroGenitoreRL = SqlMapper.Query<RappresentanteLegale, StatoPVComune, Contatto, RappresentanteLegale>(this.Connection, this.GetCommand("cmdAltroGenitoreGet"),
                    (Ag, stpvcmNascita, cont) =>
                    {
                        if (stpvcmNascita != null) Ag.StatoPVComuneNascita = stpvcmNascita;
                        if (cont != null) Ag.Contatto = cont;
                        return Ag;
                    }, new { Id = ret.IdAltroGenitore }, null, false, "CodiceStato, Telefono").FirstOrDefault();

                    // A separate residence is read only when the other parent does not share it.
                    // With FlagStessaResidenza set, IndirizzoResidenza keeps the value the
                    // RappresentanteLegale object starts with.
                    if (!ret.FlagStessaResidenza)
                    {
                        ret.AltroGenitoreRL.IndirizzoResidenza = SqlMapper.Query<Indirizzo, StatoPVComune, Indirizzo>(this.Connection, this.GetCommand("cmdAltroGenIndirizzoGet"),
                       (ind, statopvcomune) =>
                       {
                           if (statopvcomune != null && ind != null)
                               ind.StatoPVComune = statopvcomune;
                           return ind;
                       }, new { Id = ret.IdAltroGenitore }, null, false, "CodiceStato").FirstOrDefault();
                    }
                    // The other parent's document is found by declaration id, which is how
                    // Documento_AltroGen_Insert stores it.
                    ret.AltroGenitoreRL.DocumentoRiconoscimento =
                        SqlMapper.Query<Documento>(this.Connection, GetCommand("cmdDocRiconoscimentoAGGet"), new { IdDichiarazione = ret.Id }).FirstOrDefault<Documento>();
                }
                this.ICRIC_RicoveriGet(ret, IdDichiarazione, AnnoCorrente);
                this.FrequenzaGet(ret, IdDichiarazione, AnnoCorrente);
                // Must follow FrequenzaGet, which makes sure Istituto is not null. The value read
                // into IdAnnoScolasticoCambioIstitutoPerGet is copied onto the school here.
                ret.Istituto.IdAnnoScolasticoCambioIstituto = ret.IdAnnoScolasticoCambioIstitutoPerGet;
                // A decree exists only when its id is set; it is split at Dal into
                // DecretoAffidamento and its Decorrenza period.
                if (ret.IdDecretoAffidamento != null)
                {
                    ret.DecretoAffidamento = SqlMapper.Query<DecretoAffidamento, Periodo, DecretoAffidamento>(this.Connection, this.GetCommand("cmdDecretoAffidamentoGet"),
                        (dec, per) =>
                        {
                            dec.Decorrenza = per;
                            return dec;
                        }, new { Id = ret.IdDecretoAffidamento.Value }, null, false, "Dal").FirstOrDefault();
                }


            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;

        }

        /// <summary>
        /// Writes the linked rows first and the frequency row last, with their ids. Both identity
        /// documents, the legal representative's and the other parent's, are written only when the
        /// representative's IdTipoCfPIva is 1. Unlike the accompaniment insert, the previous year's
        /// hospital stay is always written here.
        /// </summary>
        public bool ICRIC_FrequenzaInsert(ICRIC_Frequenza item)
        {
            bool ret = true;
            try
            {
                int idDich = -1;
                int? idAltG = null;
                int? idContAltG = null;
                int? idAltGRec = null;
                int? idRecMinImp = null;
                int? idIst = null;
                int? idDecAff = null;
                int idDoc = -1;
                // The base id comes first, because the documents, the stay and the frequency row
                // all store it.
                idDich = this.BaseDichiarazioneInsert(item);
                if (item.Anagrafica.RappresentanteLegale.IdTipoCfPIva == 1)
                    idDoc = Documento_Gen_RL_Insert(item.Anagrafica.RappresentanteLegale.DocumentoRiconoscimento, idDich);
                // Other-parent rows are written only when its data was given; otherwise idAltG
                // stays null and the frequency row links no other parent.
                if (item.FlagDatiAltroGenitore)
                {
                    // The contact is inserted first because the other parent's row stores its id.
                    idContAltG = ContattoInsert(item.AltroGenitoreRL.Contatto);
                    idAltG = AltroGenitoreInsert(item.AltroGenitoreRL, idContAltG.Value);
                    if (item.Anagrafica.RappresentanteLegale.IdTipoCfPIva == 1)
                        idAltGRec = Documento_AltroGen_Insert(item.AltroGenitoreRL.DocumentoRiconoscimento, idDich);
                }
                //Inserimento entro 18
                idRecMinImp = ICRIC_RicoveroInsert(item.RicoveroAnnoPrecedente, idDich, item.Stringa.AnnoEmissione - 1);
                //Inserimento in [PeriodiRicoveri], solo se periodi aggiunti
                if (item.RicoveroAnnoPrecedente.InPassatoGratuito)
                    ICRIC_PeriodiRicoveroInsert(item.RicoveroAnnoPrecedente.Periodi, idRecMinImp.Value);
                if (item.IdTipoCambioIstituto == 1) //se cambiamento istituto = SI
                    idIst = IstitutoInsert(item.Istituto);

                // The threshold is compared with the model value: a foster parent, guardian,
                // support administrator or curator (4 to 7) gets a decree.
                if (item.Anagrafica.RappresentanteLegale.IdInQualitaDi > 3)
                {
                    DynamicParameters p =
                        new DynamicParameters(new
                        {

                            Luogo = item.DecretoAffidamento.Luogo,
                            Sezione = item.DecretoAffidamento.Sezione,
                            Numero = item.DecretoAffidamento.Numero,
                            DataDecreto = item.DecretoAffidamento.DataDecreto,
                            Dal = item.DecretoAffidamento.Decorrenza.Dal,
                            Al = item.DecretoAffidamento.Decorrenza.Al,
                        });
                    // idDecAff stays null when no row was written, so the frequency row then links
                    // no decree.
                    if (Connection.Execute(this.GetCommand("cmdDecretoAffidamentoInsert"), p) > 0)
                        idDecAff = this.GetIdentity();
                }
                else
                    idDecAff = null;

                // The documents are not referenced here because they are linked by
                // IdDichiarazione. Dates passed through GetDate store DateTime.MinValue as NULL.
                DynamicParameters p1 =
                    new DynamicParameters(new
                        {
                            IdDichiarazione = idDich,
                            FlagDatiAltroGenitore = item.FlagDatiAltroGenitore,
                            FlagStessaResidenza = item.FlagStessaResidenza,
                            FlagComunicazioniAltroGen = item.FlagComunicazioniAltroGen,
                            IdAltroGenitore = idAltG,
                            FlagEtaCompresa5_6_15_16 = item.FlagEtaCompresa5_6_15_16,
                            FlagFreqScuolaObbligo = item.FlagFreqScuolaObbligo,
                            DataInterruzioneScuolaObbl = GetDate(item.DataInterruzioneScuolaObbl),
                            FlagFreqScuoleNoObbligo = item.FlagFreqScuoleNoObbligo,
                            DataInizioFreqScuoleNoObbligo = item.DataInizioFreqScuoleNoObbligo,
                            IdTipoCambioIstituto = item.IdTipoCambioIstituto,
                            IdIstituto = idIst,
                            FlagFreqCorsiFormaz = item.FlagFreqCorsiFormaz,
                            DataInizioFreqCorsiFormaz = GetDate(item.DataInizioFreqCorsiFormaz),
                            IdDecretoAffidamento = idDecAff,
                            IdAnnoScolasticoScuolaObbligo = item.IdAnnoScolasticoScuolaObbligo,
                            IdAnnoScolasticoCambioIstituto_Istituto = item.Istituto.IdAnnoScolasticoCambioIstituto
                        });

                // The frequency row's insert alone decides the return value.
                ret = (Connection.Execute(this.GetCommand("cmdICRIC_FrequenzaInsert"), p1) > 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Splits each school row at Provincia, Via and IdContatto into StatoPVComune, Indirizzo
        /// and Contatto, attaching each part only when it is present. Whichever branch runs,
        /// Istituto is not null on return.
        /// </summary>
        private void FrequenzaGet(ICRIC_Frequenza ret, int IdDichiarazione, int AnnoCorrente)
        {
            try
            {
                //Preleva i dati dell'istituto se etacompresa 5/6 - 15 /16 ed IdTipoCambioIstituto = 1 (=SI)
                if (ret.FlagEtaCompresa5_6_15_16 && ret.IdTipoCambioIstituto == 1)
                {
                    ret.Istituto =
                        SqlMapper.Query<Istituto, StatoPVComune, Indirizzo, Contatto, Istituto>(this.Connection, this.GetCommand("cmdIstitutoGet"),
                                    (ist, spc, ind, cont) =>
                                 {
                                     if (ist != null)
                                     {
                                         if (cont != null) ist.Contatto = cont;
                                         if (ind != null)
                                         {
                                             if (spc != null) ind.StatoPVComune = spc;
                                             ist.Indirizzo = ind;
                                         }
                                     }
                                     // The lambda also assigns ret.Istituto; the outer assignment
                                     // then overwrites it with the same first row, or with null
                                     // when there is none.
                                     ret.Istituto = ist;
                                     return ist;
                                 }, new DynamicParameters(new { Id = ret.IdIstituto }), null, false, "Provincia,Via,IdContatto").FirstOrDefault<Istituto>();
                }

                // Falls back to an empty school so ICRIC_FrequenzaGet can set the school-change
                // year on it.
                if (ret.Istituto == null)
                    ret.Istituto = new Istituto();

            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Ricovero generico ICLAV-ICRIC

        /// <summary>
        /// Reads only the previous year's stay, at AnnoCorrente - 1, for the declaration ret.Id.
        /// Without a row, RicoveroAnnoPrecedente is null, which DeleteRicoveri checks for.
        /// </summary>
        private void ICRIC_RicoveriGet(BaseDichiarazione ret, int IdDichiarazione, int AnnoCorrente)
        {
            try
            {
                ret.RicoveroAnnoPrecedente =
                    SqlMapper.Query<Ricovero>(this.Connection, GetCommand("cmdRicoveriGet"),
                               new { Id = ret.Id, Anno = AnnoCorrente - 1 }).FirstOrDefault<Ricovero>();
                if (ret.RicoveroAnnoPrecedente != null)
                {
                    // The stay is marked as not current on load, and its periods are read only
                    // when the stay exists.
                    ret.RicoveroAnnoPrecedente.IsAnnoCorrente = false;
                    List<Periodo> tmp =
                        SqlMapper.Query<Periodo>(this.Connection, GetCommand("cmdPeriodiRicoveroGet"), new { IdRicovero = ret.RicoveroAnnoPrecedente.Id }).ToList();
                    if (tmp != null)
                        ret.RicoveroAnnoPrecedente.Periodi = new ObservableCollection<Periodo>(tmp.ToList<Periodo>());
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes one stay record, storing an unset DataAttualRicovero (DateTime.MinValue) as NULL.
        /// Returns the new id, or -1 when no row was written.
        /// </summary>
        private int ICRIC_RicoveroInsert(Ricovero item, int iddichiarazione, int anno)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                     new DynamicParameters(new
                     {
                         IdDichiarazione = iddichiarazione,
                         Anno = anno,
                         IsGratuito = item.Gratuito,
                         IsAttualmenteRicovero = item.AttualmenteRicoverato,
                         DataAttualRicovero = GetDate(item.DataAttualRicovero),
                         InPassatoGratuito = item.InPassatoGratuito
                     });
                if (this.Connection.Execute(this.GetCommand("cmdRicoveroInsert"), p) > 0)
                    ret = this.GetIdentity();

            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        #endregion
        #region Istituto

        /// <summary>
        /// Writes the school's contact first, so the school row can store its id. Returns the
        /// school id or -1; the address and its StatoPVComune must be set.
        /// </summary>
        private int IstitutoInsert(Istituto item)
        {
            int ret = -1;
            try
            {
                int IdContatto = ContattoInsert(item.Contatto);
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        Denominaizone = item.Denominazione,
                        CodiceMeccanografico = item.CodiceMeccanografico,
                        CodiceFiscale = item.CodiceFiscale,
                        Provincia = item.Indirizzo.StatoPVComune.Provincia,
                        Comune = item.Indirizzo.StatoPVComune.Comune,
                        Via = item.Indirizzo.Via,
                        Cap = item.Indirizzo.Cap,
                        IdContatto = IdContatto
                    });

                if (this.Connection.Execute(this.GetCommand("cmdIstitutoInsert"), p) > 0)
                    ret = this.GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        #endregion
        #region Contatto
        /// <summary>
        /// Writes one contact row and returns its id, or -1 when no row was written. The base
        /// declaration, the school and the other parent all use it.
        /// </summary>
        private int ContattoInsert(Contatto item)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        Telefono = item.Telefono,
                        Cellulare = item.Cellulare,
                        Fax = item.Fax,
                        Email = item.Email,
                        Pec = item.Pec
                    });

                if (this.Connection.Execute(this.GetCommand("cmdContattoInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }
        #endregion
        #region AltroGenitore
        /// <summary>
        /// Writes the other parent with birthplace, residence and the given contact id.
        /// StatoPVComuneNascita, and IndirizzoResidenza with its StatoPVComune, must be set.
        /// Returns the new id or -1.
        /// </summary>
        private int AltroGenitoreInsert(RappresentanteLegale item, int IdContatto)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        IdTipoFornitore = item.IdTipoCfPIva,
                        CodiceFiscale = item.CodiceFiscale,
                        PartitaIva = item.PartitaIva,
                        Nome = item.Nome,
                        Cognome = item.Cognome,
                        DataNascita = GetDate(item.DataNascita),
                        Nascita_Stato = item.StatoPVComuneNascita.CodiceStato,
                        Nascita_Provincia = item.StatoPVComuneNascita.Provincia,
                        Nascita_Comune = item.StatoPVComuneNascita.Comune,
                        Nascita_Estero = item.StatoPVComuneNascita.CittaEstero,
                        Res_Stato = item.IndirizzoResidenza.StatoPVComune.CodiceStato,
                        Res_Provincia = item.IndirizzoResidenza.StatoPVComune.Provincia,
                        Res_Comune = item.IndirizzoResidenza.StatoPVComune.Comune,
                        Res_Estero = item.IndirizzoResidenza.StatoPVComune.CittaEstero,
                        Via = item.IndirizzoResidenza.Via,
                        Cap = item.IndirizzoResidenza.Cap,
                        IdContatto = IdContatto
                    });

                if (this.Connection.Execute(this.GetCommand("cmdAltroGenitoreInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Writes the other parent's identity document keyed by declaration, with unset dates
        /// stored as NULL. Returns the new id or -1.
        /// </summary>
        private int Documento_AltroGen_Insert(Documento item, int iddichiarazione)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                     new DynamicParameters(new
                     {
                         IdDichiarazione = iddichiarazione,
                         IdTipoDocumento = item.IdTipoDocumento,
                         Numero = item.Numero,
                         RilasciatoDa = item.RilasciatoDa,
                         DataRilascio = GetDate(item.DataRilascio),
                         DataScadenza = GetDate(item.DataScadenza)
                     });
                if (Connection.Execute(this.GetCommand("cmdDocumentoAltroGenInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        #endregion

        #region packages
        /// <summary>
        /// Writes the package's file name and creation time and returns the new id, or -1 when no
        /// row was written.
        /// </summary>
        private int PackageInsert(Package package)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                       new DynamicParameters(new
                       {
                           NomeFile = package.NomeFile,
                           DataCreazione = package.DataCreazione
                       });
                if (Connection.Execute(this.GetCommand("cmdPackageInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return ret;
        }

        /// <summary>
        /// Sets IdPackage on every declaration listed in the package's model collections. Returns
        /// true when each update returns a non-negative count.
        /// </summary>
        private bool UpdateIdPackageDich(int IdPackage, Package package)
        {
            try
            {
                //Concatena le observable collection in una viene restituista da List<IEnumerable>
                ObservableCollection<BaseDichiarazione> items = new ObservableCollection<BaseDichiarazione>(package.DichACC_AS_PS
                      .Concat<BaseDichiarazione>(package.DichICLAV)
                      .Concat(package.DichICRICAccompagnamento)
                      .Concat(package.DichICRICFrequenza)
                      .Concat(package.DichACC_AS_PS).ToList<BaseDichiarazione>());

                // Declarations are updated one at a time, and a count of 0 still counts as
                // success.
                foreach(var dich in items)
                {
                    DynamicParameters p =
                        new DynamicParameters(new
                        {
                            IdDichiarazione = dich.Id,
                            IdPackage = IdPackage
                        });

                    // A negative count stops the loop with false, leaving the declarations already
                    // handled linked to the package.
                    if (SqlMapper.Execute(this.Connection, this.GetCommand("cmdUpdateIdPackageDich"), p) < 0)
                    return false;
                }
            }
            catch (Exception)
            {
                throw;
            }
            return true;
        }
        #endregion
        #region BaseDichiarazione

        /// <summary>
        /// Fills the common part of a loaded declaration: supplier, delegation, contact, presenter,
        /// holder and, when one is linked, the legal representative with residence and document.
        /// dichiarazione must already be mapped, since this reads its Id and the ids of its linked
        /// rows.
        /// </summary>
        private void BaseDichiarazioneGet(BaseDichiarazione dichiarazione)
        {
            try
            {
                // The supplier is read as AnagraficaFornitoreGet reads it: address, its state,
                // province and municipality, and contact.
                var res = this.AnagraficaFornitoreGet();
                if (res != null)
                {
                    if (dichiarazione.AnagraficaFornitore == null)
                        dichiarazione.AnagraficaFornitore = new AnagraficaFornitore();
                    dichiarazione.AnagraficaFornitore = res;
                }
                // ContactInfo dichiarazione
                dichiarazione.DatiDelega =
                    SqlMapper.Query<DatiDelega>(this.Connection, this.GetCommand("cmdDocDelegaGet"), new { IdDichiarazione = dichiarazione.Id }).FirstOrDefault<DatiDelega>();
                // Contact and presenter are read by the ids stored on the declaration row, and a
                // missing row leaves the property null.
                dichiarazione.Contatto =
                   SqlMapper.Query<Contatto>(this.Connection, this.GetCommand("cmdContattoGet"), new { Id = dichiarazione.IdContatto }).FirstOrDefault<Contatto>();
                // Presenter rows split at CodiceStato and Via. The state is attached only when an
                // address came back too.
                dichiarazione.Presentatore = SqlMapper.Query<Presentatore, StatoPVComune, Indirizzo, Presentatore>(this.Connection, GetCommand("cmdPresentatoreGet"),
                    (pres, stpvcm, ind) => { if (stpvcm != null && ind != null) ind.StatoPVComune = stpvcm; if (ind != null) pres.IndirizzoResidenza = ind; return pres; }, new { Id = dichiarazione.IdPresentatore }, null, false, "CodiceStato, Via").FirstOrDefault();
                // The holder's residence is taken from the row when present, and the state is then
                // set on that residence.
                dichiarazione.Anagrafica.Titolare = SqlMapper.Query<Titolare, StatoPVComune, Indirizzo, Titolare>(this.Connection, this.GetCommand("cmdTitolareGet"),
                    (tit, stpvcm, ind) => { if (ind != null) tit.Residenza = ind; if (stpvcm != null) tit.Residenza.StatoPVComune = stpvcm; return tit; }, new { Id = dichiarazione.IdTitolare }, null, false, "CodiceStato, Via").FirstOrDefault();
                // The legal representative is read only when the declaration row links one. Its
                // residence is read only when FlagPresDatiResidenza says residence data were
                // given.
                if (dichiarazione.IdRappresentanteLegale != null)
                {
                    dichiarazione.Anagrafica.RappresentanteLegale =
                        SqlMapper.Query<RappresentanteLegale, StatoPVComune, RappresentanteLegale>(this.Connection, GetCommand("cmdRappresentanteLegaleGet"),
                   (rap, stpvcm) => { rap.StatoPVComuneNascita = stpvcm; return rap; }, new { Id = dichiarazione.IdRappresentanteLegale }, null, false, "CodiceStato").FirstOrDefault();
                    if (dichiarazione.Anagrafica.RappresentanteLegale != null && dichiarazione.Anagrafica.RappresentanteLegale.FlagPresDatiResidenza)
                        dichiarazione.Anagrafica.RappresentanteLegale.IndirizzoResidenza =
                            SqlMapper.Query<Indirizzo, StatoPVComune, Indirizzo>(this.Connection, GetCommand("cmdResidenzaRLGet"),
                                (ind, stpvcm) => { ind.StatoPVComune = stpvcm; return ind; }, new { Id = dichiarazione.IdRappresentanteLegale }, null, false, "CodiceStato").FirstOrDefault();
                    
                    //Modifica Qualita a seguito di caso arisposto Codice = 1 - Descrizione ='Minore nonEmancipato'
                    if (dichiarazione.Anagrafica.RappresentanteLegale != null && dichiarazione.Anagrafica.RappresentanteLegale.IdInQualitaDi > 1)
                        dichiarazione.Anagrafica.RappresentanteLegale.IdInQualitaDi = dichiarazione.Anagrafica.RappresentanteLegale.IdInQualitaDi + 1;
                }

                // The identity document is read only for IdTipoCfPIva 1, the same test under which
                // ICRIC_FrequenzaInsert writes it.
                if (dichiarazione.Anagrafica.RappresentanteLegale != null && dichiarazione.Anagrafica.RappresentanteLegale.IdTipoCfPIva == 1)
                    dichiarazione.Anagrafica.RappresentanteLegale.DocumentoRiconoscimento =
                        SqlMapper.Query<Documento>(this.Connection, GetCommand("cmdDocRiconoscimentoRLGet"), new { IdDichiarazione = dichiarazione.Id }).FirstOrDefault<Documento>();

            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Writes the common part of a declaration in dependency order: legal representative when
        /// present, holder, presenter and contact, then the base row with their ids, then the
        /// delegation document with the base id. Returns the base id, or -1 when that row was not
        /// written. The residence blanking below changes the caller's model object.
        /// </summary>
        private int BaseDichiarazioneInsert(BaseDichiarazione item)
        {
            int ret = -1;
            try
            {
                int? idRappresentanteLegale = null;
                int idTitolare, idPresentatore;
                int? idContatto = null;
                // Only one of the two residences is kept. With neither a legal representative nor
                // a legitimated party, the representative's residence is emptied and the holder
                // keeps his; otherwise the holder's is emptied. For example, FlagPresRappLeg true
                // keeps the representative's address and stores the holder without one.
                if (!item.FlagPresRappLeg && !item.FlagLegittimato)
                    item.Anagrafica.RappresentanteLegale.IndirizzoResidenza = new Indirizzo();
                else
                    item.Anagrafica.Titolare.Residenza = new Indirizzo();
                // The representative row exists only with one of the two flags; otherwise
                // IdRappresentanteLegale is stored as null, which BaseDichiarazioneGet reads to
                // skip loading one.
                if (item.FlagPresRappLeg || item.FlagLegittimato)
                    idRappresentanteLegale = RapppresentanteLegaleInsert(item.Anagrafica.RappresentanteLegale);
                // A holder flagged as not declaring residence is saved without an address in any
                // case.
                if (item.FlagNoDichResidDichiarante)
                    item.Anagrafica.Titolare.Residenza = new Indirizzo();
                // Holder, presenter and contact are written in that order, each returning -1 when
                // no row was written, and the base row stores whatever ids came back.
                idTitolare = TitolareInsert(item.Anagrafica.Titolare);
                idPresentatore = PresentatoreInsert(item.Presentatore);
                idContatto = ContattoInsert(item.Contatto);

                // When no acquirer is set, its text fields are stored as empty strings and its
                // birth date as null.
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        StringaValue = item.Stringa.StringaValue,
                        AnnoEmissione = item.Stringa.AnnoEmissione,
                        IdTipoPensione = item.Stringa.IdTipoPensione,
                        IdTipoModello = item.Stringa.IdTipoModello,
                        IdTipoIndennita = item.Stringa.IdTipoIndennita,
                        IdTipoAS = item.Stringa.IdTipoAS,
                        Progressivo = item.Progressivo,
                        DataPresentazione = item.DataPresentazione,
                        DataTrasmissione = GetDate(item.DataTrasmissione),
                        Categoria = item.EstremiPensione.Categoria,
                        Certificato = item.EstremiPensione.Certificato,
                        IdSede = item.EstremiPensione.IdSede,
                        FlagPresRappLeg = item.FlagPresRappLeg,
                        IdTitolare = idTitolare,
                        IdPresentatore = idPresentatore,
                        IdRappresentanteLegale = idRappresentanteLegale,
                        CodiceFiscaleAcquisitore = item.Acquisitore != null ? item.Acquisitore.CodiceFiscale : string.Empty,
                        NomeAcquisitore = item.Acquisitore != null ? item.Acquisitore.Nome : string.Empty,
                        CognomeAcquisitore = item.Acquisitore != null ? item.Acquisitore.Cognome : string.Empty,
                        DataNascitaAcquisitore = item.Acquisitore != null ? item.Acquisitore.DataNascita : null,
                        IdContatto = idContatto,
                        FlagLegittimato = item.FlagLegittimato,
                        IdTipoSoggLegittimato = item.IdTipoSoggLegittimato,
                        DataDecesso = item.DataDecesso,
                        DescrizioneLegittimato = item.DescrizioneLegittimato
                    });

                if (this.Connection.Execute(this.GetCommand("cmdBaseDichiarazioneInsert"), p) > 0)
                    ret = GetIdentity();
                // The delegation document is written for every declaration, even when the base
                // insert wrote no row and ret is -1. DatiDelega must be set.
                Documento_Delega_Insert(item.DatiDelega, ret);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Writes the holder with residence and civil status. Residenza and its StatoPVComune must
        /// be set, even when BaseDichiarazioneInsert has replaced Residenza with an empty
        /// Indirizzo. Returns the new id or -1.
        /// </summary>
        private int TitolareInsert(Titolare item)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        CodiceFiscale = item.CodiceFiscale,
                        Nome = item.Nome,
                        Cognome = item.Cognome,
                        DataNascita = GetDate(item.DataNascita),
                        CodiceStato = item.Residenza.StatoPVComune.CodiceStato,
                        Provincia = item.Residenza.StatoPVComune.Provincia,
                        Comune = item.Residenza.StatoPVComune.Comune,
                        CittaEstero = item.Residenza.StatoPVComune.CittaEstero,
                        Via = item.Residenza.Via,
                        Cap = item.Residenza.Cap,
                        IdTipoStatoCivile = item.IdTipoStatoCivile
                    });

                if (this.Connection.Execute(this.GetCommand("cmdTitolareInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Writes the presenter with residence and subject type; IndirizzoResidenza and its
        /// StatoPVComune must be set. Returns the new id or -1.
        /// </summary>
        private int PresentatoreInsert(Presentatore item)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        IdTipoSoggetto = item.IdTipoSoggetto,
                        CodiceFiscale = item.CodiceFiscale,
                        Nome = item.Nome,
                        Cognome = item.Cognome,
                        DataNascita = GetDate(item.DataNascita),
                        CodiceStato = item.IndirizzoResidenza.StatoPVComune.CodiceStato,
                        Provincia = item.IndirizzoResidenza.StatoPVComune.Provincia,
                        Comune = item.IndirizzoResidenza.StatoPVComune.Comune,
                        CittaEstero = item.IndirizzoResidenza.StatoPVComune.CittaEstero,
                        Via = item.IndirizzoResidenza.Via,
                        Cap = item.IndirizzoResidenza.Cap,
                        DescrTipoSoggetto = item.DescrTipoSoggetto
                    });

                if (this.Connection.Execute(this.GetCommand("cmdPresentatoreInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Writes the legal representative with birthplace, residence, qualification and name.
        /// Returns the new id, or -1 when no row was written.
        /// </summary>
        private int RapppresentanteLegaleInsert(RappresentanteLegale item)
        {
            int ret = -1;
            try
            {
                // IdInQualitaDi is stored one lower than the value the model carries whenever it
                // exceeds 1: a model value of 5 is written as 4, while 0 and 1 pass through
                // unchanged. BaseDichiarazioneGet adds the 1 back on read, so the two adjustments
                // must always change together. The model keeps its own value.
                int idInQualitaDi = item.IdInQualitaDi;
                if (idInQualitaDi > 1)
                    idInQualitaDi = idInQualitaDi - 1;
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        IdTipoCfPIva = item.IdTipoCfPIva,
                        CodiceFiscale = item.CodiceFiscale,
                        PartitaIva = item.PartitaIva,
                        Nome = item.Nome,
                        Cognome = item.Cognome,
                        DataNascita = GetDate(item.DataNascita),
                        Nascita_Stato = item.StatoPVComuneNascita.CodiceStato,
                        Nascita_Provincia = item.StatoPVComuneNascita.Provincia,
                        Nascita_Comune = item.StatoPVComuneNascita.Comune,
                        Nascita_Estero = item.StatoPVComuneNascita.CittaEstero,
                        IdInQualitaDi = idInQualitaDi,
                        FlagPresDatiResidenza = item.FlagPresDatiResidenza,
                        Res_Stato = item.IndirizzoResidenza.StatoPVComune.CodiceStato,
                        Res_Provincia = item.IndirizzoResidenza.StatoPVComune.Provincia,
                        Res_Comune = item.IndirizzoResidenza.StatoPVComune.Comune,
                        Res_Estero = item.IndirizzoResidenza.StatoPVComune.CittaEstero,
                        Via = item.IndirizzoResidenza.Via,
                        Cap = item.IndirizzoResidenza.Cap,
                        Denominazione = item.Denominazione
                    });

                if (this.Connection.Execute(this.GetCommand("cmdRappresentanteLegaleInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }

        /// <summary>
        /// Runs cmdSbloccaDichiarazione for one declaration and returns true when at least one row
        /// changed.
        /// </summary>
        public bool SbloccaDichiarazione(int IdDichiarazione)
        {
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        Id = IdDichiarazione
                    });
                return (this.Connection.Execute(this.GetCommand("cmdSbloccaDichiarazione"), p) > 0);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes a declaration loaded by the matching Get, since the steps use the ids held in
        /// its nested objects. Model-specific rows go first, and the base part is removed only when
        /// the model row was deleted. An ICRIC declaration with IdTipoIndennita other than 1 or 2,
        /// or an unlisted model, returns false and keeps its base row.
        /// </summary>
        public bool DeleteDichiarazione(BaseDichiarazione Dichiarazione)
        {
            try
            {
                bool ret = false;
                //Elimina dichiarzione in funzione del modell
                switch ((Model.ModelEnum.TIPOLOGIA_MODELLI)Dichiarazione.Stringa.IdTipoModello)
                {
                    // Hospital stays are removed before the indemnity type is checked, so they go
                    // even when neither branch below applies.
                    case Model.ModelEnum.TIPOLOGIA_MODELLI.ICRIC:
                        DeleteRicoveri(Dichiarazione);
                        // Indemnity type 1 deletes the accompaniment row alone; type 2 deletes the
                        // frequency row together with its linked rows.
                        if (Dichiarazione.Stringa.IdTipoIndennita == 1)
                            ret = SqlMapper.Execute(this.Connection, this.GetCommand("cmdICRIC_AccompagnamentoDelete"), new DynamicParameters
                                        (new { Id = Dichiarazione.Id })) > 0;
                        else if (Dichiarazione.Stringa.IdTipoIndennita == 2)
                            ret = DeleteICRIC_Frequenza(Dichiarazione);
                        break;
                    case Model.ModelEnum.TIPOLOGIA_MODELLI.ICLAV:
                        DeleteAttivitaLavorativaICLAV(Dichiarazione);
                        ret = SqlMapper.Execute(this.Connection, this.GetCommand("cmdICLAVDelete"), new DynamicParameters
                                        (new { Id = Dichiarazione.Id })) > 0;
                        break;
                    // DeleteSoggiorni returns true or throws, so the ACC_AS_PS row is always
                    // attempted. Hospital stays are deleted for AS types 2 and 4, the same types
                    // ACC_AS_PS_Insert saves them for.
                    case Model.ModelEnum.TIPOLOGIA_MODELLI.ACC_AS_PS:
                        ret = this.DeleteSoggiorni(Dichiarazione.Id);
                        if (Dichiarazione.Stringa.IdTipoAS == 2 || Dichiarazione.Stringa.IdTipoAS == 4)
                        {
                            DeleteRicoveriAS(Dichiarazione);
                        }
                        // The base part then follows only when the ACC_AS_PS delete affected a
                        // row.
                        if (ret)
                            ret = SqlMapper.Execute(this.Connection, this.GetCommand("cmdACC_AS_PS_Delete"), new DynamicParameters
                                        (new { Id = Dichiarazione.Id })) > 0;
                        break;
                }
                // Elimina Core Dichiarazione
                if (ret)
                    ret = DeleteBaseDichiarazione(Dichiarazione);
                return ret;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Removes the base row, then the holder and the presenter through DapperExtensions Delete,
        /// which deletes by the entity's key. A false result from any of these three stops the
        /// rest. The document, legal representative, contact and delegation deletes that follow do
        /// not change ret.
        /// </summary>
        private bool DeleteBaseDichiarazione(BaseDichiarazione Dichiarazione)
        {
            bool ret;
            try
            {
                //Elimina Clasi annidate
                ret = SqlMapper.Execute(this.Connection, this.GetCommand("cmdDichiarazioneDelete"), new DynamicParameters
                                            (new { Id = Dichiarazione.Id })) > 0;
                if (ret)
                    ret = this.Connection.Delete<Titolare>(Dichiarazione.Anagrafica.Titolare);
                // A null presenter is skipped without changing ret.
                if (ret && Dichiarazione.Presentatore != null)
                    ret = this.Connection.Delete<Presentatore>(Dichiarazione.Presentatore);
                // The document is deleted before the legal representative it belongs to.
                if (ret && Dichiarazione.Anagrafica.RappresentanteLegale != null && Dichiarazione.Anagrafica.RappresentanteLegale.DocumentoRiconoscimento != null)
                    SqlMapper.Execute(this.Connection, this.GetCommand("cmdDocumentoRiconoscimentoDelete"), new DynamicParameters
                        (new { Id = Dichiarazione.Anagrafica.RappresentanteLegale.DocumentoRiconoscimento.Id }));
                if (ret && Dichiarazione.Anagrafica.RappresentanteLegale != null)
                    this.Connection.Delete<RappresentanteLegale>(Dichiarazione.Anagrafica.RappresentanteLegale);
                if (ret && Dichiarazione.Contatto != null)
                    SqlMapper.Execute(this.Connection, this.GetCommand("cmdContattoDelete")
                        , new DynamicParameters(new { Id = Dichiarazione.Contatto.Id }));
                if (ret && Dichiarazione.DatiDelega != null)
                    SqlMapper.Execute(this.Connection, this.GetCommand("cmdDocumentoDelegaDelete")
                       , new DynamicParameters(new { Id = Dichiarazione.DatiDelega.Id }));
            }
            catch (Exception)
            {
                throw;
            }

            return ret;
        }
        #endregion
        #region Delete Ricoveri

        /// <summary>
        /// Deletes the ACC_AS_PS hospital stays by declaration id, the periods before their yearly
        /// records. The cast needs an ACC_AS_PS object.
        /// </summary>
        private void DeleteRicoveriAS(BaseDichiarazione Dichiarazione)
        {
            try
            {
                ACC_AS_PS tmp = (ACC_AS_PS)Dichiarazione;

                SqlMapper.Execute(this.Connection, this.GetCommand("cmdRicoveriACC_ASPS_PeriodiDelete"), new DynamicParameters(new { IdDichiarazione = tmp.Id }));
                SqlMapper.Execute(this.Connection, this.GetCommand("cmdRicoveriACC_ASPS_DichDelete"), new DynamicParameters(new { IdDichiarazione = tmp.Id }));
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Deletes the previous year's stay periods, then the stay record itself, both by the
        /// loaded record's id.
        /// </summary>
        private void DeleteRicoveri(BaseDichiarazione Dichiarazione)
        {

            try
            {
                // A declaration saved with the certificate delivered has no hospital stay, and
                // loads with RicoveroAnnoPrecedente null: there is nothing to delete then.
                if (Dichiarazione.RicoveroAnnoPrecedente == null)
                    return;
                SqlMapper.Execute(Connection, this.GetCommand("cmdRicoveriPeriodiDelete"),
                    new DynamicParameters(new { IdRicovero = Dichiarazione.RicoveroAnnoPrecedente.Id }));
                SqlMapper.Execute(Connection, this.GetCommand("cmdRicoveroDelete"),
                    new DynamicParameters(new { Id = Dichiarazione.RicoveroAnnoPrecedente.Id }));

            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region Delete Attivita Lavorativa (ICLAV)

        /// <summary>
        /// Deletes the periods of both yearly activities, then the activities by declaration id.
        /// AttivitaLavCorrente and AttivitaLavPrecedente must both have been loaded, since their
        /// ids are read.
        /// </summary>
        private void DeleteAttivitaLavorativaICLAV(BaseDichiarazione Dichiarazione)
        {
            try
            {
                ICLAV dich = (ICLAV)Dichiarazione;
                SqlMapper.Execute(Connection, this.GetCommand("cmdPeriodiAttivitaLavorativaDelete"),
                         new DynamicParameters(new { IdAttivitaLavorativa = dich.AttivitaLavCorrente.Id }));
                SqlMapper.Execute(Connection, this.GetCommand("cmdPeriodiAttivitaLavorativaDelete"),
                         new DynamicParameters(new { IdAttivitaLavorativa = dich.AttivitaLavPrecedente.Id }));
                SqlMapper.Execute(Connection, this.GetCommand("cmdAttivitaLavorativaDelete"),
                         new DynamicParameters(new { IdDichiarazione = dich.Id }));
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region Delete Soggiorni ACC_AS_PS

        /// <summary>
        /// Deletes the Italian and the foreign stays of the declaration, whichever kind was saved.
        /// Returns true unless a command throws.
        /// </summary>
        private bool DeleteSoggiorni(int IdDichiarazione)
        {
            try
            {
                SqlMapper.Execute(Connection, this.GetCommand("cmdSoggiorniItaliaDichDelete"), new DynamicParameters(new { IdDichiarazione = IdDichiarazione }));
                SqlMapper.Execute(Connection, this.GetCommand("cmdSoggiorniEsteroDichDelete"), new DynamicParameters(new { IdDichiarazione = IdDichiarazione }));
                return true;
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
        #region Delete ICRIC_Frequenza

        /// <summary>
        /// Deletes the frequency row, then the other parent with its document and contact, the
        /// school with its contact, and the decree. Only the first delete sets the return value.
        /// </summary>
        private bool DeleteICRIC_Frequenza(BaseDichiarazione Dichiarazione)
        {
            bool ret;
            try
            {
                ICRIC_Frequenza item = (ICRIC_Frequenza)Dichiarazione;
                //Elimina ICRIC_Frequenza
                ret = SqlMapper.Execute(this.Connection, this.GetCommand("cmdICRIC_FrequenzaDelete"), new DynamicParameters
                            (new { Id = item.Id })) > 0;
                //Elimina ICRIC_Frequenza class
                if (item.AltroGenitoreRL != null)
                {
                    // The other parent's document and contact are deleted only when they were
                    // loaded, using the ids held on those objects.
                    SqlMapper.Execute(Connection,
                         this.GetCommand("cmdAltroGenitoreRLDelete"), new DynamicParameters(new { Id = item.AltroGenitoreRL.Id }));
                    if (item.AltroGenitoreRL.DocumentoRiconoscimento != null)
                        SqlMapper.Execute(Connection,
                             this.GetCommand("cmdAltroGenitoreDocRicDelete"), new DynamicParameters(new { Id = item.AltroGenitoreRL.DocumentoRiconoscimento.Id }));
                    if (item.AltroGenitoreRL.Contatto != null)
                        SqlMapper.Execute(Connection,
                             this.GetCommand("cmdContattoDelete"), new DynamicParameters(new { Id = item.AltroGenitoreRL.Contatto.Id }));
                }
                if (item.Istituto != null)
                {
                    SqlMapper.Execute(Connection,
                         this.GetCommand("cmdIstitutoDelete"), new DynamicParameters(new { Id = item.Istituto.Id }));
                    if (item.Istituto.Contatto != null)
                        SqlMapper.Execute(Connection,
                             this.GetCommand("cmdContattoDelete"), new DynamicParameters(new { Id = item.Istituto.Contatto.Id }));
                }
                //Elimina DecretoAffidamento
                if (item.IdDecretoAffidamento != null)
                    SqlMapper.Execute(Connection,
                         this.GetCommand("cmdDecretoAffidamentoDelete"), new DynamicParameters(new { Id = item.IdDecretoAffidamento }));

            }
            catch (Exception)
            {
                throw;
            }
            return ret;
        }

        #endregion
        #region Documenti

        /// <summary>
        /// Writes the legal representative's identity document keyed by declaration, with unset
        /// dates stored as NULL. Returns the new id or -1.
        /// </summary>
        private int Documento_Gen_RL_Insert(Documento item, int iddichiarazione)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                     new DynamicParameters(new
                     {
                         IdDichiarazione = iddichiarazione,
                         IdTipoDocumento = item.IdTipoDocumento,
                         Numero = item.Numero,
                         RilasciatoDa = item.RilasciatoDa,
                         DataRilascio = GetDate(item.DataRilascio),
                         DataScadenza = GetDate(item.DataScadenza)
                     });
                if (Connection.Execute(this.GetCommand("cmdDocumentoGenRlInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        /// <summary>
        /// Writes the delegation document and its delegation date and number, keyed by declaration.
        /// Returns the new id or -1.
        /// </summary>
        private int Documento_Delega_Insert(DatiDelega item, int iddichiarazione)
        {
            int ret = -1;
            try
            {
                DynamicParameters p =
                     new DynamicParameters(new
                     {
                         IdDichiarazione = iddichiarazione,
                         IdTipoDocumento = item.IdTipoDocumento,
                         Numero = item.Numero,
                         RilasciatoDa = item.RilasciatoDa,
                         DataRilascio = GetDate(item.DataRilascio),
                         DataScadenza = GetDate(item.DataScadenza),
                         DataDelega = GetDate(item.DataDelega),
                         NumeroDelega = item.NumeroDelega
                     });
                if (Connection.Execute(this.GetCommand("cmdDocumentoDelegaInsert"), p) > 0)
                    ret = GetIdentity();
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        #endregion
        #region ICRIC

        /// <summary>
        /// Writes the accompaniment row linked to the base declaration; returns true when a row was
        /// written.
        /// </summary>
        private bool ICRIC_DichInsert(ICRIC_Accompagnamento item, int IdDichiarazione)
        {
            try
            {
                DynamicParameters p =
                    new DynamicParameters(new
                    {
                        IdDichiarazione = IdDichiarazione,
                        FlagNoDichResidDich = item.FlagNoDichResidDichiarante,
                        IsConsegnatoCert = item.IsConsegnatoCert
                    });
                return (this.Connection.Execute(this.GetCommand("cmdICRIC_AccompagnamentoInsert"), p) > 0);
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }
        /// <summary>
        /// Writes one row per period under idRicovero and returns true once the loop ends. Row
        /// counts are not checked, so an empty collection also gives true.
        /// </summary>
        private bool ICRIC_PeriodiRicoveroInsert(ObservableCollection<Periodo> periodi, int idRicovero)
        {
            bool ret = false;
            try
            {
                foreach (var item in periodi)
                {
                    DynamicParameters p =
                        new DynamicParameters(new
                        {
                            IdRicovero = idRicovero,
                            Dal = item.Dal,
                            Al = item.Al,
                        });
                    Connection.Execute(this.GetCommand("cmdPeriodoRicoveroInsert"), p);
                }
                ret = true;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return ret;
        }
        #endregion

        #region Util
        /// <summary>
        /// Maps an unset date to null: both null and DateTime.MinValue, the default of DateTime,
        /// give null, and any later value is returned as is.
        /// </summary>
        private DateTime? GetDate(DateTime? data)
        {
            DateTime? ret = null;
            if (data.HasValue && data > DateTime.MinValue)
                ret = data;
            return ret;
        }
        #endregion
    }
}
