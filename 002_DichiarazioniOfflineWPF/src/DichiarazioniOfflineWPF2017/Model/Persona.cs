/*
 * Holds a person's tax code, surname, first name and optional birth date as a serializable model.
 * Each setter stores a new value and raises a change notification through the base class, skipping
 * values that are unchanged. Data annotations on the properties carry the validation rules and the
 * display names used in their messages.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable]
    public class Persona : BaseModel, INotifyPropertyChanged, IValidatableObject
    {
        /// <summary>
        /// Starts as null, so a new person has no birth date, and because this property has no
        /// Required rule an empty date stays valid.
        /// </summary>
        private DateTime? _DataNascita = null;
        /// <summary>
        /// The regular expression on CodiceFiscale has sixteen positions: 6+2+1+2+1+3+1. So any
        /// matching value is exactly 16 characters, which also satisfies the length limit. It
        /// accepts lowercase letters, and in the seven digit positions it also accepts the letters
        /// L to V.
        /// </summary>
        private string _CodiceFiscale;
        private string _Cognome;
        private string _Nome;
        /// <summary>
        /// CodiceFiscale lista proprietà
        /// </summary>
        [DisplayName("Codice Fiscale")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [StringLength(16, ErrorMessage="Lunghezza massima 16 caratteri")]
        [RegularExpression("^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$", ErrorMessage = "Codice fiscale non corretto")]
        public string CodiceFiscale
        {
            get
            {
                return _CodiceFiscale;
            }
            // String equality compares contents, so assigning an equal string, or null over null,
            // returns early and raises no PropertyChanged.
            set
            {
                // No need to set the same value
                if (value == _CodiceFiscale)
                    return;

                // Assign and notify
                _CodiceFiscale = value;
                NotifyPropertyChanged("CodiceFiscale");
            }
        }
        /// <summary>
        /// Cognome lista proprietà
        /// </summary>
        [DisplayName("Cognome")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [StringLength(50, ErrorMessage = "Lunghezza massima 50 caratteri")]
        public string Cognome
        {
            get
            {
                return _Cognome;
            }
            set
            {
                // No need to set the same value
                if (value == _Cognome)
                    return;

                // Assign and notify
                _Cognome = value;
                NotifyPropertyChanged("Cognome");
            }
        }
        /// <summary>
        /// DataNascita lista proprietà
        /// </summary>
        [DisplayName("Data di nascita")]
        public DateTime? DataNascita
        {
            get
            {
                return _DataNascita;
            }
            // For a nullable date, == is true when both values are null or both hold the same date
            // and time, so only an actual change notifies.
            set
            {
                // No need to set the same value
                if (value == _DataNascita)
                    return;

                // Assign and notify
                _DataNascita = value;
                NotifyPropertyChanged("DataNascita");
            }
        }
        /// <summary>
        /// Nome lista proprietà
        /// </summary>
        [DisplayName("Nome")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [StringLength(50, ErrorMessage="Lunghezza massima 50 caratteri")]
        public string Nome
        {
            get
            {
                return _Nome;
            }
            set
            {
                // No need to set the same value
                if (value == _Nome)
                    return;

                // Assign and notify
                _Nome = value;
                NotifyPropertyChanged("Nome");
            }
        }


        /// <summary>
        /// The returned list is always empty, so this adds no object-level errors and every failure
        /// comes from the property attributes.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();
            return results;
        }
    }
}
