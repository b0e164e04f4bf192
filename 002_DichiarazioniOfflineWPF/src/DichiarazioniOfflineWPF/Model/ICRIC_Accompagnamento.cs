/*
 * A declaration model on BaseDichiarazione that adds only IsConsegnatoCert, which notifies on
 * every set; Validate adds nothing to the base errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class ICRIC_Accompagnamento : BaseDichiarazione, IValidatableObject
    {
        private bool _IsConsegnatoCert = false;

        public ICRIC_Accompagnamento() : base() { }

        public bool IsConsegnatoCert
        {
            get
            {
                return _IsConsegnatoCert;
            }

            set
            {
                _IsConsegnatoCert = value;
                this.NotifyPropertyChanged("IsConsegnatoCert");
            }
        }

        /// <summary>
        /// The local list stays empty, so the result is exactly base.Validate's sequence, read
        /// lazily through Concat.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {

            List<ValidationResult> results = new List<ValidationResult>();


            //Controllo se ci sono errori sulla lista
            var errors = base.Validate(validationContext);
            return results.Concat(errors);
        }
    }
}
