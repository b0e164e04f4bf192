/*
 * Business layer for the declarations. Each public method opens its own
 * DALManager<IDichiarazioneDAL>, calls Open, delegates one operation to TypedDAL, and lets the
 * using block dispose the manager, so calls share no connection or state. Around that delegation,
 * the declaration getters and inserts normalise the model. CleanupDefaultFields blanks sub-objects
 * whose guarding flags are off, SetEmailConferma copies Email and Pec into their confirmation
 * fields, and SetupStringa derives Stringa.IsSollecito from the AnnoCampagna application setting.
 * The remaining members pass their arguments straight through to the DAL.
 */
using System;
using DichiarazioniOfflineWPF.Model;
using DichiarazioniOfflineWPF.DAL;
using System.Collections.ObjectModel;
using System.Configuration;

namespace DichiarazioniOfflineWPF2017.BL
{
    public class DichiarazioniBL:IDichiarazioniBL
    {
        /// <summary>
        /// Normalises a declaration in place: objects behind a false flag are replaced by fresh
        /// empty instances and dependent values are nulled. It expects item.Anagrafica, its
        /// RappresentanteLegale and Titolare, and item.Presentatore to be non-null. Any exception
        /// is rethrown to the caller unchanged.
        /// </summary>
        public void CleanupDefaultFields(BaseDichiarazione item)
        {
            try
            {
                // The representative is kept when either flag is set. For example, FlagPresRappLeg
                // false with FlagLegittimato true keeps it, though its residence may still be
                // dropped below. With both flags false, the whole representative is replaced by an
                // empty one.
                if (!item.FlagPresRappLeg && !item.FlagLegittimato)
                    item.Anagrafica.RappresentanteLegale = new RappresentanteLegale();
                else
                {
                    // A kept representative without FlagPresDatiResidenza loses any residence
                    // address previously entered.
                    if (!item.Anagrafica.RappresentanteLegale.FlagPresDatiResidenza)
                        item.Anagrafica.RappresentanteLegale.IndirizzoResidenza = new Indirizzo();
                }

                // DataDecesso and IdTipoSoggLegittimato are nulled whenever FlagLegittimato is
                // false, whatever values they held.
                if (!item.FlagLegittimato)
                {
                    item.DataDecesso = null;
                    item.IdTipoSoggLegittimato = null;
                }

                // A presenter residence whose StatoPVComune has no Provincia is treated as not
                // filled in and replaced by a blank address. A null residence is left untouched.
                // This check expects StatoPVComune to be non-null.
                if (item.Presentatore.IndirizzoResidenza != null && string.IsNullOrEmpty(item.Presentatore.IndirizzoResidenza.StatoPVComune.Provincia))
                {
                    item.Presentatore.IndirizzoResidenza = new Indirizzo();
                    // This relies on a new Indirizzo exposing a non-null StatoPVComune.
                    // CodiceStato is explicitly set to an empty string rather than left as the
                    // constructor gives it.
                    item.Presentatore.IndirizzoResidenza.StatoPVComune.CodiceStato = string.Empty;
                }

                // After cleanup, Titolare.Residenza is never null, so readers of it get an object
                // even when nothing was entered.
                if (item.Anagrafica.Titolare.Residenza == null)
                    item.Anagrafica.Titolare.Residenza = new Indirizzo();

            }
            catch(Exception)
            {
                throw;
            }

        }

        #region IDichiarazioniBL Members

