/*
 * Declares the operations of the declaration store. These cover insert and read of the form
 * sections (ACC_AS_PS, ICLAV, ICRIC), the keyless Acquisitore and AnagraficaFornitore records,
 * counting and search, package handling, unlock, cancel flag, delete and a database upgrade step.
 */
using System.Collections.ObjectModel;
using DichiarazioniOfflineWPF.Model;

namespace DichiarazioniOfflineWPF.DAL
{
    public interface IDichiarazioneDAL
    {
        bool ACC_AS_PS_Insert(ACC_AS_PS item);
        /// <summary>
        /// Each section read takes a declaration id together with a year, so a caller must supply
        /// both to address one section.
        /// </summary>
        ACC_AS_PS ACC_AS_PS_Get(int IdDichiarazione, int AnnoCorrente);
        bool AcquisitoreInsert(Acquisitore item);
        /// <summary>
        /// AcquisitoreGet and AnagraficaFornitoreGet take no key, and each has an Exist counterpart
        /// a caller can check before reading.
        /// </summary>
        Acquisitore AcquisitoreGet();
        bool AcquisitoreExist();
        AnagraficaFornitore AnagraficaFornitoreGet();
        bool AnagraficaFornitoreInsert(AnagraficaFornitore item);
        bool AnagraficaFornitoreExist();
        bool AnagraficaFornitoreUpdate(AnagraficaFornitore item);
        int CountDichiarazioni();
        ObservableCollection<Package> PackagesGet();
        bool ExistingStringa(string stringa);
        bool ICLAVInsert(ICLAV item);
        ICLAV ICLAV_Get(int IdDichiarazione, int AnnoCorrente);
        ICRIC_Frequenza ICRIC_FrequenzaGet(int IdDichiarazione, int AnnoCorrente);
        bool ICRIC_FrequenzaInsert(ICRIC_Frequenza item);
        ICRIC_Accompagnamento ICRIC_AccompagnamentoGet(int IdDichiarazione, int AnnoCorrente);
        bool ICRIC_AccompagnamentoInsert(ICRIC_Accompagnamento item);
        ObservableCollection<RicercaDichiarazioneResult> LoadDichToPack(int Anno);
        /// <summary>
        /// IdTipoModello and AnnoEmissione are nullable and CodiceFiscale is a reference, so any of
        /// the three criteria can be passed as null.
        /// </summary>
        ObservableCollection<RicercaDichiarazioneResult> DichiarazioneRicerca(int? IdTipoModello, string CodiceFiscale, int? AnnoEmissione);
        bool SbloccaDichiarazione(int IdDichiarazione);
        /// <summary>
        /// Items come back as object rather than a typed model, so callers cast each element
        /// themselves.
        /// </summary>
        ObservableCollection<object> DichiarazioniPackageGet(int IdPackage);
        bool DeleteDichiarazione(BaseDichiarazione Dichiarazione);
        bool UnlockPackage(int IdPackage);
        bool UpdateDichAfterPackage(Package package);
        void DbUpgrade();
        bool UpdateDichFlagAnnullamento(int IdDichiarazione, bool annullamento);
    }
}
