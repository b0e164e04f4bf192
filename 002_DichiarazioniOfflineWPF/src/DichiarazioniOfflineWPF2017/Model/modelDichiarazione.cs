/*
 * Defines the serializable data model of a declaration: work-activity sections, pension details,
 * hospital stays, date periods and stays abroad. Every setter raises a property-change
 * notification, so bound views refresh. ICLAV is the aggregate here: it owns the current and
 * previous work activity, a certificate collection and two flags, all non-null from construction.
 * Validation goes through IValidatableObject. EstremiPensione and RicoveroACCASPS check their
 * annotated properties one by one with Validator.TryValidateProperty, while the other classes
 * return fixed results. Ricovero keeps three linked flags consistent through its setters, so the
 * order in which those flags are assigned decides the final state.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    #region AttivitaLavorativaAnnoPrecedente
    [Serializable()]
    public partial class AttivitaLavorativaAnnoPrecedente : BaseModel, IValidatableObject
    {
        #region Validation
        private IEnumerable<ValidationResult> ValidateObject(ValidationContext validationContext)
        {
            return null;
        }

        /// <summary>
        /// Always returns an empty list, so a previous-year activity reports no validation errors.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
        #endregion

    }
    #endregion

    #region AttivitaLavorativaAnnoCorrente
    /// <summary>
    /// Redeclaring IValidatableObject makes interface calls map to the new Validate below instead
    /// of the inherited one, by interface re-implementation.
    /// </summary>
    [Serializable()]
    public class AttivitaLavorativaAnnoCorrente : AttivitaLavorativaAnnoPrecedente, IValidatableObject
    {
        #region Validation

        private IEnumerable<ValidationResult> ValidateObject(ValidationContext validationContext)
        {
              return new List<ValidationResult>();
        }

        /// <summary>
        /// Hides the inherited Validate with new: a caller holding the object typed as
        /// AttivitaLavorativaAnnoPrecedente still reaches the base method, while calls through
        /// IValidatableObject reach this one. The result is whatever ValidateObject returns, copied
        /// into a fresh list, which is currently empty.
        /// </summary>
        public new IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> l = new List<ValidationResult>();

            var results = ValidateObject(validationContext);
            // ToList materialises the concatenation, so the caller receives a List rather than a
            // deferred sequence.
            l = l.Concat(results).ToList();
            return l;
        }
        #endregion
    }
    #endregion

    #region ICLAV
    /// <summary>
    /// Aggregate for one declaration. Both activity sections and the certificate list start as
    /// fresh instances, so bindings see null only if a setter assigns it.
    /// </summary>
    [Serializable()]
    public class ICLAV : BaseDichiarazione, IValidatableObject
    {
        #region Properties
        private AttivitaLavorativaAnnoCorrente _AttivitaLavCorrente = new AttivitaLavorativaAnnoCorrente();
        private AttivitaLavorativaAnnoPrecedente _AttivitaLavPrecedente = new AttivitaLavorativaAnnoPrecedente();
        private ObservableCollection<FileDef> _Certificati = new ObservableCollection<FileDef>();
        private bool _FlagResidenzaTitolare = false;
        private bool _IsConsegnatoCert = false;

        public ICLAV()
        {
        }

        /// <summary>
        /// The setter replaces the whole object and notifies even when the same reference is
        /// assigned again. Changes made inside the referenced object do not raise
        /// AttivitaLavCorrente here.
        /// </summary>
        public AttivitaLavorativaAnnoCorrente AttivitaLavCorrente
        {
            get { return _AttivitaLavCorrente; }
            set
            {
                _AttivitaLavCorrente = value;
                NotifyPropertyChanged("AttivitaLavCorrente");
            }
        }

        public AttivitaLavorativaAnnoPrecedente AttivitaLavPrecedente
        {
            get { return _AttivitaLavPrecedente; }
            set
            {
                _AttivitaLavPrecedente = value;
                NotifyPropertyChanged("AttivitaLavPrecedente");
            }
        }

        /// <summary>
        /// Replacing the collection raises Certificati so bound lists rebind. Adding or removing
        /// items goes through the ObservableCollection's own CollectionChanged instead.
        /// </summary>
        public ObservableCollection<FileDef> Certificati
        {
            get { return _Certificati; }
            set
            {
                _Certificati = value;
                NotifyPropertyChanged("Certificati");
            }
        }

        public bool FlagResidenzaTitolare
        {
            get { return _FlagResidenzaTitolare; }
            set
            {
                _FlagResidenzaTitolare = value;
                NotifyPropertyChanged("FlagResidenzaTitolare");
            }
        }

        public bool IsConsegnatoCert
        {
            get { return _IsConsegnatoCert; }
            set
            {
                _IsConsegnatoCert = value;
                NotifyPropertyChanged("IsConsegnatoCert");
            }
        }
        #endregion

        #region Validations
        /// <summary>
        /// Being neither new nor override, this hides the inherited Validate. Because ICLAV
        /// redeclares IValidatableObject, it is the method reached through the interface. It
        /// returns the base class results unchanged, prefixed by an empty list.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
             
            List<ValidationResult> l = new List<ValidationResult>();
            var collResults = base.Validate(validationContext);

            // Concat is deferred, so the base results are enumerated only when the caller
            // iterates.
            return l.Concat(collResults);
        }
        #endregion
    }
    #endregion

    #region Stati
    /// <summary>
    /// Lookup entry with no members beyond those of BaseLookup.
    /// </summary>
    [Serializable()]
    public class Stati : BaseLookup
    {
    }
    #endregion

    #region EstremiPensione
    /// <summary>
    /// Pension details. Categoria, Certificato and IdSede carry Required and are checked in
    /// Validate. CodiceSede has no annotations and is not checked.
    /// </summary>
    [Serializable()]
    public class EstremiPensione : BaseModel, IValidatableObject
    {
        #region Properties
        private string _Categoria;
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Categoria
        {
            get { return _Categoria; }
            set
            {
                _Categoria = value;
                NotifyPropertyChanged("Categoria");
            }
        }

        private string _Certificato;
        /// <summary>
        /// StringLength counts characters, so a 9-character value fails. Null passes this attribute
        /// and is caught only by Required.
        /// </summary>
        [StringLength(8, ErrorMessage = "Il campo 'Certificato' ammette un massimo di 8 caratteri")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Certificato
        {
            get { return _Certificato; }
            set
            {
                _Certificato = value;
                NotifyPropertyChanged("Certificato");
            }
        }

        private string _CodiceSede;
        public string CodiceSede
        {
            get { return _CodiceSede; }
            set
            {
                _CodiceSede = value;
                NotifyPropertyChanged("CodiceSede");
            }
        }

        private string _IdSede;
        [Required(ErrorMessage = "Sede obbligatoria")]
        public string IdSede
        {
            get { return _IdSede; }
            set
            {
                _IdSede = value;
                NotifyPropertyChanged("IdSede");
            }
        }
        #endregion

        #region Validation
        /// <summary>
        /// Ignores the incoming context and builds one per property, so each member's own
        /// attributes are applied. The explicit DisplayName fills {0}, so a null Categoria yields
        /// "Categoria obbligatorio". Required also rejects empty strings by default. As an
        /// iterator, nothing runs until the caller enumerates, and errors come out in the order
        /// Categoria, Certificato, IdSede.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {

            List<ValidationResult> l = new List<ValidationResult>();
            string value = this.Categoria;
            validationContext = new ValidationContext(this, null, null) { MemberName = "Categoria", DisplayName="Categoria" };
            Validator.TryValidateProperty(value, validationContext, l);

            value = this.Certificato;
            validationContext = new ValidationContext(this, null, null) { MemberName = "Certificato", DisplayName="Certificato" };
            Validator.TryValidateProperty(value, validationContext, l);

            value = this.IdSede;
            validationContext = new ValidationContext(this, null, null) { MemberName = "IdSede", DisplayName="IdSede" };
            Validator.TryValidateProperty(value, validationContext, l);

            foreach (var p in l)
            {
                yield return p;
            }
        }
        #endregion

        public EstremiPensione()
        {
        }
    }
    #endregion

    #region Ricovero
    /// <summary>
    /// Hospital-stay state with three flags: Gratuito excludes the other two, and at least one must
    /// be true. The setters and CheckLeastOne restore that rule after every assignment.
    /// </summary>
    [Serializable()]
    public class Ricovero : BaseModel, IValidatableObject
    {
        #region Properties

        private bool _AttualmenteRicoverato = false;
        public bool AttualmenteRicoverato
        {
            get { return _AttualmenteRicoverato; }
            set
            {
                // Se è true non può essere un altro
                _AttualmenteRicoverato = value;
                // Turning this on switches Gratuito off. Gratuito's setter then sees this flag
                // already true, so its own CheckLeastOne does nothing.
                if (_AttualmenteRicoverato)
                    Gratuito = false;

                // Turning this off while InPassatoGratuito is also false makes CheckLeastOne set
                // Gratuito to true, which in turn clears InPassatoGratuito and DataAttualRicovero.
                CheckLeastOne();

                NotifyPropertyChanged("AttualmenteRicoverato");
            }
        }

        private DateTime? _DataAttualRicovero;
        public DateTime? DataAttualRicovero
        {
            get { return _DataAttualRicovero; }
            set
            {
                _DataAttualRicovero = value;
                NotifyPropertyChanged("DataAttualRicovero");
            }
        }

        /// <summary>
        /// Starts true, so a new instance already satisfies the at-least-one rule.
        /// </summary>
        private bool _Gratuito = true;
        public bool Gratuito
        {
            get { return _Gratuito; }
            set
            {
                // Gratuito true esclude i tre casi seguenti
                _Gratuito = value;
                // The field is written before the other flags are cleared. Their setters'
                // CheckLeastOne calls therefore see Gratuito true and do not re-enter this setter.
                // Setting it true also drops DataAttualRicovero to null.
                if (Gratuito)
                {
                    this.AttualmenteRicoverato = false;
                    this.InPassatoGratuito = false;
                    this.DataAttualRicovero = null;
                }

                // Setting Gratuito false while the other two flags are false gets undone here.
                // CheckLeastOne assigns true, re-entering this setter, so Gratuito raises two
                // notifications and stays true.
                CheckLeastOne();

                NotifyPropertyChanged("Gratuito");
            }
        }

        private bool _InPassatoGratuito = false;
        public bool InPassatoGratuito
        {
            get { return _InPassatoGratuito; }
            set
            {
                // Se è true non può essere gratis
                _InPassatoGratuito = value;
                // Same exclusion as AttualmenteRicoverato: true forces Gratuito off, and false may
                // fall back to Gratuito through CheckLeastOne.
                if (_InPassatoGratuito)
                    Gratuito = false;

                CheckLeastOne();

                NotifyPropertyChanged("InPassatoGratuito");
            }
        }

        private ObservableCollection<Periodo> _Periodi = new ObservableCollection<Periodo>();
        public ObservableCollection<Periodo> Periodi
        {
            get { return _Periodi; }
            set
            {
                _Periodi = value;
                NotifyPropertyChanged("Periodi");
            }
        }

        private bool _IsAnnoCorrente = false;
        public bool IsAnnoCorrente
        {
            get { return _IsAnnoCorrente; }
            set
            {
                _IsAnnoCorrente = value;
                NotifyPropertyChanged("IsAnnoCorrente");
            }
        }
        #endregion

        #region Utility
        /// <summary>
        /// Falls back to Gratuito whenever all three flags are false. Because it goes through the
        /// Gratuito setter, this also clears DataAttualRicovero.
        /// </summary>
        private void CheckLeastOne()
        {
            // Deve essere vero almeno uno
            if (!Gratuito && !InPassatoGratuito && !AttualmenteRicoverato)
                Gratuito = true;
        }

        #endregion

        #region Validation
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return null;
        }
        #endregion

        public Ricovero()
        {
        }
    }
    #endregion

    #region RicoveroACCASPS
    /// <summary>
    /// Stay record with a type, a date range, an institute and a fee. The type can be set from the
    /// enum or from its numeric id.
    /// </summary>
    [Serializable()]
    public class RicoveroACCASPS : BaseModel, IValidatableObject
    {
        #region Properties
        
        public RicoveroACCASPS()
        { }
        public RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS tiporicovero)
        {
            this.TipologiaRicoveroASPS = tiporicovero;
        }
        /// <summary>
        /// Covers a whole calendar year: anno N gives 1 January N to 31 December N. DateTime throws
        /// ArgumentOutOfRangeException for a year outside 1 to 9999.
        /// </summary>
        public RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS tiporicovero, int anno)
        {
            this.DataInizio = new DateTime(anno, 1, 1);
            this.DataFine = new DateTime(anno, 12, 31);
            this.TipologiaRicoveroASPS = tiporicovero;
        }

        private DateTime? _DataFine;
        [Required(ErrorMessage = "La data di fine ricovero è un campo obbligatorio")]
        [DisplayName("Al")]
        public DateTime? DataFine
        {
            // Returns the stored value, or null when unset, the same as returning the field
            // directly.
            get 
            {
                if(_DataFine.HasValue)
                    return _DataFine.Value;
                return null;
            }
            set 
            {
                _DataFine = value;
                NotifyPropertyChanged("DataFine");
            }
        }

        private DateTime? _DataInizio;
        [DisplayName("Dal")]
        [Required(ErrorMessage = "La data di inizio ricovero è un campo obbligatorio")]
        public DateTime? DataInizio
        {
            get 
            {
                if(_DataInizio.HasValue)
                    return _DataInizio.Value;
                return null;
            }
            set 
            {
                _DataInizio = value;
                NotifyPropertyChanged("DataInizio");
            }
        }

        private int? _IdTipoRicovero_ACC_AS_PS;
        public int? IdTipoRicovero_ACC_AS_PS
        {
            get
            {
                return _IdTipoRicovero_ACC_AS_PS;
            }
            set
            {
                _IdTipoRicovero_ACC_AS_PS = value;
                // A non-null id is cast straight to the enum, so TipologiaRicoveroASPS follows it.
                // The cast does not check that the number is a defined member. Null leaves the
                // type as it was, and assigning TipologiaRicoveroASPS directly does not update
                // this id.
                if(_IdTipoRicovero_ACC_AS_PS.HasValue)
                    this.TipologiaRicoveroASPS = (ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS)_IdTipoRicovero_ACC_AS_PS.Value;
                NotifyPropertyChanged("IdTipoRicovero_ACC_AS_PS");
            }
        }

        private decimal _Importo;
        [DisplayName("Retta pari a €")]
        [Required(ErrorMessage = "L'importo della retta è un campo obbligatorio")]
        public decimal Importo
        {
            get { return _Importo; }
            set
            {
                _Importo = value;
                NotifyPropertyChanged("Importo");
            }
        }

        private string _Istituto;
        [Required(ErrorMessage = "{0} è un campo obbligatorio")]
        [DisplayName("Nome Istituto")]
        public string Istituto
        {
            get { return _Istituto; }
            set
            {
                _Istituto = value;
                NotifyPropertyChanged("Istituto");
            }
        }

        private ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS _TipologiaRicoveroASPS;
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
        #endregion
    
    #region Validation
        /// <summary>
        /// Checks Istituto, DataInizio, DataFine and Importo in that order, with a fresh context
        /// per member. The type and its id are not checked, and no rule relates DataInizio to
        /// DataFine. It runs only when the caller enumerates.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> l = new List<ValidationResult>();


            string value = this.Istituto;
            validationContext = new ValidationContext(this, null, null) { MemberName = "Istituto" };
            Validator.TryValidateProperty(value, validationContext, l);

            DateTime? value1 = this.DataInizio;
            validationContext = new ValidationContext(this, null, null) { MemberName = "DataInizio" };
            Validator.TryValidateProperty(value1, validationContext, l);

            DateTime? value2 = this.DataFine;
            validationContext = new ValidationContext(this, null, null) { MemberName = "DataFine" };
            Validator.TryValidateProperty(value2, validationContext, l);

            // A non-nullable decimal boxes to a non-null value, so its Required attribute passes
            // even when Importo is 0.
            decimal value3 = this.Importo;
            validationContext = new ValidationContext(this, null, null) { MemberName = "Importo" };
            Validator.TryValidateProperty(value3, validationContext, l);

            foreach (var p in l)
            {
                yield return p;
            }
        }
        #endregion
    }
    #endregion

    #region Periodo
    /// <summary>
    /// Date range with nullable ends. The setters accept either order or null, and no rule here
    /// ties Dal to Al.
    /// </summary>
    [Serializable()]
    public class Periodo : BaseModel, IValidatableObject
    {
        #region IValidable Implementation
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
             
            return null;
        }
        #region Custom Members
        DateTime? _Al = null;
        [DisplayName("Periodo Al")]
        public DateTime? Al
        {
            get { return _Al; }
            set
            {
                _Al = value;
                NotifyPropertyChanged("Al");
            }
        }

        DateTime? _Dal = null;
        [DisplayName("Periodo Dal")]
        public DateTime? Dal
        {
            get { return _Dal; }
            set
            {
                _Dal = value;
                NotifyPropertyChanged("Dal");
            }
        }
        #endregion


        #endregion
    }
    #endregion


    #region PeriodoAttivitaLavorativa
    /// <summary>
    /// Adds an activity type id, a parent id and an amount to the inherited date range. The
    /// Corrente and Precedente subclasses differ only in the enum type of TipoAttivita.
    /// </summary>
    [Serializable()]
    public class PeriodoAttivitaLavorativa : Periodo, IValidatableObject
    {
        #region Custom Members
        int? _IdTipoAttivita;
        decimal _Importo;
        int? _IdAttivitaLavorativa;

        public int? IdAttivitaLavorativa
        {
            get { return _IdAttivitaLavorativa; }
            set
            {
                _IdAttivitaLavorativa = value;
                NotifyPropertyChanged("IdAttivitaLavorativa");
            }
        }

        public int? IdTipoAttivita
        {
            get { return _IdTipoAttivita; }
            set
            {
                _IdTipoAttivita = value;
                NotifyPropertyChanged("IdTipoAttivita");
            }
        }
        public decimal Importo
        {
            get { return _Importo; }
            set
            {
                _Importo = value;
                NotifyPropertyChanged("Importo");
            }
        }
        #endregion
    }
    #endregion

    #region PeriodoAttivitaLavorativaCorrente
    [Serializable()]
    public class PeriodoAttivitaLavorativaCorrente : PeriodoAttivitaLavorativa, IValidatableObject
    {
        #region Properties
        ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE _TipoAttivita;
        public ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE TipoAttivita
        {
            get { return _TipoAttivita; }
            set 
            {
                _TipoAttivita = value;
                NotifyPropertyChanged("TipoAttivita");
            }
        }
        #endregion
    }
    #endregion

    #region PeriodoAttivitaLavorativaPrecedente
    [Serializable()]
    public class PeriodoAttivitaLavorativaPrecedente : PeriodoAttivitaLavorativa, IValidatableObject
    {
        #region Properties
        ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC _TipoAttivita;
        public ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC TipoAttivita
        {
            get { return _TipoAttivita; }
            set 
            {
                _TipoAttivita = value;
                NotifyPropertyChanged("TipoAttivita");
            }
        }
        #endregion
    }
    #endregion

    #region SoggiornoEstero
    /// <summary>
    /// One stay abroad: an address plus a date range, both created together with the instance.
    /// </summary>
    [Serializable]
    public class SoggiornoEstero : BaseModel, IValidatableObject
    {
        #region Construct
        public SoggiornoEstero()
        {
            // Field initializers run before the constructor body, so _Indirizzo already exists
            // when its nested CodiceStato is set to String.Empty.
            this._Indirizzo.StatoPVComune.CodiceStato = String.Empty;
             
        }
        #endregion

        #region Data Members
        Indirizzo _Indirizzo = new Indirizzo();
        Periodo _Periodo = new Periodo();
        
        public Indirizzo Indirizzo
        {
            get { return _Indirizzo; }
            set
            {
                _Indirizzo = value;
                NotifyPropertyChanged("Indirizzo");
            }
        }
        
        public Periodo Periodo
        {
            get { return _Periodo; }
            set
            {
                _Periodo = value;
                NotifyPropertyChanged("Periodo");
            }
        }

        #endregion

        #region IValidable Implementation
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return null;
        }

        #endregion
    }
    #endregion

    #region Soggiorni
    /// <summary>
    /// Groups an Italian address and a list of stays abroad. IsSoggiornoItalia starts true, and
    /// changing it does not clear either the address or the list.
    /// </summary>
    [Serializable]
    public class Soggiorni : BaseModel, IValidatableObject
    {
        #region Construct
        public Soggiorni()
        {
             
        }
        #endregion

        #region Data Members
        ObservableCollection<SoggiornoEstero> _SoggiorniEstero = new ObservableCollection<SoggiornoEstero>();
        Indirizzo _SoggiornoItalia = new Indirizzo();
        bool _IsSoggiornoItalia = true;
        
        public bool IsSoggiornoItalia
        {
            get { return _IsSoggiornoItalia; }
            set
            {
                _IsSoggiornoItalia = value;
                NotifyPropertyChanged("IsSoggiornoItalia");
            }
        }

        public ObservableCollection<SoggiornoEstero> SoggiorniEstero
        {
            get { return _SoggiorniEstero; }
            set
            {
                _SoggiorniEstero = value;
                NotifyPropertyChanged("SoggiorniEstero");
            }
        }
        
        public Indirizzo SoggiornoItalia
        {
            get { return _SoggiornoItalia; }
            set
            {
                _SoggiornoItalia = value;
                NotifyPropertyChanged("SoggiornoItalia");
            }
        }

        #endregion

        #region IValidable Implementation
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return null;
        }
        #endregion


         
    }

    #endregion

}