        /// <summary>
        /// Runs the DAL schema upgrade on its own connection; failures propagate unchanged to the
        /// caller.
        /// </summary>
        public void DbUpgrade()
        {
            try
            {
                // This is the pattern used by every DAL call in the class. Open must precede any
                // TypedDAL access, and the using block disposes the manager even when the call
                // throws or returns from inside it.
                using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
                {
                    dalman.Open();
                    dalman.TypedDAL.DbUpgrade();
                }

            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Prefills the confirmation fields so a loaded contact starts with EmailConferma equal to
        /// Email and PecConferma equal to Pec. The contact must be non-null.
        /// </summary>
        private void SetEmailConferma(Contatto ret)
        {
            ret.EmailConferma = ret.Email;
            ret.PecConferma = ret.Pec;
        }

        #endregion

        #region ACC_AS_PS
        /// <summary>
        /// Loads the declaration, then prepares it for display: confirmation emails, IsSollecito
        /// and the DatiRicovero flags below. Unlike the ICRIC getters, no CleanupDefaultFields pass
        /// runs here.
        /// </summary>
        public ACC_AS_PS ACC_AS_PS_Get(int IdDichiarazione, int AnnoCorrente)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                var ret = dalman.TypedDAL.ACC_AS_PS_Get(IdDichiarazione, AnnoCorrente);
                SetEmailConferma(ret.Contatto);
                SetupStringa(ret);
                        // HasNotRicovero is forced false when HasRicoveroCaricoSSN or
                        // HasRicoveroCaricoProprio is set. For example, a loaded block with
                        // CaricoSSN true and HasNotRicovero true ends with HasNotRicovero false.
                        // The flag is never set to true here.
                        if (ret.DatiRicoveroAnnoPrecedente.HasRicoveroCaricoSSN || ret.DatiRicoveroAnnoPrecedente.HasRicoveroCaricoProprio)
                            ret.DatiRicoveroAnnoPrecedente.HasNotRicovero = false;

                        // The same rule applies to the current-year block, independently of the
                        // previous-year result.
                        if (ret.DatiRicoveroAnnoInCorso.HasRicoveroCaricoSSN || ret.DatiRicoveroAnnoInCorso.HasRicoveroCaricoProprio)
                            ret.DatiRicoveroAnnoInCorso.HasNotRicovero = false;

                	return ret;
            }
        }

        /// <summary>
        /// Cleanup runs before the connection opens, so the DAL receives the normalised item. The
        /// item is modified in place, so the caller also sees the blanked fields.
        /// </summary>
        public bool ACC_AS_PS_Insert(ACC_AS_PS item)
        {
            CleanupDefaultFields(item);
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ACC_AS_PS_Insert(item);
            }
        }

        #endregion

        #region ICRIC

