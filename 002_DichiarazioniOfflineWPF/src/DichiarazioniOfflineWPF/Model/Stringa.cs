/*
 * Carries a fiscal code, the StringaValue code and several per-record settings, each setter
 * raising change notifications for binding. The numeric ids default to 1 and AnnoEmissione
 * defaults to the current year. Validate checks only StringaValue. The attributes on CodiceFiscale
 * are not run by it and take effect only where that property is validated on its own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;
using System.Security;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class Stringa : BaseModel, IValidatableObject
    {
        private string _CodiceFiscale;

        /// <summary>
        /// The pattern takes exactly 16 characters: 6 letters, 2 digit-or-LMNPQRSTUV, a letter, 2
        /// more, a letter, 3 more, and a final letter. Both cases are allowed, so
        /// "AAAAAA00A00A000A" matches. A null or empty value passes the pattern, because
        /// RegularExpression skips empty input.
        /// </summary>
        [StringLength(16, ErrorMessage = "Lunghezza massima 16 caratteri")]
        [RegularExpression("^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$", ErrorMessage = "Codice fiscale non corretto")]

        public string CodiceFiscale
        {
            get { return _CodiceFiscale; }
            set
            {
                if (value != _CodiceFiscale)
                {
                    _CodiceFiscale = value;
                    NotifyPropertyChanged("CodiceFiscale");
                }
            }
        }


        /// <summary>
        /// Read from the local clock when the object is constructed, not when it is saved or
        /// validated.
        /// </summary>
        private int _AnnoEmissione = DateTime.Now.Year;
        public int AnnoEmissione { get { return _AnnoEmissione; } set { if (value != _AnnoEmissione) { _AnnoEmissione = value; NotifyPropertyChanged("AnnoEmissione"); } } }


        private int _IdTipoAS = 1;
        public int IdTipoAS { get { return _IdTipoAS; } set { if (value != _IdTipoAS) { _IdTipoAS = value; NotifyPropertyChanged("IdTipoAS"); } } }


        private int _IdTipoIndennita = 1;
        public int IdTipoIndennita { get { return _IdTipoIndennita; } set { if (value != _IdTipoIndennita) { _IdTipoIndennita = value; NotifyPropertyChanged("IdTipoIndennita"); } } }


        private int _IdTipoModello = 1;
        public int IdTipoModello { get { return _IdTipoModello; } set { if (value != _IdTipoModello) { _IdTipoModello = value; NotifyPropertyChanged("IdTipoModello"); } } }


        private int _IdTipoPensione = 1;
        public int IdTipoPensione { get { return _IdTipoPensione; } set { if (value != _IdTipoPensione) { _IdTipoPensione = value; NotifyPropertyChanged("IdTipoPensione"); } } }

       
        private bool _IsAuthorized = false;
        /// <summary>
        /// Notifies on every assignment, even when the value is unchanged, unlike the neighbouring
        /// flags.
        /// </summary>
        public bool IsAuthorized { get { return _IsAuthorized; } set { _IsAuthorized = value; NotifyPropertyChanged("IsAuthorized"); } }


        private bool _IsSollecito = false;
        public bool IsSollecito { get { return _IsSollecito; } set { if (value != _IsSollecito) { _IsSollecito = value; NotifyPropertyChanged("IsSollecito"); } } }


        private bool _IsStringaMancante;
        public bool IsStringaMancante { get { return _IsStringaMancante; } set { if (value != _IsStringaMancante) { _IsStringaMancante = value; NotifyPropertyChanged("IsStringaMancante"); } } }


        private string _StringaValue;

        /// <summary>
        /// Required rejects null or empty values. The pattern then needs exactly 22 or exactly 32
        /// uppercase letters or digits, so lowercase input or a 23-character value fails.
        /// </summary>
        [DisplayName("Stringa")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [RegularExpression("^([A-Z0-9]{22}|[A-Z0-9]{32})$")]
        public string StringaValue { get { return _StringaValue; } set { if (value != _StringaValue) { _StringaValue = value; NotifyPropertyChanged("StringaValue"); } } }




        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Uses a new context for the property instead of the incoming validationContext, so
            // MemberName and DisplayName are set here. An empty result means StringaValue passed.
            var results = new List<ValidationResult>();

            Validator.TryValidateProperty(StringaValue,
                new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "StringaValue", DisplayName = "Stringa" },
                results);

            return results;
        }
    }
}
