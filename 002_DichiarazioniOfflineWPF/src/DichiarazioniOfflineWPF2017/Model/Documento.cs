/*
 * Holds five document fields (IdTipoDocumento, Numero, RilasciatoDa, DataRilascio, DataScadenza)
 * as serializable properties whose setters notify only on an actual change. Validate runs the
 * Required rule of each property in turn and yields every failure; it adds no rules that compare
 * one field with another.
 */
namespace DichiarazioniOfflineWPF2017.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;

    [Serializable]
    public class Documento : BaseModel, IValidatableObject
    {
        #region Private Properties

        /// <summary>
        /// Both dates start as null, so a fresh instance fails both Required date rules until they
        /// are set.
        /// </summary>
        private DateTime? _DataRilascio = null;

        private DateTime? _DataScadenza = null;

        private int _IdTipoDocumento = 1;

        private string _Numero;

        private string _RilasciatoDa;


        #endregion Private Properties

        #region Public Properties


        [Required(ErrorMessage = "Data di rilascio dcumento obbligatorio")]
        [DisplayName("Data rilascio")]
        public DateTime? DataRilascio
        {
            get
            {
                return _DataRilascio;
            }
            set
            {
                // Lifted comparison on nullable dates: null to null is no change, null to a date
                // is a change, and a different time on the same day also counts as a change.
                if (value != _DataRilascio)
                {
                    _DataRilascio = value;
                    this.NotifyPropertyChanged("DataRilascio");
                }
            }
        }


        [Required(ErrorMessage = "Data scadenza documento obbligatorio")]
        [DisplayName("Data scadenza")]
        public DateTime? DataScadenza
        {
            get
            {
                return _DataScadenza;
            }
            set
            {
                if (value != _DataScadenza)
                {
                    _DataScadenza = value;
                    this.NotifyPropertyChanged("DataScadenza");
                }
            }
        }


        /// <summary>
        /// Required on a non-nullable int cannot fail, because the value is never null; 0 or a
        /// negative id passes, and the field starts at 1.
        /// </summary>
        [DisplayName("Tipo documento")]
        [Required(ErrorMessage = "Tipo documento obbligatorio")]
        public int IdTipoDocumento
        {
            get
            {
                return _IdTipoDocumento;
            }
            set
            {
                if (value != _IdTipoDocumento)
                {
                    _IdTipoDocumento = value;
                    this.NotifyPropertyChanged("IdTipoDocumento");
                }
            }
        }


        /// <summary>
        /// Required rejects null, empty and whitespace-only text, so a Numero of "  " fails with
        /// this message.
        /// </summary>
        [Required(ErrorMessage = "Numero documento obbligatorio")]
        [DisplayName("Numero documento")]
        public string Numero
        {
            get
            {
                return _Numero;
            }
            set
            {
                if (value != _Numero)
                {
                    _Numero = value;
                    this.NotifyPropertyChanged("Numero");
                }
            }
        }


        [Required(ErrorMessage = "Ente che ha rilasciato il documento obbligatorio")]
        [DisplayName("Rilasciato da")]
        public string RilasciatoDa
        {
            get
            {
                return _RilasciatoDa;
            }
            set
            {
                if (value != _RilasciatoDa)
                {
                    _RilasciatoDa = value;
                    this.NotifyPropertyChanged("RilasciatoDa");
                }
            }
        }

        #endregion Public Properties

        #region Validate Method

        /// <summary>
        /// Iterator: the checks run only on enumeration. Failures come out in the order type,
        /// number, issuer, issue date, expiry date. A new instance with nothing set yields four
        /// errors, for Numero, RilasciatoDa and both dates, but none for IdTipoDocumento.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            var results = new List<ValidationResult>();
            Validator.TryValidateProperty(IdTipoDocumento, new ValidationContext(this, null, null) { MemberName = "IdTipoDocumento" }, results);
            Validator.TryValidateProperty(Numero, new ValidationContext(this, null, null) { MemberName = "Numero" }, results);
            Validator.TryValidateProperty(RilasciatoDa, new ValidationContext(this, null, null) { MemberName = "RilasciatoDa" }, results);
            Validator.TryValidateProperty(DataRilascio, new ValidationContext(this, null, null) { MemberName = "DataRilascio" }, results);
            Validator.TryValidateProperty(DataScadenza, new ValidationContext(this, null, null) { MemberName = "DataScadenza" }, results);
            foreach (var error in results)
                yield return error;
        }

        #endregion Validate Method
    }
}
