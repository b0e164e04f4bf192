/*
 * Base for the two yearly work-activity models. It declares the four shared flags as virtual
 * auto-properties, which the subclasses override with notifying setters, and a Validate that
 * returns an empty list for every instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Summary description for BaseAttivitaLavorativa
    /// </summary>
    [Serializable]
    public class BaseAttivitaLavorativa : BaseModel, IValidatableObject
    {
        #region Construttori

        public BaseAttivitaLavorativa()
        {
        }

        #endregion Construttori

        #region Validazioni di questo Modello

        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> e = new List<ValidationResult>();

            return e;
        }

        #endregion Validazioni di questo Modello

        #region Proprietà di questo Modello

        public virtual bool FlagHaPrestatoAutonoma { get; set; }

        public virtual bool FlagHaPrestatoDipendente { get; set; }

        public virtual bool FlagLegge68 { get; set; }

        public virtual bool FlagNoAttivita { get; set; }

        #endregion Proprietà di questo Modello
    }
}
