/*
 * Describes a school: its identifying codes, its name, its address, its contact details and the
 * school year of a change of school. Validate combines attribute checks on its own properties with
 * object-level checks on the nested Indirizzo and Contatto. The constructor creates both nested
 * objects, so they are null only if a caller assigns null. Setters raise change notification on
 * every assignment, even when the value is unchanged.
 */
namespace DichiarazioniOfflineWPF.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    [Serializable]
    public class Istituto : BaseModel, IValidatableObject
    {
        private string _CodiceFiscale;
        private string _CodiceMeccanografico;
        private Contatto _Contatto;
        private string _Denominazione;

        private int? _IdAnnoScolasticoCambioIstituto = 2;
        private Indirizzo _Indirizzo;
        private string _AnnoScolasticoCambioIstituto; 
        #region Public Constructors

        public Istituto()
        {
            this.Indirizzo = new Indirizzo();
            this.Contatto = new Contatto();
        }

        #endregion Public Constructors



        #region Public Properties

        /// <summary>
        /// Accepts either a 16-character personal fiscal code or an 11-digit VAT number. There is
        /// no Required attribute, and the regular expression check treats null and empty strings as
        /// valid, so an empty field passes.
        /// </summary>
        [DisplayName("CF / Partita IVA")]
        [RegularExpression(@"^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$|^[0-9]{11}$", ErrorMessage = "Codice fiscale / Partita IVA non corretto")]
        public string CodiceFiscale
        {
            get { return _CodiceFiscale; }
            set { _CodiceFiscale = value; NotifyPropertyChanged("CodiceFiscale"); }
        }

        /// <summary>
        /// Required rejects null, empty and whitespace-only strings. An 11-character value passes
        /// Required but fails the 10-character limit.
        /// </summary>
        [StringLength(10, ErrorMessage = "Lunghezza massima 10 caratteri")]
        [DisplayName("Codice meccanografico scuola")]
        [Required(ErrorMessage = "Codice meccanografico scuola obbligatorio")]
        public string CodiceMeccanografico
        {
            get { return _CodiceMeccanografico; }
            set { _CodiceMeccanografico = value; NotifyPropertyChanged("CodiceMeccanografico"); }
        }



        public Contatto Contatto 
        {
            get { return _Contatto; }
            set { _Contatto = value; NotifyPropertyChanged("Contatto"); }
        }

        /// <summary>
        /// No validation attribute is declared here, and Validate never checks this property.
        /// </summary>
        public string AnnoScolasticoCambioIstituto
        {
            get { return _AnnoScolasticoCambioIstituto; }
            set
            {
                _AnnoScolasticoCambioIstituto = value;
                NotifyPropertyChanged("AnnoScolasticoCambioIstituto");

            }
        }
   

        [DisplayName("Anno Scolastico")]
        public int? IdAnnoScolasticoCambioIstituto
        {
            get { return _IdAnnoScolasticoCambioIstituto; }
            set { _IdAnnoScolasticoCambioIstituto = value; NotifyPropertyChanged("IdAnnoScolasticoCambioIstituto"); }
        }

        [Required(ErrorMessage = "Campo {0} obbligatorio")]
        [DisplayName("Denominazione")]
        public string Denominazione
        {
            get { return _Denominazione; }
            set { _Denominazione = value; NotifyPropertyChanged("Denominazione"); }
        }

        public Indirizzo Indirizzo 
        {
            get { return _Indirizzo; }
            set { _Indirizzo = value; NotifyPropertyChanged("Indirizzo"); }
        }

        #endregion Public Properties

        /// <summary>
        /// Failures from all six checks collect in one list in call order, and nothing stops at the
        /// first error. A blank Denominazione and a malformed CodiceFiscale, such as "ABC", are
        /// therefore both reported. The contexts carry no DisplayName.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> errCustomValidation = new List<ValidationResult>();
            string Denominazione = this.Denominazione; Validator.TryValidateProperty(Denominazione, new ValidationContext(this, null, null) { MemberName = "Denominazione" }, errCustomValidation);
            string CodiceFiscale = this.CodiceFiscale; Validator.TryValidateProperty(CodiceFiscale, new ValidationContext(this, null, null) { MemberName = "CodiceFiscale" }, errCustomValidation);
            string CodiceMeccanografico = this.CodiceMeccanografico; Validator.TryValidateProperty(CodiceMeccanografico, new ValidationContext(this, null, null) { MemberName = "CodiceMeccanografico" }, errCustomValidation);
            // TryValidateObject is called without validateAllProperties, so only Required
            // attributes on Indirizzo and Contatto are checked, followed by their type-level and
            // IValidatableObject checks if those pass. If either object has been set to null,
            // constructing its ValidationContext throws ArgumentNullException, which escapes
            // during enumeration.
            Indirizzo Indirizzo = this.Indirizzo; Validator.TryValidateObject(Indirizzo, new ValidationContext(this.Indirizzo, null, null) { MemberName = "Indirizzo" }, errCustomValidation);
            Contatto Contatto = this.Contatto;Validator.TryValidateObject(Contatto, new ValidationContext(this.Contatto, null, null) { MemberName = "Contatto" }, errCustomValidation);
            int? IdAnnoScolasticoCambioIstituto = this.IdAnnoScolasticoCambioIstituto; Validator.TryValidateProperty(IdAnnoScolasticoCambioIstituto, new ValidationContext(this, null, null) { MemberName = "IdAnnoScolasticoCambioIstituto" }, errCustomValidation);

            foreach (ValidationResult ValidationErrorMessage in errCustomValidation)
            { yield return ValidationErrorMessage; }
        }
    }
}
