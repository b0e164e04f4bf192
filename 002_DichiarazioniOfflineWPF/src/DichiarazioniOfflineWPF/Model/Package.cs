/*
 * Represents one package of declarations together with its campaign metadata (year, type,
 * procedure, version, file name, creation date, supplier) and four typed lists of declarations.
 * Every setter stores the value and calls NotifyPropertyChanged with the matching property name.
 * The four lists start empty, so a fresh Package can be filled by adding items without first
 * creating the collections. Validate adds no rules of its own and always yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class Package : BaseModel, IValidatableObject
    {
        #region attributi
        private int _AnnoCampagna;
        private DateTime? _DataCreazione;
        private AnagraficaFornitore _Fornitore;
        private Int32? _IdPackage;
        private string _NomeFile;
        private string _Procedura;
        private string _TipoCampagna;
        private bool _Unlocked;
        private string _Versione;
        /// <summary>
        /// The four collections are created in their field initializers, so they exist for every
        /// instance, including one built through the parameterless constructor; only a setter can
        /// later replace them, possibly with null.
        /// </summary>
        private ObservableCollection<ACC_AS_PS> _DichACC_AS_PS = new ObservableCollection<ACC_AS_PS>();
        private ObservableCollection<ICLAV> _DichICLAV = new ObservableCollection<ICLAV>();
        private ObservableCollection<ICRIC_Accompagnamento> _DichICRICAccompagnamento = new ObservableCollection<ICRIC_Accompagnamento>();
        private ObservableCollection<ICRIC_Frequenza> _DichICRICFrequenza = new ObservableCollection<ICRIC_Frequenza>();
        #endregion attributi

        #region costruttori
        /// <summary>
        /// Leaves AnnoCampagna at 0, Unlocked at false and every nullable or reference field,
        /// including Fornitore and IdPackage, at null.
        /// </summary>
        public Package() { }
        #endregion costruttori

        #region properties

        public int AnnoCampagna
        {
            get { return _AnnoCampagna; }
            set { _AnnoCampagna = value; NotifyPropertyChanged("AnnoCampagna"); }
        }

        public DateTime? DataCreazione
        {
            get { return _DataCreazione; }
            set { _DataCreazione = value; NotifyPropertyChanged("DataCreazione"); }
        }

        /// <summary>
        /// Replacing the whole collection notifies under the property name; adding or removing
        /// items is reported by the ObservableCollection itself, not by this setter.
        /// </summary>
        public ObservableCollection<ACC_AS_PS> DichACC_AS_PS
        {
            get { return _DichACC_AS_PS; }
            set { _DichACC_AS_PS = value; NotifyPropertyChanged("DichACC_AS_PS"); }
        }
        public ObservableCollection<ICLAV> DichICLAV
        {
            get { return _DichICLAV; }
            set { _DichICLAV = value; NotifyPropertyChanged("DichICLAV"); }
        }

        public ObservableCollection<ICRIC_Accompagnamento> DichICRICAccompagnamento
        {
            get { return _DichICRICAccompagnamento; }
            set { _DichICRICAccompagnamento = value; NotifyPropertyChanged("DichICRICAccompagnamento"); }
        }

        public ObservableCollection<ICRIC_Frequenza> DichICRICFrequenza
        {
            get { return _DichICRICFrequenza; }
            set { _DichICRICFrequenza = value; NotifyPropertyChanged("DichICRICFrequenza"); }
        }

        

        public AnagraficaFornitore Fornitore
        {
            get { return _Fornitore; }
            set { _Fornitore = value; NotifyPropertyChanged("Fornitore"); }
        }

        public Int32? IdPackage
        {
            get { return _IdPackage; }
            set { _IdPackage = value; NotifyPropertyChanged("IdPackage"); }
        }

        public string NomeFile
        {
            get { return _NomeFile; }
            set { _NomeFile = value; NotifyPropertyChanged("NomeFile"); }
        }


        public string Procedura
        {
            get { return _Procedura; }
            set { _Procedura = value; NotifyPropertyChanged("Procedura"); }
        }

        public string TipoCampagna
        {
            get { return _TipoCampagna; }
            set { _TipoCampagna = value; NotifyPropertyChanged("TipoCampagna"); }
        }


        public bool Unlocked
        {
            get { return _Unlocked; }
            set { _Unlocked = value; NotifyPropertyChanged("Unlocked"); }
        }


        public string Versione
        {
            get { return _Versione; }
            set { _Versione = value; NotifyPropertyChanged("Versione"); }
        }

        #endregion properties

        #region custom validation
        /// <summary>
        /// Always yields an empty sequence, so this method reports no failure for any content,
        /// including empty declaration lists or a null Fornitore.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            yield break;
        }
        #endregion custom validation
    }
}
