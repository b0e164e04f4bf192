/*
 * Extends BaseDichiarazione with one flag, IsConsegnatoCert, whose setter notifies on every
 * assignment. Validation is left entirely to the base rules.
 */
namespace DichiarazioniOfflineWPF2017.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    [Serializable]
    public class ICRIC_Accompagnamento : BaseDichiarazione, IValidatableObject
    {
        #region Constructor

        public ICRIC_Accompagnamento()
        {

        }
        #endregion Constructor


        #region Public Properties

        private bool _IsConsegnatoCert = false;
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
        #endregion Public Properties

        #region Validate Method

        /// <summary>
        /// Adds no rules: concatenating the empty list with base.Validate gives exactly the base
        /// results, enumerated lazily when the caller iterates.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();
            var baseValidationResult = base.Validate(validationContext);
            return results.Concat(baseValidationResult);
        }
        #endregion Validate Method
    }
}
