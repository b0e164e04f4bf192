/*
 * Models a postal address made of a postcode, a street and a nested state, province and
 * municipality object, and raises a change notification when a value is assigned. Validate runs
 * the data-annotation checks on Cap and Via into a list. It then yields the rules that depend on
 * the nested object's CodiceStato, and yields the annotation errors last. Validate is an iterator,
 * so none of its checks run until a caller enumerates the result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;


namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class Indirizzo : BaseModel, IValidatableObject
    {
        #region class members

        #region Cap

        /// <summary>
        /// Cap must be present and 5 to 9 characters long. The check runs on the stored, trimmed
        /// text, so assigning " 1234 " stores "1234", which fails with the message "Cap errato".
        /// </summary>
        private string _Cap;
        [Required(ErrorMessage = "{0} obbligatorio"), StringLength(9, MinimumLength = 5, ErrorMessage = "{0} errato")]
        [DisplayName("Cap")]
        public string Cap
        {
            get
            {
                return _Cap;
            }
            set
            {
                // The comparison uses the untrimmed value, so assigning " 12345" after "12345"
                // stores the same text again and still raises the notification. A null value
                // clears the postcode.
                if (value != _Cap)
                {
                    _Cap = value == null ? null : value.Trim();
                    NotifyPropertyChanged("Cap");
                }
            }
        } 

        #endregion

        #region StatoPVComune

        /// <summary>
        /// Starts as an empty instance because Validate reads CodiceStato and other members of this
        /// object without a null check. The setter notifies on every assignment, even of the same
        /// reference.
        /// </summary>
        private StatoPVComune _StatoPVComune = new StatoPVComune();
        public StatoPVComune StatoPVComune
        {
            get
            {
                return _StatoPVComune;
            }
            set
            {
                _StatoPVComune = value;
                NotifyPropertyChanged("StatoPVComune");
            }
        }

        #endregion

        #region Via
        private string _Via;
        /// <summary>
        /// Only presence is checked for the street; there is no length or format limit.
        /// </summary>
        [Required(ErrorMessage = "Indirizzo obbligatorio"), DisplayName("Via")]
        public string Via
        {
            get
            {
                return _Via;
            }
            set
            {
                if (value != _Via)
                {
                    _Via = value;
                    NotifyPropertyChanged("Via");
                }
            }
        } 
        #endregion

        #endregion


        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var errors = new List<ValidationResult>();

            //Checks the properties of this "Indirizzo"
            var validStringIndirizzo = Validator.TryValidateProperty(this.Cap,
                new ValidationContext(this, null, null)
                {
                    MemberName = "Cap",
                    DisplayName = "Cap",
                }, errors);

            Validator.TryValidateProperty(this.Via,
                new ValidationContext(this, null, null)
                {
                    MemberName = "Via",
                    DisplayName = "Via",
                }, errors);

            //
            // Validazioni sulle dipendenze
            //
            if (this.StatoPVComune.CodiceStato == "I")
            {
                if (string.IsNullOrEmpty(this.StatoPVComune.Provincia))
                {
                    yield return new ValidationResult("Provincia obbligatoria");
                }
                if (string.IsNullOrEmpty(this.StatoPVComune.Comune))
                {
                    yield return new ValidationResult("Comune obbligatorio");
                }

                if (validStringIndirizzo && !ValidationUtils.IsNumeric(this.Cap))
                {
                    yield return new ValidationResult("Cap errato, è consentito inserire solo cap numerici.");
                }
            }
            else
            {
                if (string.IsNullOrEmpty(this.StatoPVComune.CittaEstero))
                {
                    yield return new ValidationResult("Città estero obbligatoria.");
                }
            }


            // The annotation errors collected above are yielded after the dependency errors, so
            // they come last in the output.
            foreach (var error in errors)
            {
                yield return error;
            }
        }
    }
}
