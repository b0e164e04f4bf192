/*
 * Declaration holder that extends Persona with a civil-status code and id and a residence address.
 * Validate combines the base class's results with fresh checks of tax code, surname and first
 * name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable]
    public class Titolare : Persona, IValidatableObject
    {
        public Titolare()
        {
        }

        /// <summary>
        /// 0 is below the Range minimum of 1, so a new instance fails that rule until a status is
        /// set. This Validate does not check it.
        /// </summary>
        private int _IdTipoStatoCivile = 0;

        private string _CodiceTipoStatoCivile;

        /// <summary>
        /// Starts as an empty Indirizzo so bindings have an object to read; the setter accepts
        /// null.
        /// </summary>
        private Indirizzo _Residenza = new Indirizzo();

        public string CodiceTipoStatoCivile
        {
            get
            {
                return _CodiceTipoStatoCivile;
            }
            set
            {
                _CodiceTipoStatoCivile = value;
                NotifyPropertyChanged("CodiceTipoStatoCivile");
            }
        }
        [DisplayName("Stato Civile")]
        [Range(1, int.MaxValue, ErrorMessage = "{0} obbligatorio")]
        public int IdTipoStatoCivile
        {
            get
            {
                return _IdTipoStatoCivile;
            }
            set
            {
                if (value != _IdTipoStatoCivile)
                {
                    _IdTipoStatoCivile = value;
                    NotifyPropertyChanged("IdTipoStatoCivile");
                }
            }
        }

        public Indirizzo Residenza
        {
            get
            {
                return _Residenza;
            }
            set
            {
                _Residenza = value;
                NotifyPropertyChanged("Residenza");
            }
        }

        /// <summary>
        /// Hides the base method. Because the class lists IValidatableObject again, calls made
        /// through the interface reach this version. As an iterator it runs nothing until
        /// enumerated, and it yields the base results before the three property checks.
        /// </summary>
        public new IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var baseResults = base.Validate(validationContext);

            var res = new List<ValidationResult>();
            Validator.TryValidateProperty(CodiceFiscale, new ValidationContext(this, null, null) { MemberName = "CodiceFiscale", DisplayName = "Codice fiscale" }, res);
            Validator.TryValidateProperty(Cognome, new ValidationContext(this, null, null) { MemberName = "Cognome", DisplayName = "Cognome" }, res);
            Validator.TryValidateProperty(Nome, new ValidationContext(this, null, null) { MemberName = "Nome", DisplayName = "Nome" }, res);

            foreach (var result in baseResults.Concat(res))
                yield return result;
        }
    }
}
