/*
 * A declaration model on BaseDichiarazione for school or training attendance. It holds the other
 * parent as a RappresentanteLegale, a custody decree, the institute, school-year choices and
 * several attendance dates and flags. Each setter stores the value and calls NotifyPropertyChanged
 * without any equality check. Some flag setters also reset dependent fields through their public
 * setters, so one UI change can raise several notifications; these cascades run in one direction
 * and only for the values noted at each setter. Validate adds no rules and returns the base
 * errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class ICRIC_Frequenza : BaseDichiarazione, IValidatableObject
    {
        #region Dichiarazioni
        /// <summary>
        /// The nested objects (other parent, decree, institute) are created eagerly and start
        /// non-null; the lookup list is not created and starts null.
        /// </summary>
        private RappresentanteLegale _AltroGenitoreRL = new RappresentanteLegale();
        private string _AnnoScolasticoScuolaObbligo;
        /// <summary>
        /// Null means no date given, and all three dates start null.
        /// </summary>
        private Nullable<DateTime> _DataInizioFreqCorsiFormaz = null;
        private Nullable<DateTime> _DataInizioFreqScuoleNoObbligo = null;
        private Nullable<DateTime> _DataInterruzioneScuolaObbl = null;
        private DecretoAffidamento _DecretoAffidamento = new DecretoAffidamento();
        private bool _FlagComunicazioniAltroGen = false;
        private bool _FlagDatiAltroGenitore = false;
        private bool _FlagEtaCompresa5_6_15_16 = false;
        private bool _FlagFreqCorsiFormaz;
        private bool _FlagFreqScuolaObbligo = false;
        private bool _FlagFreqScuoleNoObbligo;
        private bool _FlagStessaResidenza = false;
        private Nullable<int> _IdAltroGenitore;
        /// <summary>
        /// Starts at 2, not null, so a new declaration already carries a school-year id.
        /// </summary>
        private Nullable<int> _IdAnnoScolasticoScuolaObbligo =2;
        private Nullable<int> _IdDecretoAffidamento;
        private Nullable<int> _IdIstituto;
        /// <summary>
        /// Setting FlagEtaCompresa5_6_15_16 to false puts this back to 0.
        /// </summary>
        private int _IdTipoCambioIstituto = 0;
        private Istituto _Istituto = new Istituto();
        private ObservableCollection<BaseLookup> _ListaAnnoScolasticoScuolaObbligo;
        private Nullable<int> _IdAnnoScolasticoCambioIstitutoPerGet;
        #endregion

        public ICRIC_Frequenza()
            : base()
        {
            // This runs after base(), so it overrides whatever value the base constructor left in
            // FlagPresRappLeg.
            this.FlagPresRappLeg = true;
        }

        /// <summary>
        /// Replacing the object notifies under AltroGenitoreRL; this class reports no changes made
        /// inside the object.
        /// </summary>
        public RappresentanteLegale AltroGenitoreRL
        {
            get
            {
                return _AltroGenitoreRL;
            }

            set
            {
                _AltroGenitoreRL = value;
                this.NotifyPropertyChanged("AltroGenitoreRL");
            }
        }

        public string AnnoScolasticoScuolaObbligo
        {
            get
            {
                return _AnnoScolasticoScuolaObbligo;
            }

            set
            {
                _AnnoScolasticoScuolaObbligo = value;
                this.NotifyPropertyChanged("AnnoScolasticoScuolaObbligo");
            }
        }

        public Nullable<int> IdAnnoScolasticoCambioIstitutoPerGet
        {
            get
            {
                return _IdAnnoScolasticoCambioIstitutoPerGet;
            }

            // Unlike the other setters, this one calls no NotifyPropertyChanged, so a bound view
            // is not told of a new value.
            set
            {
                _IdAnnoScolasticoCambioIstitutoPerGet = value;
            }
        }

        public Nullable<int> IdAnnoScolasticoScuolaObbligo
        {
            get
            {
                return _IdAnnoScolasticoScuolaObbligo;
            }

            set
            {
                _IdAnnoScolasticoScuolaObbligo = value;
                this.NotifyPropertyChanged("IdAnnoScolasticoScuolaObbligo");
            }
        }

        /// <summary>
        /// Starts null until a list is assigned.
        /// </summary>
        public ObservableCollection<BaseLookup> ListaAnnoScolasticoScuolaObbligo
        {
            get
            {
                return _ListaAnnoScolasticoScuolaObbligo;
            }

            set
            {
                _ListaAnnoScolasticoScuolaObbligo = value;
                this.NotifyPropertyChanged("ListaAnnoScolasticoScuolaObbligo");
            }
        }

        public Nullable<DateTime> DataInizioFreqCorsiFormaz
        {
            get
            {
                return _DataInizioFreqCorsiFormaz;
            }

            set
            {
                _DataInizioFreqCorsiFormaz = value;
                this.NotifyPropertyChanged("DataInizioFreqCorsiFormaz");
            }
        }

        public Nullable<DateTime> DataInizioFreqScuoleNoObbligo
        {
            get
            {
                return _DataInizioFreqScuoleNoObbligo;
            }

            set
            {
                _DataInizioFreqScuoleNoObbligo = value;
                this.NotifyPropertyChanged("DataInizioFreqScuoleNoObbligo");
            }
        }

        /// <summary>
        /// Memorizza la data dell'intreruzione della scuola dell'obbligo.
        /// </summary>
        public Nullable<DateTime> DataInterruzioneScuolaObbl
        {
            get
            {
                return _DataInterruzioneScuolaObbl;
            }

            set
            {
                _DataInterruzioneScuolaObbl = value;
                this.NotifyPropertyChanged("DataInterruzioneScuolaObbl");
            }
        }

        public DecretoAffidamento DecretoAffidamento
        {
            get
            {
                return _DecretoAffidamento;
            }

            set
            {
                _DecretoAffidamento = value;
                this.NotifyPropertyChanged("DecretoAffidamento");
            }
        }

        public bool FlagComunicazioniAltroGen
        {
            get
            {
                return _FlagComunicazioniAltroGen;
            }

            set
            {
                _FlagComunicazioniAltroGen = value;
                this.NotifyPropertyChanged("FlagComunicazioniAltroGen");
            }
        }

        public bool FlagDatiAltroGenitore
        {
            get
            {
                return _FlagDatiAltroGenitore;
            }

            set
            {
                _FlagDatiAltroGenitore = value;
                this.NotifyPropertyChanged("FlagDatiAltroGenitore");
            }
        }

        public bool FlagEtaCompresa5_6_15_16
        {
            get
            {
                return _FlagEtaCompresa5_6_15_16;
            }

            // The field is written first, so the cascade reads the new value. Setting false goes
            // through public setters, and each dependent raises its own notification before this
            // one. First FlagFreqScuolaObbligo becomes false, which leaves the date alone. Then
            // the interruption date is cleared and IdTipoCambioIstituto is reset to 0. Setting
            // true leaves the dependents as they are.
            set
            {
                _FlagEtaCompresa5_6_15_16 = value;
                if (!_FlagEtaCompresa5_6_15_16)
                {
                    this.FlagFreqScuolaObbligo = false;
                    this.DataInterruzioneScuolaObbl = null;
                    this.IdTipoCambioIstituto = 0;
                }
                this.NotifyPropertyChanged("FlagEtaCompresa5_6_15_16");
            }
        }

        public bool FlagFreqCorsiFormaz
        {
            get
            {
                return _FlagFreqCorsiFormaz;
            }

            set
            {
                _FlagFreqCorsiFormaz = value;
                this.NotifyPropertyChanged("FlagFreqCorsiFormaz");
            }
        }

        public bool FlagFreqScuolaObbligo
        {
            get
            {
                return _FlagFreqScuolaObbligo;
            }

            set
            {
                _FlagFreqScuolaObbligo = value;
                // Setting true clears DataInterruzioneScuolaObbl through its setter; setting false
                // keeps any existing date.
                if (_FlagFreqScuolaObbligo == true)
                {
                    this.DataInterruzioneScuolaObbl = null;
                }
                this.NotifyPropertyChanged("FlagFreqScuolaObbligo");
            }
        }

        public bool FlagFreqScuoleNoObbligo
        {
            get
            {
                return _FlagFreqScuoleNoObbligo;
            }

            set
            {
                _FlagFreqScuoleNoObbligo = value;
                this.NotifyPropertyChanged("FlagFreqScuoleNoObbligo");
            }
        }

        public bool FlagStessaResidenza
        {
            get
            {
                return _FlagStessaResidenza;
            }

            set
            {
                _FlagStessaResidenza = value;
                // Setting true forces FlagComunicazioniAltroGen to false through its setter, whose
                // notification fires before this one; setting false leaves it untouched.
                if (_FlagStessaResidenza) this.FlagComunicazioniAltroGen = false;
                this.NotifyPropertyChanged("FlagStessaResidenza");
            }
        }

        public Nullable<int> IdAltroGenitore
        {
            get
            {
                return _IdAltroGenitore;
            }

            set
            {
                _IdAltroGenitore = value;
                this.NotifyPropertyChanged("IdAltroGenitore");
            }
        }

        public Nullable<int> IdDecretoAffidamento
        {
            get
            {
                return _IdDecretoAffidamento;
            }

            set
            {
                _IdDecretoAffidamento = value;
                this.NotifyPropertyChanged("IdDecretoAffidamento");
            }
        }

        public Nullable<int> IdIstituto
        {
            get
            {
                return _IdIstituto;
            }

            set
            {
                _IdIstituto = value;
                this.NotifyPropertyChanged("IdIstituto");
            }
        }

        /// <summary>
        /// Identificativo del tipo di cambio istituto da effettuare 0=null, 1=Stesso tipo, 2=Tipo diverso
        /// </summary>
        public int IdTipoCambioIstituto
        {
            get
            {
                return _IdTipoCambioIstituto;
            }

            set
            {
                _IdTipoCambioIstituto = value;
                this.NotifyPropertyChanged("IdTipoCambioIstituto");
            }
        }

        public Istituto Istituto
        {
            get
            {
                return _Istituto;
            }

            set
            {
                _Istituto = value;
                this.NotifyPropertyChanged("Istituto");
            }
        }

        /// <summary>
        /// This is the same pass-through as the other declarations: an empty local list
        /// concatenated with base.Validate's sequence.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();

            var errors = base.Validate(validationContext);
            return results.Concat(errors);
        }
    }
}
