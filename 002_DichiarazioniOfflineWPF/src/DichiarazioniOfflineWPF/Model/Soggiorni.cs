/*
 * Defines bindable model pieces used around stays and pensions: RicoveroACCASPS with dates, place,
 * institute and fee; Soggiorni holding a domestic address and a list of foreign stays;
 * EstremiPensione with its identifiers; SoggiornoEstero pairing an address with a Periodo; and
 * Periodo as a plain date range. Every setter stores the value and passes the property name to
 * NotifyPropertyChanged without an equality check. RicoveroACCASPS and EstremiPensione validate by
 * running selected property attributes one at a time through Validator.TryValidateProperty and
 * yielding the collected failures. The other three classes return an empty list. Nested objects
 * and the collection come from field initializers, so new instances start with them non-null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class RicoveroACCASPS : BaseModel, IValidatableObject
    {
        private string _Comune;
        private DateTime? _DataFine;
        private DateTime? _DataInizio;
        private string _DescComune;
        private string _DescProvincia;
        private int? _IdTipoRicovero_ACC_AS_PS;
        private string _Istituto;
        private decimal _Importo;
        private bool _IsRicoveroItalia = true;
        private string _Provincia;
        private StatoPVComune _RicoveroItalia = new StatoPVComune();
        private ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS _TipologiaRicoveroASPS;

        public RicoveroACCASPS() 
        {
        }

        public RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS tiporicovero)
        {
            TipologiaRicoveroASPS = tiporicovero;
        }

        /// <summary>
        /// Presets the period to the whole given year, from its first to its last day. new DateTime
        /// throws ArgumentOutOfRangeException for a year outside 1 to 9999. The dates are set
        /// before the type, and all three assignments go through setters that notify.
        /// </summary>
        public RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS tiporicovero,int anno)
        {
            DataInizio = new DateTime(anno,1,1);
            DataFine = new DateTime(anno,12,31);
            TipologiaRicoveroASPS = tiporicovero;
        }

        public string Comune
        {
            get
            {
                return _Comune;
            }
            set
            {
                _Comune = value;
                NotifyPropertyChanged("Comune");
            }
        }

        /// <summary>
        /// On a DateTime? this check fails only when the value is null. The message is fixed text,
        /// so the display name does not appear in it.
        /// </summary>
        [Required(ErrorMessage = "La data di fine ricovero è un campo obbligatorio")]
        [DisplayName("Al")]
        public DateTime? DataFine
        {
            get
            {
                // Returns the stored value unchanged: the HasValue branch yields the same date and
                // the other branch yields null.
                if (_DataFine.HasValue)
                    return _DataFine.Value;
                else
                    return null;
            }
            set
            {
                _DataFine = value;
                NotifyPropertyChanged("DataFine");
            }
        }

        [Required(ErrorMessage = "La data di inizio ricovero è un campo obbligatorio")]
        [DisplayName("Dal")]
        public DateTime? DataInizio
        {
            get
            {
                if (_DataInizio.HasValue)
                    return _DataInizio.Value;
                else
                    return null;
            }
            set
            {
                _DataInizio = value;
                NotifyPropertyChanged("DataInizio");
            }
        }

        public string DescComune
        {
            get
            {
                return _DescComune;
            }
            set
            {
                _DescComune = value;
                NotifyPropertyChanged("DescComune");
            }
        }

        public string DescProvincia
        {
            get
            {
                return _DescProvincia;
            }
            set
            {
                _DescProvincia = value;
                NotifyPropertyChanged("DescProvincia");
            }
        }

        public int? IdTipoRicovero_ACC_AS_PS
        {
            get
            {
                return _IdTipoRicovero_ACC_AS_PS;
            }
            // Keeps TipologiaRicoveroASPS in step by casting the id to the enum. The cast does not
            // check that the number is a defined member, so any int is accepted. Null leaves the
            // tipologia as it was. The tipologia setter notifies first, then this property does.
            // Setting TipologiaRicoveroASPS directly does not update the id.
            set
            {
                _IdTipoRicovero_ACC_AS_PS = value;
                if (_IdTipoRicovero_ACC_AS_PS.HasValue) TipologiaRicoveroASPS = (ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS)_IdTipoRicovero_ACC_AS_PS.Value;
                NotifyPropertyChanged("IdTipoRicovero_ACC_AS_PS");
            }
        }

        /// <summary>
        /// Because decimal can never be null, this Required check passes for every value, 0
        /// included.
        /// </summary>
        [Required(ErrorMessage = "L'importo della retta è un campo obbligatorio")]
        [DisplayName("Retta pari a €")]
        public decimal Importo
        {
            get
            {
                return _Importo;
            }
            set
            {
                _Importo = value;
                NotifyPropertyChanged("Importo");
            }
        }

        public bool IsRicoveroItalia
        {
            get
            {
                return _IsRicoveroItalia;
            }
            set
            {
                _IsRicoveroItalia = value;
                NotifyPropertyChanged("IsRicoveroItalia");
            }
        }

        [Required(ErrorMessage = "{0} è un campo obbligatorio")]
        [DisplayName("Nome Istituto")]
        public string Istituto
        {
            get
            {
                return _Istituto;
            }
            set
            {
                _Istituto = value;
                NotifyPropertyChanged("Istituto");
            }
        }

        /// <summary>
        /// The value is trimmed before storing, so " RM " is kept as "RM". A null value is kept
        /// as null.
        /// </summary>
        public string Provincia
        {
            get
            {
                return _Provincia;
            }
            set
            {
                _Provincia = value == null ? null : value.Trim();
                NotifyPropertyChanged("Provincia");
            }
        }

        /// <summary>
        /// Kept apart from Comune, Provincia and their descriptions; nothing here copies values
        /// between them.
        /// </summary>
        public StatoPVComune RicoveroItalia
        {
            get
            {
                return _RicoveroItalia;
            }
            set
            {
                _RicoveroItalia = value;
                NotifyPropertyChanged("RicoveroItalia");
            }
        }

        public ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS TipologiaRicoveroASPS
        {
            get
            {
                return _TipologiaRicoveroASPS;
            }
            set
            {
                _TipologiaRicoveroASPS = value;
                NotifyPropertyChanged("TipologiaRicoveroASPS");
            }
        }

        /// <summary>
        /// An iterator: nothing runs until the result is enumerated, and each enumeration repeats
        /// the four checks. Failures are gathered in Istituto, DataInizio, DataFine, Importo order
        /// before the first one is yielded. The passed context is ignored, and the remaining
        /// properties are not checked.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();

            // Validazioni
            Validator.TryValidateProperty(this.Istituto, new ValidationContext(this, null, null) { MemberName = "Istituto" }, results);
            Validator.TryValidateProperty(this.DataInizio, new ValidationContext(this, null, null) { MemberName = "DataInizio" }, results);
            Validator.TryValidateProperty(this.DataFine, new ValidationContext(this, null, null) { MemberName = "DataFine" }, results);
            Validator.TryValidateProperty(this.Importo, new ValidationContext(this, null, null) { MemberName = "Importo" }, results);

            foreach (var item in results)
            {
                yield return item;
            }
        }

    }

    [Serializable]
    public class Soggiorni : BaseModel, IValidatableObject
    {
        /// <summary>
        /// SoggiornoItalia and SoggiorniEstero are both kept whatever this flag holds; nothing here
        /// clears one when the other is chosen.
        /// </summary>
        private bool _IsSoggiornoItalia = true;
        private ObservableCollection<SoggiornoEstero> _SoggiorniEstero = new ObservableCollection<SoggiornoEstero>();
        private Indirizzo _SoggiornoItalia = new Indirizzo();

        public Soggiorni()
        { }

        public bool IsSoggiornoItalia
        {
            get
            {
                return _IsSoggiornoItalia;
            }
            set
            {
                _IsSoggiornoItalia = value;
                NotifyPropertyChanged("IsSoggiornoItalia");
            }
        }

        public ObservableCollection<SoggiornoEstero> SoggiorniEstero
        {
            get
            {
                return _SoggiorniEstero;
            }
            // Replacing the collection notifies. Adding or removing items changes the collection
            // itself and does not pass through this setter.
            set
            {
                _SoggiorniEstero = value;
                NotifyPropertyChanged("SoggiorniEstero");
            }
        }

        public Indirizzo SoggiornoItalia
        {
            get
            {
                return _SoggiornoItalia;
            }
            set
            {
                _SoggiornoItalia = value;
                NotifyPropertyChanged("SoggiornoItalia");
            }
        }

        /// <summary>
        /// Adds no results, and neither the domestic address nor the foreign stays are validated
        /// from here.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }

    }

    [Serializable]
    public class EstremiPensione : BaseModel, IValidatableObject
    {
        private string _Categoria;
        private string _Certificato;
        private string _CodiceSede;
        private string _IdSede;

        public EstremiPensione() { }

        /// <summary>
        /// Required rejects null, empty and whitespace-only text. Validate sets the display name to
        /// the member name, so a missing value yields "Categoria obbligatorio".
        /// </summary>
        [Required(ErrorMessage="{0} obbligatorio")]
        public string Categoria
        {
            get
            {
                return _Categoria;
            }
            set
            {
                _Categoria = value;
                NotifyPropertyChanged("Categoria");
            }
        }

        /// <summary>
        /// Both limits apply: an empty value fails Required, and a 9-character value fails the
        /// 8-character length check. StringLength accepts null, which leaves that case to Required.
        /// </summary>
        [Required(ErrorMessage = "{0} obbligatorio")]
        [StringLength(8, ErrorMessage = "Il campo 'Certificato' ammette un massimo di 8 caratteri")]
        public string Certificato
        {
            get
            {
                return _Certificato;
            }
            set
            {
                _Certificato = value;
                NotifyPropertyChanged("Certificato");
            }
        }

        /// <summary>
        /// Carries no attribute and is not checked in Validate.
        /// </summary>
        public string CodiceSede
        {
            get
            {
                return _CodiceSede;
            }
            set
            {
                _CodiceSede = value;
                NotifyPropertyChanged("CodiceSede");
            }
        }

        [Required(ErrorMessage="Sede obbligatoria")]
        public string IdSede
        {
            get
            {
                return _IdSede;
            }
            set
            {
                _IdSede = value;
                NotifyPropertyChanged("IdSede");
            }
        }

        /// <summary>
        /// Follows the same iterator pattern as RicoveroACCASPS.Validate, checking Categoria, then
        /// Certificato, then IdSede. Display names are set explicitly, so the "{0}" messages show
        /// the member name, while IdSede reports its own fixed text.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();

            // Validazioni
            Validator.TryValidateProperty(this.Categoria, new ValidationContext(this, null, null) { MemberName = "Categoria", DisplayName = "Categoria" }, results);
            Validator.TryValidateProperty(this.Certificato, new ValidationContext(this, null, null) { MemberName = "Certificato", DisplayName = "Certificato" }, results);
            Validator.TryValidateProperty(this.IdSede, new ValidationContext(this, null, null) { MemberName = "IdSede", DisplayName = "IdSede" }, results);

            foreach (var item in results)
            {
                yield return item;
            }
        }
    }

    [Serializable]
    public class SoggiornoEstero : BaseModel, IValidatableObject
    {


        private Indirizzo _Indirizzo = new Indirizzo();
        private Periodo _Periodo = new Periodo();

        /// <summary>
        /// Field initializers run before this body, so _Indirizzo already exists here, and the
        /// constructor clears CodiceStato on its StatoPVComune. An Indirizzo assigned later through
        /// the setter keeps whatever CodiceStato it carries.
        /// </summary>
        public  SoggiornoEstero()
        {
            _Indirizzo.StatoPVComune.CodiceStato = string.Empty;
        }

        public Indirizzo Indirizzo
        {
            get
            {
                return _Indirizzo;
            }
            set
            {
                _Indirizzo = value;
                NotifyPropertyChanged("Indirizzo");
            }
        }


        public Periodo Periodo
        {
            get
            {
                return _Periodo;
            }
            set
            {
                _Periodo = value;
                NotifyPropertyChanged("Periodo");
            }
        }

        /// <summary>
        /// Adds no results, and the address and period are not validated from here.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }

    /// <summary>
    /// Both ends start as null. The setters accept any pair of values, and Validate adds no
    /// results.
    /// </summary>
    [Serializable]
    public class Periodo : BaseModel, IValidatableObject
    {
        private DateTime? _Al = null;
        private DateTime? _Dal = null;

        [DisplayName("Periodo Al")]
        public DateTime? Al
        {
            get
            {
                return _Al;
            }
            set
            {
                _Al = value;
                NotifyPropertyChanged("Al");
            }
        }

        [DisplayName("Periodo Dal")]
        public DateTime? Dal
        {
            get
            {
                return _Dal;
            }
            set
            {
                _Dal = value;
                NotifyPropertyChanged("Dal");
            }
        }

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }
}
