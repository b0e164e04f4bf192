/*
 * Extends Persona with its own birth date and with a Validate that runs the attribute checks on
 * CodiceFiscale, Cognome and Nome, which Persona.Validate does not run. Because the class lists
 * IValidatableObject again, interface calls such as Validator.TryValidateObject reach this
 * Validate rather than Persona's.
 */
namespace DichiarazioniOfflineWPF.Model
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System;

    [Serializable]
    public class Acquisitore : Persona, IValidatableObject
    {

        #region Private Fields

        /// <summary>
        /// This field is separate from Persona's. DataNascita here hides the base property, so code
        /// that holds a Persona-typed reference reads and writes the other value.
        /// </summary>
        private DateTime? _DataNascita = null;

        #endregion

        #region Public Properties

        [DisplayName("Data di nascita")]
        public DateTime? DataNascita
        {
            get { return _DataNascita; }
            set
            {
                if (value != this._DataNascita)
                {
                    this._DataNascita = value;
                    this.NotifyPropertyChanged("DataNascita");
                }
            }
        }


        #endregion
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // As an iterator, the method does no work until its result is enumerated.
            // base.Validate returns an empty list, so every result comes from the three checks
            // below.
            var resultList = base.Validate(validationContext);
            List<ValidationResult> errCustomValidation = new List<ValidationResult>();
            // The DisplayName set on each context fills "{0}" in the messages, so an empty
            // CodiceFiscale gives "Codice fiscale obbligatorio". TryValidateProperty adds failures
            // to errCustomValidation instead of throwing.
            string CodiceFiscale = this.CodiceFiscale; Validator.TryValidateProperty(CodiceFiscale, new ValidationContext(this, null, null) { MemberName = "CodiceFiscale", DisplayName = "Codice fiscale" }, errCustomValidation);
            string Cognome = this.Cognome; Validator.TryValidateProperty(Cognome, new ValidationContext(this, null, null) { MemberName = "Cognome", DisplayName = "Cognome" }, errCustomValidation);
            string Nome = this.Nome; Validator.TryValidateProperty(Nome, new ValidationContext(this, null, null) { MemberName = "Nome", DisplayName = "Nome" }, errCustomValidation);
            foreach (ValidationResult ValidationErrorMessage in resultList.Concat(errCustomValidation))
            { yield return ValidationErrorMessage; }
        }
    }
}
