/*
 * Holds a place that is given either as Provincia and Comune or as a foreign city, chosen by
 * CodiceStato, and raises change notifications for binding. Setting CodiceStato also sets
 * CapLenght, so the expected postcode length follows the selected state. Validate looks at
 * CodiceStato first. It then checks either Provincia and Comune, when the code is "I", or only
 * CittaEstero, and gathers every failure into one list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Security;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class StatoPVComune : BaseModel, IValidatableObject
    {

        private string _CittaEstero;

        private string _Comune;

        /// <summary>
        /// The default "I" means a new instance starts on the Provincia/Comune branch of Validate,
        /// with CapLenght at 5.
        /// </summary>
        private string _CodiceStato = "I";

        /// <summary>
        /// Kept in step by the CodiceStato setter: 5 when the code is exactly "I", 9 for any other
        /// code. Unlike the other setters, this one notifies even when the value does not change.
        /// </summary>
        private int _CapLenght = 5;
        public int CapLenght
        {
            get { return _CapLenght; }
            set { _CapLenght = value; NotifyPropertyChanged("CapLenght"); }
        }

        private string _DecodificaLuogo;

        private string _DesStato;

        private string _Provincia;


        [DisplayName("Città")]
        [StringLength(50)]
        public string CittaEstero
        {
            get { return _CittaEstero; }
            set { if (value != _CittaEstero) { _CittaEstero = value; NotifyPropertyChanged("CittaEstero"); } }
        }

        [DisplayName("Stato")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string CodiceStato
        {
            get { return _CodiceStato; }
            // CapLenght is updated before the CodiceStato notification, so handlers reacting to
            // CodiceStato already see the new length. Example: setting "F" gives 9, and setting
            // "I" again gives 5. The comparison is case-sensitive, so "i" also gives 9.
            set { if (value != _CodiceStato) { _CodiceStato = value; 

                    if(_CodiceStato != "I")
                            CapLenght = 9;
                    else
                            CapLenght = 5;

                    NotifyPropertyChanged("CodiceStato"); } }
        }

        [DisplayName("Comune")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Comune
        {
            get { return _Comune; }
            set { if (value != _Comune) { _Comune = value; NotifyPropertyChanged("Comune"); } }
        }

        [DisplayName("Decodifica Luogo")]
        public string DecodificaLuogo
        {
            get { return _DecodificaLuogo; }
            set { if (value != _DecodificaLuogo) { _DecodificaLuogo = value; NotifyPropertyChanged("DecodificaLuogo"); } }
        }


        public string DesStato
        {
            get { return _DesStato; }
            set { if (value != _DesStato) { _DesStato = value; NotifyPropertyChanged("DesStato"); } }
        }

        [DisplayName("Provincia")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Provincia
        {
            get { return _Provincia; }
            set { if (value != _Provincia) { _Provincia = value; NotifyPropertyChanged("Provincia"); } }
        }

        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();

            Validator.TryValidateProperty(CodiceStato,
                new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "CodiceStato", DisplayName = "Stato" },
                results);

            // An exact match on "I" selects this branch, the same test the CodiceStato setter uses
            // for CapLenght.
            if(CodiceStato == "I")
            {
                Validator.TryValidateProperty(Provincia,
                    new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "Provincia", DisplayName = "Provincia" },
                    results);

                Validator.TryValidateProperty(Comune,
                    new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "Comune", DisplayName = "Comune" },
                    results);
            }
            else
            {
                Validator.TryValidateProperty(CittaEstero,
                    new ValidationContext(this, serviceProvider: null, items: null) { MemberName = "CittaEstero", DisplayName = "CittaEstero" },
                    results);
            }

            return results;
        }

    }
}
