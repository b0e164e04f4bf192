/*
 * Holds the data of a court decree (date, place, number, section, plus a Decorrenza period) as a
 * bindable, serializable model. Each setter stores the value and then calls NotifyPropertyChanged
 * with the property name. Validate re-checks the four Required properties one at a time through
 * Validator.TryValidateProperty and returns whatever failures they produce. Decorrenza carries no
 * attributes and is not checked here.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class DecretoAffidamento : BaseModel, IValidatableObject
    {

        #region attributi
        private DateTime? _DataDecreto = null;
        /// <summary>
        /// Starts as an empty Periodo, so Decorrenza is non-null unless a caller assigns null.
        /// </summary>
        private Periodo _Decorrenza = new Periodo();
        private string _Luogo;
        private string _Numero;
        private string _Sezione;
        #endregion attributi

        #region properties

        /// <summary>
        /// Required fails on null, and for the string properties below it also fails on empty or
        /// whitespace-only text; {0} is replaced by the DisplayName, giving for example "Data
        /// decreto obbligatorio".
        /// </summary>
        [Required(ErrorMessage = "{0} obbligatorio")]
        [DisplayName("Data decreto")]
        public DateTime? DataDecreto
        {
            get { return _DataDecreto; }
            set { _DataDecreto = value; NotifyPropertyChanged("DataDecreto"); }
        }


        public Periodo Decorrenza
        {
            get { return _Decorrenza; }
            set { _Decorrenza = value; NotifyPropertyChanged("Decorrenza"); }
        }

        [DisplayName("Luogo")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Luogo
        {
            get { return _Luogo; }
            set { _Luogo = value; NotifyPropertyChanged("Luogo"); }
        }

        [DisplayName("Numero")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Numero
        {
            get { return _Numero; }
            set { _Numero = value; NotifyPropertyChanged("Numero"); }
        }


        [Required(ErrorMessage = "{0} obbligatorio")]
        [DisplayName("Sezione")]
        public string Sezione
        {
            get { return _Sezione; }
            set { _Sezione = value; NotifyPropertyChanged("Sezione"); }
        }

        #endregion properties

        #region custom validation
        /// <summary>
        /// Runs lazily: no check happens until the result is enumerated. Each property gets its own
        /// context, whose MemberName must match a real property name or TryValidateProperty throws,
        /// so renaming a property means updating these strings. Example: with everything unset,
        /// four results come out in the order Luogo, Sezione, Numero, Data decreto.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            List<ValidationResult> results = new List<ValidationResult>();

            string luogo = this.Luogo;
            ValidationContext luogoContext = new ValidationContext(this, null, null);
            luogoContext.MemberName = "Luogo";
            luogoContext.DisplayName = "Luogo";
            Validator.TryValidateProperty(luogo, luogoContext, results);

            string sezione = this.Sezione;
            ValidationContext sezioneContext = new ValidationContext(this, null, null);
            sezioneContext.MemberName = "Sezione";
            sezioneContext.DisplayName = "Sezione";
            Validator.TryValidateProperty(sezione, sezioneContext, results);


            string numero = this.Numero;
            ValidationContext numeroContext = new ValidationContext(this, null, null);
            numeroContext.MemberName = "Numero";
            numeroContext.DisplayName = "Numero";
            Validator.TryValidateProperty(numero, numeroContext, results);

            var dataDecreto = this.DataDecreto;
            ValidationContext dataDecretoContext = new ValidationContext(this, null, null);
            dataDecretoContext.MemberName = "DataDecreto";
            dataDecretoContext.DisplayName = "Data decreto";
            Validator.TryValidateProperty(dataDecreto, dataDecretoContext, results);

            // The whole list is built before the first yield, so every check has run by the time
            // the caller receives the first failure.
            foreach (var result in results)
            {
                yield return result;
            }
        }
        #endregion custom validation
    }
}
