/*
 * Holds a declaration of this kind: the base declaration data plus the previous year's stays and
 * the hospital stays of the previous and current year, each behind a property whose setter raises
 * a change notification for data binding. Validation hides the base method, and the class lists
 * the interface again so that a Validator calls this version, which passes the base checks
 * through.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// A declaration type that adds the previous year's stays and the hospital stays of the previous
    /// and current year to the base data.
    /// </summary>
    [Serializable]
    public class ACC_AS_PS : BaseDichiarazione, IValidatableObject
    {
        #region Field
        /// <summary>
        /// These three objects are created with the declaration, so the properties are not null at
        /// first, though a setter may still assign null.
        /// </summary>
        private Soggiorni _SoggiorniAnnoPrecedente = new Soggiorni();
        private RicoveriACCASPS _DatiRicoveroAnnoPrecedente = new RicoveriACCASPS();
        private RicoveriACCASPSAnnoInCorso _DatiRicoveroAnnoInCorso = new RicoveriACCASPSAnnoInCorso();
        #endregion

        #region Properties
        
        public Soggiorni SoggiorniAnnoPrecedente
        {
            get { return _SoggiorniAnnoPrecedente; }
            set
            {
                _SoggiorniAnnoPrecedente = value;
                NotifyPropertyChanged("SoggiorniAnnoPrecedente");
            }
        }

        public RicoveriACCASPS DatiRicoveroAnnoPrecedente
        {
            get { return _DatiRicoveroAnnoPrecedente; }
            set
            {
                _DatiRicoveroAnnoPrecedente = value;
                NotifyPropertyChanged("DatiRicoveroAnnoPrecedente");
            }
        }

        public RicoveriACCASPSAnnoInCorso DatiRicoveroAnnoInCorso
        {
            get { return _DatiRicoveroAnnoInCorso; }
            set
            {
                _DatiRicoveroAnnoInCorso = value;
                NotifyPropertyChanged("DatiRicoveroAnnoInCorso");
            }
        }
        #endregion

        #region IValidatableObject Members
        /// <summary>
        /// The local list starts empty and nothing is added to it, so the concatenation yields just
        /// the base results, and the three properties above add no errors.
        /// </summary>
        public new System.Collections.Generic.IEnumerable<System.ComponentModel.DataAnnotations.ValidationResult> Validate(ValidationContext validationContext)
        {
            var result = new List<ValidationResult>();
            var result1 = base.Validate(validationContext);
            return result.Concat(result1);
        }
        #endregion
    }
}
