/*
 * Bindable model of a place, either in Italy or abroad, holding a state code, province,
 * municipality or foreign city, and the postal-code length that goes with the state. Setting
 * CodiceStato switches CapLenght between 5 and 9. Each setter raises a change notification through
 * the base class so bound views refresh. Validate runs the data-annotation checks by hand and uses
 * the state code to pick the rules, so Provincia and Comune are enforced only for Italy and
 * CittaEstero only for other states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable]
    public class StatoPVComune : BaseModel, IValidatableObject
    {
        /// <summary>
        /// Starts at 5 to match the default state code "I"; after that the CodiceStato setter keeps
        /// the two in step.
        /// </summary>
        private int _CapLenght = 5;
        private string _CittaEstero;
        private string _Comune;
        private string _CodiceStato = "I";
        private string _DecodificaLuogo;
        private string _DesStato;
        private string _Provincia;

        /// <summary>
        /// Unlike most setters here, this one notifies even when the value is unchanged, so every
        /// real CodiceStato change also produces a CapLenght notification.
        /// </summary>
        public int CapLenght
        {
            get
            {
                return _CapLenght;
            }
            set
            {
                _CapLenght = value;
                NotifyPropertyChanged("CapLenght");
            }
        }
        [StringLength(50)]
        [DisplayName("Città")]
        public string CittaEstero
        {
            get
            {
                return _CittaEstero;
            }
            set
            {
                if (value != _CittaEstero)
                {
                    _CittaEstero = value;
                    NotifyPropertyChanged("CittaEstero");
                }
            }

        }
        [DisplayName("Stato")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string CodiceStato
        {
            get
            {
                return _CodiceStato;

            }
            set
            {
                if (value != _CodiceStato)
                {
                    _CodiceStato = value;
                    // Any code other than "I" counts as foreign. For example, "I" to "F" sets
                    // CapLenght to 9, and "F" back to "I" sets it to 5. CapLenght is notified
                    // before CodiceStato is.
                    if (_CodiceStato != "I")
                        CapLenght = 9;
                    else
                        CapLenght = 5;
                    NotifyPropertyChanged("CodiceStato");
                }
            }
        }


        [DisplayName("Comune")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Comune
        {
            get
            {
                return _Comune;
            }
            set
            {
                if (value != _Comune)
                {
                    _Comune = value;
                    NotifyPropertyChanged("Comune");
                }
            }

        }


        [DisplayName("Decodifica Luogo")]
        public string DecodificaLuogo
        {
            get
            {
                return _DecodificaLuogo;
            }
            set
            {
                if (value != _DecodificaLuogo)
                {
                    _DecodificaLuogo = value;
                    NotifyPropertyChanged("DecodificaLuogo");
                }
            }
        }


        public string DesStato
        {
            get
            {
                return _DesStato;
            }
            set
            {
                if (value != _DesStato)
                {
                    _DesStato = value;
                    NotifyPropertyChanged("DesStato");
                }
            }
        }

        [DisplayName("Provincia")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Provincia
        {
            get
            {
                return _Provincia;
            }
            set
            {
                if (value != _Provincia)
                {
                    _Provincia = value;
                    NotifyPropertyChanged("Provincia");
                }
            }
        }
        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The validationContext passed in is not used. Each property gets a fresh context
            // whose MemberName selects the attributes to check and whose DisplayName fills {0} in
            // their messages, so an empty Provincia yields "Provincia obbligatorio".
            var results = new List<ValidationResult>();
            Validator.TryValidateProperty(CodiceStato, new ValidationContext(this, null, null) { MemberName = "CodiceStato", DisplayName = "Stato" }, results);
            if (CodiceStato == "I")//Italia
            {
                Validator.TryValidateProperty(Provincia, new ValidationContext(this, null, null) { MemberName = "Provincia", DisplayName = "Provincia" }, results);
                Validator.TryValidateProperty(Comune, new ValidationContext(this, null, null) { MemberName = "Comune", DisplayName = "Comune" }, results);
            }
            else
            {
                // CittaEstero has no Required attribute, so for a foreign state only its
                // 50-character limit is checked and an empty city passes.
                Validator.TryValidateProperty(CittaEstero, new ValidationContext(this, null, null) { MemberName = "CittaEstero", DisplayName = "CittaEstero" }, results);
            }

            return results;
        }

    }
}
