/*
 * Holds the filters for a declaration search (fiscal code, emission year, model type id), hands
 * each property change to NotifyPropertyChanged, and checks only the fiscal code when validated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class RicercaDichiarazionePars : BaseModel, IValidatableObject
    {
        private string _CodiceFiscale = string.Empty;
        private int? _AnnoEmissione;
        private int? _IdTipoModello;

        public int? AnnoEmissione
        {
            get
            {
                return _AnnoEmissione;
            }
            set
            {
                // Notifies on every assignment, even when the year is unchanged; the other two
                // setters skip equal values.
                _AnnoEmissione = value;
                NotifyPropertyChanged("AnnoEmissione");
            }
        }

        /// <summary>
        /// The pattern is anchored and its runs add up to 6+2+1+2+1+3+1 = 16 characters, so any
        /// value that passes has exactly 16. A 15-character value therefore fails with the
        /// pattern's message, not the length one.
        /// </summary>
        [RegularExpression(@"^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$", ErrorMessage = "Codice fiscale non corretto")]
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

        public int? IdTipoModello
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

        /// <summary>
        /// Ignores the supplied context and builds its own for CodiceFiscale. An empty string skips
        /// the check, so an unset filter is not an error. Any other value is run against the
        /// property's attributes, and failures are added to the returned list.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();

            // Validazioni
            if (CodiceFiscale != String.Empty) Validator.TryValidateProperty(this.CodiceFiscale, new ValidationContext(this, null, null) { MemberName = "CodiceFiscale", DisplayName = "Codice fiscale" }, results);

            return results;
        }
    }
}
