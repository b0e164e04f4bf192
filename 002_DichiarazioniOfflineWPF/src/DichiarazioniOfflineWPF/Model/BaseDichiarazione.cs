/*
 * Holds the data shared by declarations, which ACC_AS_PS extends: nested objects such as
 * Anagrafica, Contatto and DatiDelega, plus dates, ids and flags that drive the form. Most setters
 * raise a change notification. The FlagLegittimato and FlagPresRappLeg setters also keep each
 * other exclusive, reset linked fields and announce the derived IsRL_or_Legitt_Selected and
 * RL_Legitt_Title. IdBaseObjectModel and IsAnnoCorrenteVisibile are recomputed on every read from
 * Stringa, Progressivo and DataDecesso. Validate checks the presentation and transmission dates
 * and then the nested Anagrafica, Acquisitore and Presentatore.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Validate here is public and not virtual, which is why ACC_AS_PS hides it with new and lists
    /// IValidatableObject again instead of overriding it.
    /// </summary>
    [Serializable]
    public class BaseDichiarazione : BaseModel, IValidatableObject
    {
        #region Field
        #region private
        private string _DescrizioneLegittimato;
        private string _DescrizioneDichiarazione;
        
        private Acquisitore _Acquisitore;
        private Anagrafica _Anagrafica;
        private AnagraficaFornitore _AnagraficaFornitore;
        private Contatto _Contatto;
        private DatiDelega _DatiDelega;
        private EstremiPensione _EstremiPensione;
        private Presentatore _Presentatore;
        private Ricovero _RicoveroAnnoCorrente;
        private Ricovero _RicoveroAnnoPrecedente;

        /// <summary>
        /// Set when the object is constructed, so a new declaration carries its creation time until
        /// another value is assigned.
        /// </summary>
        private DateTime _DataPresentazione = DateTime.Now;
        private DateTime? _DataAcquisizione;
        private DateTime? _DataDecesso;
        private DateTime? _DataTrasmissione;
        private int? _IdContatto;
        private int? _IdPackage;
        private int? _IdPresentatore;
        private int? _IdRappresentanteLegale;
        private int? _IdTipoSoggLegittimato;
        private int? _IdTitolare;
        private bool _FlagAnnullamento = false;
        private bool _FlagLegittimato = false;
        private bool _FlagNoDichResidDichiarante;
        private bool _FlagPresRappLeg = false;
        private bool _IsAnnoCorrenteVisibile;
        private string _IdBaseObjectModel;
        /// <summary>
        /// Starts at 1 here; the DefaultValue attribute on Progressivo only describes that default
        /// and assigns nothing.
        /// </summary>
        private int _Progressivo = 1;
        private Stringa _Stringa;
	    #endregion
        #endregion

        #region Costructor
        /// <summary>
        /// Creates the nested objects that other members dereference. FlagLegittimato and
        /// FlagPresRappLeg reach through Anagrafica, and Validate builds a ValidationContext on
        /// Anagrafica, Acquisitore and Presentatore, which throws if any of them is null.
        /// AnagraficaFornitore, the current-year Ricovero and Stringa stay null until they are
        /// assigned.
        /// </summary>
        public BaseDichiarazione()
        {
            EstremiPensione = new EstremiPensione();
            Anagrafica = new Anagrafica();
            Contatto = new Contatto();
            Acquisitore = new Acquisitore();
            Presentatore = new Presentatore();
            RicoveroAnnoPrecedente = new Ricovero();
            DatiDelega = new DatiDelega();
        }
        #endregion
        
        #region Propetirs
        public Acquisitore Acquisitore
        {
            get { return _Acquisitore; }
            set
            {
                _Acquisitore = value;
                NotifyPropertyChanged("Acquisitore");
            }
        }
        
        public Anagrafica Anagrafica
        {
            get { return _Anagrafica; }
            set
            {
                _Anagrafica = value;
                NotifyPropertyChanged("Anagrafica");
            }
        }
        
        public AnagraficaFornitore AnagraficaFornitore
        {
            get { return _AnagraficaFornitore; }
            set
            {
                _AnagraficaFornitore = value;
                NotifyPropertyChanged("AnagraficaFornitore");
            }
        }

        /// <summary>
        /// Contatto associato alla dichiarazione
        /// </summary>
        public Contatto Contatto
        {
            get { return _Contatto; }
            set 
            {
                // The assignment and the notification are skipped when the new value compares
                // equal under ==, for example when the same object is set again.
                if (value != _Contatto)
                {
                    _Contatto = value;
                    NotifyPropertyChanged("Contatto");
                }
            }
        }
        
        /// <summary>
        /// Data di acquisizione ed elaborazione da parte dell'ASL
        /// </summary>
        public DateTime? DataAcquisizione
        {
            get { return _DataAcquisizione; }
            set
            {
                _DataAcquisizione = value;
                NotifyPropertyChanged("DataAcquisizione");
            }
        }
        
        /// <summary>
        /// Data decesso
        /// </summary>
        public DateTime? DataDecesso
        {
            get { return _DataDecesso; }
            set
            {
                _DataDecesso = value;
                NotifyPropertyChanged("DataDecesso");
            }
        }
        
        /// <summary>
        /// Data di presentazione
        /// </summary>
        [Required(ErrorMessage ="{0} obbligatorio")]
        [Description("Data presentazione")]
        [DisplayName("Data presentazione")]
        public DateTime DataPresentazione
        {
            get { return _DataPresentazione; }
            set
            {
                _DataPresentazione = value;
                NotifyPropertyChanged("DataPresentazione");
            }
        }
        
        /// <summary>
        /// Data di trasmissione all' ASL
        /// </summary>
        [DisplayName("Data trasmissione")]
        public DateTime? DataTrasmissione
        {
            get { return _DataTrasmissione; }
            // Unlike most setters here, this one raises no change notification, so a binding does
            // not see values assigned in code.
            set { _DataTrasmissione = value; }
        }
        
        /// <summary>
        /// Dati relativi alla delega per la pubblicazione della 730
        /// </summary>
        public DatiDelega DatiDelega
        {
            get { return _DatiDelega; }
            set
            {
                _DatiDelega = value;
                NotifyPropertyChanged("DatiDelega");
            }
        }

        /// <summary>
        /// Nota : non passa dal constructor ma da studio fiscale
        /// </summary>
        public string DescrizioneDichiarazione
        {
            get { return _DescrizioneDichiarazione; }
            set { 
                _DescrizioneDichiarazione=value;
            }
        }

        public string DescrizioneLegittimato
        {
            get { return _DescrizioneLegittimato; }
            set { 
                _DescrizioneLegittimato=value;
                NotifyPropertyChanged("DescrizioneLegittimato");
            }
        }

        public EstremiPensione EstremiPensione
        {
            get { return _EstremiPensione; }
            set
            {
                _EstremiPensione = value;
                NotifyPropertyChanged("EstremiPensione");
            }
        }
        public bool FlagAnnullamento
        {
            get { return _FlagAnnullamento; }
            set
            {
                _FlagAnnullamento = value;
                NotifyPropertyChanged("FlagAnnullamento");
            }
        }

        public bool FlagLegittimato
        {
            get { return _FlagLegittimato; }
            set
            {
                _FlagLegittimato = value;
                // The field is assigned before the other setter runs. FlagPresRappLeg = false then
                // sees FlagLegittimato already true, skips its residence reset and does not call
                // back here. Example: turning this on while FlagPresRappLeg is on leaves only this
                // flag set, with FlagNoDichResidDichiarante true.
                if (_FlagLegittimato)
                {
                    FlagPresRappLeg = false;
                    FlagNoDichResidDichiarante  = true;
                    // This needs Anagrafica and its RappresentanteLegale to be non-null. The value
                    // 1 is written each time the flag is set to true.
                    Anagrafica.RappresentanteLegale.IdTipoCfPIva = 1; 
                } 
                else 
                {
                    // Setting the flag to false, even when it was already false, clears the death
                    // date and the entitled-person type. The IdTipoSoggLegittimato setter then
                    // also empties DescrizioneLegittimato, because null is not 3.
                    DataDecesso = null;
                    IdTipoSoggLegittimato = null;
                    // The residence data are reset only if FlagPresRappLeg is also off. When
                    // FlagPresRappLeg = true called this setter, that field is already true, so
                    // this reset is skipped.
                    if (!_FlagLegittimato && !FlagPresRappLeg)
                    {   
                        Anagrafica.RappresentanteLegale.FlagPresDatiResidenza = false;
                        FlagNoDichResidDichiarante = false;
                    }
                }
                // IsRL_or_Legitt_Selected and RL_Legitt_Title have no setters and depend on both
                // flags, so each flag setter announces them for bindings to read again.
                NotifyPropertyChanged("FlagLegittimato");
                NotifyPropertyChanged("IsRL_or_Legitt_Selected");
                NotifyPropertyChanged("RL_Legitt_Title");
            }
        }

        /// <summary>
        /// Defini se il dichiarante ha la stessa residenza
        /// del soggetto fiscale
        /// </summary>
        public bool FlagNoDichResidDichiarante 
        {
            get 
            { 
                return _FlagNoDichResidDichiarante; 
            }
            set
            {
                _FlagNoDichResidDichiarante = value;
                NotifyPropertyChanged("FlagNoDichResidDichiarante");
            }
        }
       
        /// <summary>
        /// Defini se la presenza è a carico del Rappresentante legale
        /// </summary>
        public bool FlagPresRappLeg
        {
            get { return _FlagPresRappLeg; }
            set
            {
                _FlagPresRappLeg = value;
                // Switching this on calls FlagLegittimato = false, which clears DataDecesso and
                // IdTipoSoggLegittimato but skips its residence reset, because this field is
                // already true. FlagNoDichResidDichiarante then ends up true.
                if (_FlagPresRappLeg)
                {
                    FlagLegittimato = false;
                    FlagNoDichResidDichiarante = true;
                }
                else if (!_FlagPresRappLeg && !FlagLegittimato)
                {
                    Anagrafica.RappresentanteLegale.FlagPresDatiResidenza = false;
                    FlagNoDichResidDichiarante = false;
                }
                NotifyPropertyChanged("FlagPresRappLeg");
                NotifyPropertyChanged("IsRL_or_Legitt_Selected");
                NotifyPropertyChanged("RL_Legitt_Title");
            }
        }
        
        /// <summary>
        /// Identificativo univoco dell'oggetto
        /// </summary>
        public override string IdBaseObjectModel
        {
            get
            {
                // The value is rebuilt from Stringa and Progressivo on every read, replacing any
                // value stored through the setter. Example: with Progressivo 2 the result is the
                // text of Stringa, a comma, then 2; a null Stringa gives ",2".
                _IdBaseObjectModel = string.Format("{0},{1}", Stringa, Progressivo);
                return _IdBaseObjectModel;
            }
            set { _IdBaseObjectModel = value; }
        }

        /// <summary>
        /// Id del Contatto associato alla dichiarazione
        /// </summary>
        public int? IdContatto 
        {
            // Like the other Id properties below, this only stores the value and raises no change
            // notification.
            get { return _IdContatto; }
            set
            {
                _IdContatto = value;
            }
        }
        

        /// <summary>
        /// Id del package associato
        /// </summary>
        public int? IdPackage
        {
            get { return _IdPackage; }
            set
            {
                _IdPackage = value;
            }
        }
        

        /// <summary>
        /// Id del Presentatore
        /// </summary>
        public int? IdPresentatore
        {
            get { return _IdPresentatore; }
            set
            {
                _IdPresentatore = value;
            }
        }
        

        /// <summary>
        /// Id assegnato dal DB al Rappresentante legale
        /// </summary>
        public int? IdRappresentanteLegale
        {
            get { return _IdRappresentanteLegale; }
            set
            {
                _IdRappresentanteLegale = value;
            }
        }

        /// <summary>
        /// Id del tipo di sog
        /// </summary>
        public int? IdTipoSoggLegittimato
        {
            get { return _IdTipoSoggLegittimato; }
            set
            {
                _IdTipoSoggLegittimato = value;
                // Any value other than 3, null included, empties DescrizioneLegittimato, so the
                // description is kept only with type 3. It is cleared before this property's own
                // notification.
                if (_IdTipoSoggLegittimato != 3) 
                    DescrizioneLegittimato = string.Empty;
                NotifyPropertyChanged("IdTipoSoggLegittimato"); 
            }
        }

        /// <summary>
        /// Id assegnato dal DB al Intestatario
        /// </summary>
        public int? IdTitolare
        {
            get { return _IdTitolare; }
            set
            {
                _IdTitolare = value;
            }
        }
        
        /// <summary>
        /// Flag che definisce se un elemento della 730 è
        /// visibile all'interno della pagina Dichiarazioni ACC, ASIL, PS
        /// </summary>
        public bool IsAnnoCorrenteVisibile 
        {
            get
            {
               // This is visible unless the declaration is a reminder (IsSollecito), or the death
               // date falls in the year before AnnoEmissione. For example, with AnnoEmissione 2021
               // and a death in 2020, it is hidden. Without a Stringa yet it is visible.
               bool flag = true;
               if(Stringa != null && Stringa.IsSollecito) flag = false; 
               if(Stringa != null && DataDecesso!=null && DataDecesso.Value.Year==Stringa.AnnoEmissione-1) flag=false;
               return flag;
            }
            set { _IsAnnoCorrenteVisibile = value; } 
        }
        
        public bool IsRL_or_Legitt_Selected 
        {
            get 
            { 
                // True when either flag is set. It is read-only, so the two flag setters raise its
                // change notification.
                return FlagLegittimato||FlagPresRappLeg;
            }
        }
        
        /// <summary>
        /// Entità che rappresenta la persona che ha elaborato la dichiarazione terzi
        /// presso lo studio fiscale 
        /// </summary>
        public Presentatore Presentatore
        {
            get { return _Presentatore; }
            set
            {
                _Presentatore = value;
                NotifyPropertyChanged("Presentatore");
            }
        }
        /// <summary>
        /// Progressivo dichiarazione 
        /// </summary>
        [DefaultValue(1)]
        public int Progressivo
        {
            get { return _Progressivo; }
            set
            {
                _Progressivo = value;
                NotifyPropertyChanged("Progressivo");
            }
        }

        public Ricovero RicoveroAnnoPrecedente {
            get {
                return _RicoveroAnnoPrecedente;
            }
            set {
                _RicoveroAnnoPrecedente = value;
                NotifyPropertyChanged("RicoveroAnnoPrecedente");
            }
        }
        
        public string RL_Legitt_Title 
        { 
            get
            {
                string s = string.Empty;
                // FlagPresRappLeg is tested first, so it decides the title if both flags were set.
                // With neither flag set, the title stays empty.
                if (FlagPresRappLeg) s = "DATI ANAGRAFICI DEL RAPPRESENTANTE LEGALE";
                else if (FlagLegittimato) s = "DATI ANAGRAFICI DEL LEGITTIMATO A DICHIARARE PER SOGGETTO DECEDUTO";
                return s;
            } 
        }
        
        /// <summary>
        /// Identificati di una dichiarazione
        /// </summary>
        public Stringa Stringa 
        {
            get { return _Stringa; }
            set { _Stringa = value; }
        }

        #endregion


        #region IValidatableObject Members
        /// <summary>
        /// Valida l'oggetto e i suoi campi
        /// </summary>
        /// <param name="validationContext"></param>
        /// <returns></returns>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Each property check uses a new context on this instance, so attribute errors carry
            // the member name. Nested objects are validated on a context of their own, with their
            // own attributes, but a TryValidateObject call without validateAllProperties=true
            // checks only their Required attributes.
            var results = new List<ValidationResult>();

            // Data Presentazione
            Validator.TryValidateProperty(DataPresentazione, new ValidationContext(this, null, null) { MemberName = "DataPresentazione" ,DisplayName="Data Presentazione"}, results);
            
            // Data Trasmissione
            Validator.TryValidateProperty(DataTrasmissione, new ValidationContext(this, null, null) { MemberName = "DataTrasmissione", DisplayName = "Data Trasmissione" }, results);

            // Anagrafica
            Validator.TryValidateObject(Anagrafica, new ValidationContext(Anagrafica, null, null) { MemberName = "Anagrafica" }, results);
            
            // Acquisitore
            Validator.TryValidateObject(Acquisitore, new ValidationContext(Acquisitore, null, null) { MemberName = "Acquisitore" }, results);
            
            // Presentatore/Intermediario
            Validator.TryValidateObject(Presentatore, new ValidationContext(Presentatore, null, null) { MemberName = "Presentatore" }, results);
            
            // The list is filled eagerly and returned whole, so every check has already run before
            // the caller enumerates it. This differs from the iterators in Documento.
            return results;

        }
        #endregion
    }
}
