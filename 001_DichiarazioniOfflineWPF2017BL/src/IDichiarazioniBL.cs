/*
 * Contract implemented by DichiarazioniBL. It provides a Get/Insert pair for each declaration
 * model, Get/Save/Exist calls for Acquisitore and AnagraficaFornitore, and common search, unlock,
 * delete, count and annullamento operations. It also covers the package workflow and the Stringa
 * existence check. Every method works on a single DAL connection per call in the implementation.
 */
using DichiarazioniOfflineWPF.Model;
using System.Collections.ObjectModel;

namespace DichiarazioniOfflineWPF2017.BL
{
    public interface IDichiarazioniBL
    {
        void DbUpgrade();
        
        #region FrequenzaScuola
        ICRIC_Frequenza ICRIC_FrequenzaGet(int IdDichiarazione, int AnnoCorrente);
        bool ICRIC_FrequenzaInsert(ICRIC_Frequenza item);
        #endregion FrequenzaScuola
        
        #region Pagopa
        ICLAV ICLAV_Get(int IdDichiarazione, int AnnoCorrente);
        bool ICLAVInsert(ICLAV item);
        /// <summary>
        /// Exposed so callers can normalise a declaration themselves; the implementation's Insert
        /// methods already call it before saving.
        /// </summary>
        void CleanupDefaultFields(BaseDichiarazione item);
        #endregion Pagopa

        #region Accompagnamento
        ICRIC_Accompagnamento ICRIC_AccompagnamentoGet(int IdDichiarazione, int AnnoCorrente);
        /// <summary>
        /// Returns the DAL's boolean result. The implementation may also blank the presenter
        /// residence when FlagNoDichResidDichiarante is set.
        /// </summary>
        bool ICRIC_AccompagnamentoInsert(ICRIC_Accompagnamento item);
        #endregion Accompagnamento

        #region ACC_AS_PS
        ACC_AS_PS ACC_AS_PS_Get(int IdDichiarazione, int AnnoCorrente);
        bool ACC_AS_PS_Insert(ACC_AS_PS item);
        #endregion ACC_AS_PS

        #region Acquisitore
        Acquisitore AcquisitoreGet();
        bool AcquisitoreSave(Acquisitore item);
        bool AcquisitoreExist();
        #endregion

        #region Fornitore
        AnagraficaFornitore AnagraficaFornitoreGet();
        /// <summary>
        /// The implementation inserts or updates depending on the item's IsNew flag.
        /// </summary>
        bool AnagraficaFornitoreSave(AnagraficaFornitore item);
        bool AnagraficaFornitoreExist();
        #endregion
        
        #region Common
        bool SbloccaDichiarazione(int IdDichiarazione);
        bool DeleteDichiarazione(BaseDichiarazione Dichiarazione);
        bool UpdateDichFlagAnnullamento(int IdDichiarazione, bool annullamento);
        ObservableCollection<RicercaDichiarazioneResult> DichiarazioneRicerca(int? IdTipoModello, string CodiceFiscale, int? AnnoEmissione);
        int CountDichiarazioni();
        #endregion

        #region Packaging
        /// <summary>
        /// The implementation passes each packaging call straight to the DAL with no processing of
        /// its own.
        /// </summary>
        ObservableCollection<Package> PackagesGet();
        ObservableCollection<object> DichiarazioniPackageGet(int IdPackage);
        ObservableCollection<RicercaDichiarazioneResult> LoadDichToPack(int Anno);
        bool UnlockPackage(int IdPackage);
        bool UpdateDichAfterPackage(Package package);
        #endregion

        #region Stringa
        bool ExistingStringa(string stringa);
        #endregion
    }
}
