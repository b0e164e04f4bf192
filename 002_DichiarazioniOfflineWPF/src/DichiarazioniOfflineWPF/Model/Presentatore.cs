/*
 * Describes the presenter as a Persona with a type id, two descriptive texts and a residence
 * address, each raising a change notification on assignment. Validate merges the base Validate
 * results with annotation checks on IdTipoSoggetto, CodiceFiscale, Cognome and Nome. Each check
 * runs into its own list, and the results are yielded in that fixed order. The nested residence
 * address is not enumerated by this Validate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;


namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class Presentatore : Persona, IValidatableObject
    {

        #region DescrTipoPresentatore


        private string _DescrTipoPresentatore;
        [DisplayName("Descrizione tipo presentatore")]
        public string DescrTipoPresentatore
        {
            get
            {
                return _DescrTipoPresentatore;
            }
            set
            {
                if (value != _DescrTipoPresentatore)
                {
                    _DescrTipoPresentatore = value;
                    NotifyPropertyChanged("DescrTipoPresentatore");
                }
            }
        } 
        #endregion


        #region DescrTipoSoggetto


        private string _DescrTipoSoggetto;
        /// <summary>
        /// Only an upper limit applies: null or empty text passes, while 101 characters yields
        /// "Lunghezza massima 100 caratteri".
        /// </summary>
        [StringLength(100, ErrorMessage = "Lunghezza massima 100 caratteri")]
        [DisplayName("Descrizione tipo soggetto")]
        public string DescrTipoSoggetto
        {
            get
            {
                return _DescrTipoSoggetto;
            }
            set
            {
                if (value != _DescrTipoSoggetto)
                {
                    _DescrTipoSoggetto = value;
                    NotifyPropertyChanged("DescrTipoSoggetto");
                }
            }
        } 
        #endregion


        #region IdTipoSoggetto


        /// <summary>
        /// Defaults to 1. Because the property is a non-nullable int, every value, 0 included,
        /// meets the Required attribute, so Validate never reports an error for it.
        /// </summary>
        private int _IdTipoSoggetto = 1;
        [Required(ErrorMessage = "{0} obbligatorio"), DisplayName("Tipo Soggetto")]
        public int IdTipoSoggetto
        {
            get
            {
                return _IdTipoSoggetto;
            }
            set
            {
                if (value != _IdTipoSoggetto)
                {
                    _IdTipoSoggetto = value;
                    NotifyPropertyChanged("IdTipoSoggetto");
                }
            }
        } 
        #endregion


        #region IndirizzoResidenza


        private Indirizzo _IndirizzoResidenza = new Indirizzo();
        public Indirizzo IndirizzoResidenza
        {
            get
            {
                return _IndirizzoResidenza;
            }
            // Unlike the string setters, this one has no equality test and notifies on every
            // assignment; it also accepts null.
            set
            {
                _IndirizzoResidenza = value;
                NotifyPropertyChanged("IndirizzoResidenza");
            }
        } 
        #endregion


        /// <summary>
        /// The whole body runs on the first MoveNext. The base sequence is only obtained here and
        /// is enumerated in the final loop, after all four property checks have filled their lists.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            //Checks the properties of this "Presentatore"
            IEnumerable<ValidationResult> errorsPersona = base.Validate(validationContext);

            List<ValidationResult> errorsIdTipoSoggetto = new List<ValidationResult>();
            // MemberName must name a real property so TryValidateProperty can find its attributes.
            // DisplayName fills the {0} placeholder, so an error reads, for example, "Tipo
            // soggetto obbligatorio". The Boolean results are ignored; only the lists are used.
            Validator.TryValidateProperty(this.IdTipoSoggetto, new ValidationContext(this, null, null) { MemberName = "IdTipoSoggetto", DisplayName = "Tipo soggetto" }, errorsIdTipoSoggetto);

            List<ValidationResult> errorsCodiceFiscale = new List<ValidationResult>();
            // The attributes applied here are whatever CodiceFiscale, Cognome and Nome declare in
            // the base type.
            Validator.TryValidateProperty(this.CodiceFiscale, new ValidationContext(this, null, null) { MemberName = "CodiceFiscale", DisplayName = "Codice fiscale" }, errorsCodiceFiscale);

            List<ValidationResult> errorsCognome = new List<ValidationResult>();
            Validator.TryValidateProperty(this.Cognome, new ValidationContext(this, null, null) { MemberName = "Cognome", DisplayName = "Cognome" }, errorsCognome);

            List<ValidationResult> errorsNome = new List<ValidationResult>();
            Validator.TryValidateProperty(this.Nome, new ValidationContext(this, null, null) { MemberName = "Nome", DisplayName = "Nome" }, errorsNome);

            // Output order: base results first, then type, fiscal code, surname and name errors.
            foreach (var error in errorsPersona.Concat(errorsIdTipoSoggetto).Concat(errorsCodiceFiscale).Concat(errorsCognome).Concat(errorsNome))
            {
                yield return error;
            }

        }
    }
}
