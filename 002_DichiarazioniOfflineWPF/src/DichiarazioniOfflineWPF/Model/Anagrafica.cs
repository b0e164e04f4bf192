/*
 * Holds the holder and the legal representative of a declaration and validates them together by
 * joining the results of their own Validate methods. The constructor creates both objects. The
 * property setters raise change notification on every assignment, even when the same instance is
 * assigned again.
 */
namespace DichiarazioniOfflineWPF.Model
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    [Serializable]
    public class Anagrafica : BaseModel, IValidatableObject
    {
        #region Private Fields

        private RappresentanteLegale _RappresentanteLegale;

        private Titolare _Titolare;

        #endregion Private Fields

        #region Public Constructors

        public Anagrafica()
        {
            this.Titolare = new Titolare();
            this.RappresentanteLegale = new RappresentanteLegale();
        }

        #endregion Public Constructors

        #region Public Properties

        public RappresentanteLegale RappresentanteLegale 
        {
            get { return this._RappresentanteLegale; }
            set { this._RappresentanteLegale = value; this.NotifyPropertyChanged("RappresentanteLegale"); }
        }

        public Titolare Titolare 
        {
            get { return this._Titolare; }
            set { this._Titolare = value; this.NotifyPropertyChanged("Titolare"); }
        }

        #endregion Public Properties

        #region Public Methods and Operators

        /// <summary>
        /// Both children get the incoming context unchanged. An exception from either call is
        /// discarded. Titolare is called first, so a throw there, for example from a null Titolare,
        /// skips RappresentanteLegale and leaves both lists empty.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            System.Collections.Generic.IEnumerable<ValidationResult> titolareResultList = null;
            System.Collections.Generic.IEnumerable<ValidationResult> rappresentanteResultList = null;
           
            try
            {
                titolareResultList = this.Titolare.Validate(validationContext);
                rappresentanteResultList = this.RappresentanteLegale.Validate(validationContext);
            }
            catch (System.Exception)
            {
            }

            // A null result, or a list never assigned because a call threw, becomes an empty
            // sequence so that Concat does not fail.
            titolareResultList = titolareResultList ?? Enumerable.Empty<ValidationResult>();
            rappresentanteResultList = rappresentanteResultList ?? Enumerable.Empty<ValidationResult>();

            foreach (ValidationResult ValidationErrorMessage in titolareResultList.Concat(rappresentanteResultList))
            { yield return ValidationErrorMessage; }
        }

        #endregion Public Methods and Operators
    }
}
