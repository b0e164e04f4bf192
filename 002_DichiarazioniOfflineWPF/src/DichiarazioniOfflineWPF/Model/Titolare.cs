/*
 * Extends Persona with a civil status and a residence address. Its Validate yields the Persona
 * results first, then property checks on CodiceFiscale, Cognome and Nome, each run through that
 * property's own attributes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class Titolare : Persona, IValidatableObject
    {
        /// <summary>
        /// Zero fails the Range(1, int.MaxValue) rule, so a fresh instance is invalid until a civil
        /// status id is chosen.
        /// </summary>
        private int _IdTipoStatoCivile = 0;
        /// <summary>
        /// Starts as an empty Indirizzo so bindings have an object to work with. The setter accepts
        /// null, and Validate here does not check the address.
        /// </summary>
        private Indirizzo _Residenza = new Indirizzo();
        private string _CodiceTipoStatoCivile;

        public string CodiceTipoStatoCivile
        {
            get { return _CodiceTipoStatoCivile; }
            // Set independently of IdTipoStatoCivile, and notifies on every assignment, even when
            // the value is unchanged.
            set { _CodiceTipoStatoCivile = value; NotifyPropertyChanged("CodiceTipoStatoCivile"); }
        }

        [Range(1, int.MaxValue, ErrorMessage = "{0} obbligatorio")]
        [DisplayName("Stato Civile")]
        public int IdTipoStatoCivile
        {
            get { return _IdTipoStatoCivile; }
            set { if (value != _IdTipoStatoCivile)
                {
                    _IdTipoStatoCivile = value;
                    NotifyPropertyChanged("IdTipoStatoCivile");
                }
            }
        }

        public Indirizzo Residenza
        {
            get { return _Residenza; }
            set { _Residenza = value; NotifyPropertyChanged("Residenza"); }
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller enumerates it. Base results stream
        /// out first. Own checks then run only after all of them have been consumed.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            foreach (ValidationResult item in base.Validate(validationContext))
            {
                yield return item;
            }

            // Results from the three checks are collected here, then yielded in order:
            // CodiceFiscale, Cognome, Nome.
            var results = new List<ValidationResult>();
           

            var codiceFiscaleValue = CodiceFiscale;
            // The DisplayName set on each context supplies the field label used in that property's
            // error messages.
            var codiceFiscaleContext = new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "CodiceFiscale", DisplayName = "Codice fiscale" };
            Validator.TryValidateProperty(codiceFiscaleValue,
                codiceFiscaleContext,
                results);
            

            var cognomeValue = Cognome;
            var cognomeContext = new ValidationContext(this,  serviceProvider: null, items: null) { MemberName = "Cognome", DisplayName = "Cognome" };
            Validator.TryValidateProperty(cognomeValue,
                cognomeContext,
                results);

            var nomeValue = Nome;
            var nomeContext = new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "Nome", DisplayName = "Nome" };
            Validator.TryValidateProperty(nomeValue,
                nomeContext,
                results);

            

            foreach (ValidationResult item in results)
            {
                yield return item;
            }
        }


    }
}