        /// <summary>
        /// Besides confirmation emails and IsSollecito, this getter also runs CleanupDefaultFields
        /// on the loaded declaration.
        /// </summary>
        public ICRIC_Frequenza ICRIC_FrequenzaGet(int IdDichiarazione, int AnnoCorrente)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                var ret = dalman.TypedDAL.ICRIC_FrequenzaGet(IdDichiarazione, AnnoCorrente);
                CleanupDefaultFields(ret);
                SetEmailConferma(ret.Contatto);
                // AltroGenitoreRL and Istituto contacts are prefilled only when both the owner and
                // its Contatto are present. By contrast, ret.Contatto is used without a null
                // check.
                if (ret.AltroGenitoreRL != null && ret.AltroGenitoreRL.Contatto != null)
                    SetEmailConferma(ret.AltroGenitoreRL.Contatto);
                if (ret.Istituto != null && ret.Istituto.Contatto != null)
                    SetEmailConferma(ret.Istituto.Contatto);
                SetupStringa(ret);
                return ret;
            }
        }

        /// <summary>
        /// Same flow as ICRIC_FrequenzaGet, without the secondary contacts. ret is returned after
        /// the manager has already been disposed.
        /// </summary>
        public ICRIC_Accompagnamento ICRIC_AccompagnamentoGet(int IdDichiarazione, int AnnoCorrente)
        {
            ICRIC_Accompagnamento ret = null;
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                ret = dalman.TypedDAL.ICRIC_AccompagnamentoGet(IdDichiarazione, AnnoCorrente);
                CleanupDefaultFields(ret);
                SetEmailConferma(ret.Contatto);
                SetupStringa(ret);
            }
            return ret;
        }

        public bool ICRIC_FrequenzaInsert(ICRIC_Frequenza item)
        {
            CleanupDefaultFields(item);
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ICRIC_FrequenzaInsert(item);
            }
        }

        public bool ICRIC_AccompagnamentoInsert(ICRIC_Accompagnamento item)
        {
            CleanupDefaultFields(item);
            // This runs after CleanupDefaultFields, so with FlagNoDichResidDichiarante set the
            // presenter residence is blanked whatever its Provincia was.
            if (item.FlagNoDichResidDichiarante)
            {
                item.Presentatore.IndirizzoResidenza = new Indirizzo();
                item.Presentatore.IndirizzoResidenza.StatoPVComune.CodiceStato = string.Empty;
            }
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ICRIC_AccompagnamentoInsert(item);
            }
        }

        #endregion

        #region ICLAV
        /// <summary>
        /// Only confirmation emails and IsSollecito are applied; no cleanup pass runs on the loaded
        /// item.
        /// </summary>
        public ICLAV ICLAV_Get(int IdDichiarazione, int AnnoCorrente)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                var ret = dalman.TypedDAL.ICLAV_Get(IdDichiarazione, AnnoCorrente);
                SetEmailConferma(ret.Contatto);
                SetupStringa(ret);
                return ret;
            }
        }

        public bool ICLAVInsert(ICLAV item)
        {
            CleanupDefaultFields(item);
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ICLAVInsert(item);
            }
        }

        #endregion

        #region Acquisitore
        public Acquisitore AcquisitoreGet()
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.AcquisitoreGet();
            }
        }

        /// <summary>
        /// Always calls AcquisitoreInsert, whether or not a record already exists.
        /// AnagraficaFornitoreSave, by contrast, branches on IsNew.
        /// </summary>
        public bool AcquisitoreSave(Acquisitore item)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.AcquisitoreInsert(item);
            }
        }

        public bool AcquisitoreExist() 
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.AcquisitoreExist();
            }
        }
        #endregion

        #region AnagraficaFornitore
        public AnagraficaFornitore AnagraficaFornitoreGet()
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.AnagraficaFornitoreGet();
            }
        }

        public bool AnagraficaFornitoreSave(AnagraficaFornitore item)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                // IsNew decides the DAL call: true goes to AnagraficaFornitoreInsert, false to
                // AnagraficaFornitoreUpdate.
                if (item.IsNew)
                    return dalman.TypedDAL.AnagraficaFornitoreInsert(item);
                else
                    return dalman.TypedDAL.AnagraficaFornitoreUpdate(item);
            }
        }

        public bool AnagraficaFornitoreExist() 
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.AnagraficaFornitoreExist();
            }
        }
        #endregion

        #region Generiche

        public bool SbloccaDichiarazione(int IdDichiarazione)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.SbloccaDichiarazione(IdDichiarazione);
            }
        }
        
        public bool DeleteDichiarazione(BaseDichiarazione Dichiarazione)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.DeleteDichiarazione(Dichiarazione);
            }
        }

        public bool UpdateDichFlagAnnullamento(int IdDichiarazione, bool annullamento)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.UpdateDichFlagAnnullamento(IdDichiarazione, annullamento);
            }
        }

        /// <summary>
        /// All three filters reach the DAL unchanged, nulls included; the DAL decides how a null
        /// filter is applied.
        /// </summary>
        public ObservableCollection<RicercaDichiarazioneResult> DichiarazioneRicerca(int? IdTipoModello, string CodiceFiscale, int? AnnoEmissione)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.DichiarazioneRicerca(IdTipoModello, CodiceFiscale, AnnoEmissione);
            }
        }

        public int CountDichiarazioni()
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.CountDichiarazioni();
            }
        }
        #endregion

        #region Packaging

        #region Unpackage
        public ObservableCollection<Package> PackagesGet()
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.PackagesGet();
            }
        }

        public ObservableCollection<object> DichiarazioniPackageGet(int IdPackage)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.DichiarazioniPackageGet(IdPackage);
            }
        }
        #endregion

        #region Pack
        public ObservableCollection<RicercaDichiarazioneResult> LoadDichToPack(int Anno)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.LoadDichToPack(Anno);
            }
        }

        public bool UnlockPackage(int IdPackage)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.UnlockPackage(IdPackage);
            }
        }

        public bool UpdateDichAfterPackage(Package package)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.UpdateDichAfterPackage(package);
            }
        }
        #endregion
        #endregion

        #region Stringa

        /// <summary>
        /// Sets IsSollecito true when Stringa.AnnoEmissione differs from the AnnoCampagna app
        /// setting. For example, 2016 against "2017" gives true, while 2017 gives false. A missing
        /// setting converts to 0, so every nonzero year gives true. A non-numeric setting raises
        /// FormatException, which is rethrown.
        /// </summary>
        private void SetupStringa(BaseDichiarazione dich)
        {
            try
            {
                dich.Stringa.IsSollecito = dich.Stringa.AnnoEmissione != Convert.ToInt32(ConfigurationManager.AppSettings["AnnoCampagna"]);
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Asks the DAL whether the given value is already stored; the string is forwarded as is,
        /// with no trimming or null check.
        /// </summary>
        public bool ExistingStringa(string stringa)
        {
            using (DALManager<IDichiarazioneDAL> dalman = new DALManager<IDichiarazioneDAL>())
            {
                dalman.Open();
                return dalman.TypedDAL.ExistingStringa(stringa);
            }
        }

        #endregion 
    }
}
