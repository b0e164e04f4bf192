/*
 * Bindable model for a single code string and its attributes: issue year, tax code, four type ids,
 * and flags for authorization, reminder and missing string. Each setter raises a change
 * notification through the base class, most of them only when the value actually changes. Validate
 * checks only StringaValue, so the CodiceFiscale pattern and length rules are not applied by it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable]
    public class Stringa : BaseModel, IValidatableObject
    {
        /// <summary>
        /// Read from the local clock when the instance is constructed; assigning the property
        /// replaces it.
        /// </summary>
        private int _AnnoEmissione = DateTime.Now.Year;
 
        private string _CodiceFiscale;

        /// <summary>
        /// All four type ids start at 1, not 0.
        /// </summary>
        private int _IdTipoAS = 1;

        private int _IdTipoIndennita = 1;


        private int _IdTipoModello = 1;

        private int _IdTipoPensione = 1;

        private bool _IsAuthorized = false;

        private bool _IsSollecito = false;

        private bool _IsStringaMancante;

        private string _StringaValue;

        public Stringa()
        {
        }

        public int AnnoEmissione
        {
            get
            {
                return _AnnoEmissione;
            }
            set
            {
                if (value != _AnnoEmissione)
                {
                    _AnnoEmissione = value;
                    NotifyPropertyChanged("AnnoEmissione");
                }
            }
        }
        /// <summary>
        /// Accepts exactly 16 characters in seven groups: 6 letters, 2 digit-like, 1 letter, 2
        /// digit-like, 1 letter, 3 digit-like, 1 letter. Here digit-like means 0-9 or one of L, M,
        /// N, P, Q, R, S, T, U, V, in either case. Because the pattern already fixes the length at
        /// 16, StringLength only changes which message appears for longer input. Both attributes
        /// let null or empty values pass.
        /// </summary>
        [RegularExpression("^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$", ErrorMessage = "Codice fiscale non corretto")]
        [StringLength(16, ErrorMessage = "Lunghezza massima 16 caratteri")]
        public string CodiceFiscale
        {
            get
            {
                return _CodiceFiscale;
            }
            set
            {
                if (value != _CodiceFiscale)
                {
                    _CodiceFiscale = value;
                    NotifyPropertyChanged("CodiceFiscale");
                }
            }
        }
        public int IdTipoAS
        {
            get
            {
                return _IdTipoAS;
            }
            set
            {
                if (value != _IdTipoAS)
                {
                    _IdTipoAS = value;
                    NotifyPropertyChanged("IdTipoAS");
                }
            }
        }
        public int IdTipoIndennita
        {
            get
            {
                return _IdTipoIndennita;
            }
            set
            {
                if (value != _IdTipoIndennita)
                {
                    _IdTipoIndennita = value;
                    NotifyPropertyChanged("IdTipoIndennita");
                }
            }
        }
        public int IdTipoModello
        {
            get
            {
                return _IdTipoModello;
            }
            set
            {
                if (value != _IdTipoModello)
                {
                    _IdTipoModello = value;
                    NotifyPropertyChanged("IdTipoModello");
                }
            }
        }
        public int IdTipoPensione
        {
            get
            {
                return _IdTipoPensione;
            }
            set
            {
                if (value != _IdTipoPensione)
                {
                    _IdTipoPensione = value;
                    NotifyPropertyChanged("IdTipoPensione");
                }
            }
        }
        public bool IsAuthorized
        {
            get
            {
                return _IsAuthorized;
            }
            set
            {
                // Raises the notification on every assignment, even when the value is unchanged.
                _IsAuthorized = value;
                NotifyPropertyChanged("IsAuthorized");
            }
        }
        public bool IsSollecito
        {
            get
            {
                return _IsSollecito;
            }
            set
            {
                if (value != _IsSollecito)
                {
                    _IsSollecito = value;
                    NotifyPropertyChanged("IsSollecito");
                }
            }
        }
        public bool IsStringaMancante
        {
            get
            {
                return _IsStringaMancante;
            }
            set
            {
                if (value != _IsStringaMancante)
                {
                    _IsStringaMancante = value;
                    NotifyPropertyChanged("IsStringaMancante");
                }
            }

        }
        /// <summary>
        /// Exactly 22 or 32 uppercase letters or digits.
        /// </summary>
        [RegularExpression("^([A-Z0-9]{22}|[A-Z0-9]{32})$")]
        [DisplayName("Stringa")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string StringaValue
        {
            get
            {

                return _StringaValue;
            }
            set
            {
                if (value != _StringaValue)
                {
                    _StringaValue = value;
                    NotifyPropertyChanged("StringaValue");
                }
            }
        }


        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The validationContext passed in is ignored. A fresh context names StringaValue with
            // display name "Stringa", so an empty value yields "Stringa obbligatorio".
            var results = new List<ValidationResult>();
            Validator.TryValidateProperty(StringaValue, new ValidationContext(this, null, null) { MemberName = "StringaValue", DisplayName = "Stringa" }, results);

            return results;
        }
    }

}
