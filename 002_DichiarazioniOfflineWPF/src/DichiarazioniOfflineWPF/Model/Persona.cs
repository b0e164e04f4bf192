/*
 * Describes a person by fiscal code, surname, name and birth date. Each setter raises change
 * notification only when the new value differs from the stored one. The validation rules are
 * declared as attributes, but Validate here returns an empty list. The rules take effect only
 * where a caller checks the properties, as Acquisitore does through Validator.TryValidateProperty.
 */
namespace DichiarazioniOfflineWPF.Model
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System;

    [Serializable]
    public class Persona : BaseModel, INotifyPropertyChanged, IValidatableObject
    {
        #region Private Fields

        private string _CodiceFiscale;
        private string _Cognome;

        private DateTime? _DataNascita = null;

        private string _Nome;

        #endregion Private Fields

        #region Public Properties

        /// <summary>
        /// The expression admits exactly 16 characters: six letters, then groups of two, two and
        /// three positions with a single letter after each group. Each group position takes a digit
        /// or one of L, M, N, P to V. A 17-character value fails both StringLength and the
        /// expression, so two messages are produced.
        /// </summary>
        [DisplayName("Codice Fiscale")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [StringLength(16, ErrorMessage = "Lunghezza massima 16 caratteri")]
        [RegularExpression(@"^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$", ErrorMessage = "Codice fiscale non corretto")]		
        public string CodiceFiscale
        {
            set
            {
                // Strings compare by value, so assigning an equal string keeps the field and
                // raises no notification.
                if (value != this._CodiceFiscale)
                {
                    this._CodiceFiscale = value;
                    this.NotifyPropertyChanged("CodiceFiscale");
                }
            }
            get { return this._CodiceFiscale; }
        }

  

        [DisplayName("Cognome")]
        [StringLength(50, ErrorMessage = "Lunghezza massima 50 caratteri")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Cognome
        {
            set
            {
                if (value != this._Cognome)
                {
                    this._Cognome = value;
                    this.NotifyPropertyChanged("Cognome");
                }
            }
            get { return this._Cognome; }
        }

        [DisplayName("Data di nascita")]
        public DateTime? DataNascita
        {
            get { return _DataNascita; }
            set
            {
                // The nullable comparison treats null and null as equal, so nothing is raised in
                // that case. A change from null to a date, or from a date to null, does notify.
                if (value != this._DataNascita)
                {
                    this._DataNascita = value;
                    this.NotifyPropertyChanged("DataNascita");
                }
            }
        }

        [StringLength(50, ErrorMessage = "Lunghezza massima 50 caratteri")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [DisplayName("Nome")]
        public string Nome
        {
            set
            {
                if (value != this._Nome)
                {
                    this._Nome = value;
                    this.NotifyPropertyChanged("Nome");
                }
            }
            get { return this._Nome; }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// The method is not virtual, and Acquisitore hides it and lists the interface again. This
        /// body therefore runs for Persona objects that are not Acquisitore, or for direct calls
        /// through a Persona-typed reference.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> errCustomValidation = new List<ValidationResult>();

            return errCustomValidation;
        }

        #endregion Public Methods and Operators
    }
}
