/*
 * Adds to BaseDichiarazione a set of flags, dates and ids, plus three nested objects
 * (AltroGenitoreRL, DecretoAffidamento, Istituto) that are created with the instance, so they are
 * non-null on a new object. Every setter stores the value and notifies on each assignment. Three
 * flag setters also reset dependent fields through those fields' own setters, so each reset raises
 * its own notification before the flag's. Validate returns only the base results.
 */
namespace DichiarazioniOfflineWPF2017.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    [Serializable]
    public class ICRIC_Frequenza : BaseDichiarazione, IValidatableObject
    {
        #region Constructor

        /// <summary>
        /// A new instance starts with the inherited FlagPresRappLeg set to true.
        /// </summary>
        public ICRIC_Frequenza()
        {
            this.FlagPresRappLeg = true;
        }
        #endregion Constructor

        #region Public Properties


        /// <summary>
        /// Non-null from construction. Replacing the object notifies AltroGenitoreRL, but edits to
        /// the nested object's own properties do not go through this setter.
        /// </summary>
        private RappresentanteLegale _AltroGenitoreRL = new RappresentanteLegale();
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


        private DateTime? _DataInizioFreqCorsiFormaz = null;
        public DateTime? DataInizioFreqCorsiFormaz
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


        private DateTime? _DataInizioFreqScuoleNoObbligo = null;
        public DateTime? DataInizioFreqScuoleNoObbligo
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


        private DateTime? _DataInterruzioneScuolaObbl = null;
        public DateTime? DataInterruzioneScuolaObbl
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


        private DecretoAffidamento _DecretoAffidamento = new DecretoAffidamento();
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


        private bool _FlagComunicazioniAltroGen = false;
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


        private bool _FlagDatiAltroGenitore = false;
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


        private bool _FlagEtaCompresa5_6_15_16 = false;
        public bool FlagEtaCompresa5_6_15_16
        {
            get
            {
                return _FlagEtaCompresa5_6_15_16;
            }
            set
            {
                // The field is written before the resets, so listeners reacting to the dependent
                // notifications already read the new flag value.
                _FlagEtaCompresa5_6_15_16 = value;
                // Clearing the flag resets the three dependent fields; setting it true leaves them
                // as they are. For example, with FlagFreqScuolaObbligo true and
                // IdTipoCambioIstituto 2, assigning false notifies FlagFreqScuolaObbligo,
                // DataInterruzioneScuolaObbl, IdTipoCambioIstituto and then this flag, leaving
                // false, null and 0.
                if (!_FlagEtaCompresa5_6_15_16)
                {
                    this.FlagFreqScuolaObbligo = false;
                    this.DataInterruzioneScuolaObbl = null;
                    this.IdTipoCambioIstituto = 0;
                }
                this.NotifyPropertyChanged("FlagEtaCompresa5_6_15_16");
            }
        }


        private bool _FlagFreqCorsiFormaz;

        /// <summary>
        /// Clearing this flag leaves DataInizioFreqCorsiFormaz unchanged; no setter here links the
        /// two, and the same holds for FlagFreqScuoleNoObbligo and its date.
        /// </summary>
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


        private bool _FlagFreqScuolaObbligo = false;
        public bool FlagFreqScuolaObbligo
        {
            get
            {
                return _FlagFreqScuolaObbligo;
            }
            set
            {
                _FlagFreqScuolaObbligo = value;
                // Only true clears the interruption date; assigning false keeps any date already
                // entered.
                if (_FlagFreqScuolaObbligo)
                {
                    this.DataInterruzioneScuolaObbl = null;
                }
                this.NotifyPropertyChanged("FlagFreqScuolaObbligo");
            }
        }


        private bool _FlagFreqScuoleNoObbligo;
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


        private bool _FlagStessaResidenza = false;
        public bool FlagStessaResidenza
        {
            get
            {
                return _FlagStessaResidenza;
            }
            set
            {
                _FlagStessaResidenza = value;
                // Setting true forces FlagComunicazioniAltroGen to false, with its own
                // notification; setting false does not restore the earlier value.
                if (_FlagStessaResidenza)
                    this.FlagComunicazioniAltroGen = false;
                this.NotifyPropertyChanged("FlagStessaResidenza");
            }
        }


        /// <summary>
        /// The nullable ids are stored independently of the nested objects; no setter here copies
        /// an id into AltroGenitoreRL, DecretoAffidamento or Istituto, or reads one back.
        /// </summary>
        private int? _IdAltroGenitore;

        public int? IdAltroGenitore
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


        private int? _IdDecretoAffidamento;
        public int? IdDecretoAffidamento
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


        private int? _IdIstituto;
        public int? IdIstituto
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
        /// Starts at 0, the same value the FlagEtaCompresa5_6_15_16 setter resets it to when that
        /// flag is cleared.
        /// </summary>
        private int _IdTipoCambioIstituto = 0;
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


        private Istituto _Istituto = new Istituto();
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
        #endregion Public Properties

        #region Validate Method

        /// <summary>
        /// Adds no rules of its own: the empty list concatenated with base.Validate returns the
        /// base results unchanged and lazily, so none of the flags, dates or ids above are checked
        /// here.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();
            var baseValidationResult = base.Validate(validationContext);
            return results.Concat(baseValidationResult);
        }
        #endregion Validate Method
    }
}
