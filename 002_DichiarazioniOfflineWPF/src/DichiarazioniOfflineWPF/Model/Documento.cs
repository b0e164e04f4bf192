/*
 * Models an identity document and, in DatiDelega, a delegation that adds its own date and number
 * to the document fields. Each setter in Documento stores and notifies only on a real change,
 * while the two DatiDelega setters always notify. Validation runs attribute checks one property at
 * a time into a list and yields them lazily. DatiDelega hides the base Validate, yields the base
 * results before its own, and finally checks that the issue date is not after the expiry date.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Estremi informazioni riguardanti un documento personale
    /// </summary>
    [Serializable]
    public class Documento : BaseModel, IValidatableObject
    {
        #region Field
        /// <summary>
        /// Both dates start null, so a new document fails both Required date checks until they are
        /// filled in.
        /// </summary>
        private DateTime? _DataRilascio = null;
        private DateTime? _DataScadenza = null;
        private int _IdTipoDocumento = 1;    //Carta d'identità
        private string _Numero;
        private string _RilasciatoDa;
        #endregion

        #region Constructor
        public Documento()
        {
        }
        #endregion


        #region Properties
        /// <summary>
        /// Data di rilascio del documento (ISO DATE FORMAT)
        /// </summary>
        [DisplayName("Data rilascio")]
        [Required(ErrorMessage = "Data di rilascio documento obbligatorio")]
        public DateTime? DataRilascio
        {
            get { return _DataRilascio; }
            set
            {
                // The comparison is on nullable dates, so a change to or from null also counts as
                // a change. An identical date is neither stored again nor announced.
                if (value != _DataRilascio)
                {
                    _DataRilascio = value;
                    NotifyPropertyChanged("DataRilascio");
                }
            }
        }

        /// <summary>
        /// Data di scadenza del documento (ISO DATE FORMAT)
        /// </summary>
        [DisplayName("Data scadenza")]
        [Required(ErrorMessage = "Data scadenza documento obbligatorio")]
        public DateTime? DataScadenza
        {
            get { return _DataScadenza; }
            set
            {
                if (value != _DataScadenza)
                {
                    _DataScadenza = value;
                    NotifyPropertyChanged("DataScadenza");
                }
            }
        }

        /// <summary>
        /// Id assegnato dal DB al tipo di documento
        /// </summary>
        [Required(ErrorMessage = "Tipo documento obbligatorio")]
        [DisplayName("Tipo documento")]
        public int IdTipoDocumento
        {
            get { return _IdTipoDocumento; }
            set
            {
                if (value != _IdTipoDocumento)
                {
                    _IdTipoDocumento = value;
                    NotifyPropertyChanged("IdTipoDocumento");
                }
            }
        }

        /// <summary>
        /// Numero di un documento
        /// </summary>
        [Required(ErrorMessage = "Numero documento obbligatorio")]
        [DisplayName("Numero documento")]
        public string Numero
        {
            get { return _Numero; }
            set
            {
                // String == compares contents, so reassigning equal text raises no notification.
                if (value != _Numero)
                {
                    _Numero = value;
                    NotifyPropertyChanged("Numero");
                }
            }
        }
        
        /// <summary>
        /// Nome dell'ente/comune/organizzazione che ha rilasciato il documento
        /// </summary>
        [Required(ErrorMessage = "Ente che ha rilasciato il documento obbligatorio")]
        [DisplayName("Rilasciato da")]
        public string RilasciatoDa
        {
            get { return _RilasciatoDa; }
            set
            {
                if (value != _RilasciatoDa)
                {
                    _RilasciatoDa = value;
                    NotifyPropertyChanged("RilasciatoDa");
                }
            }
        }
        #endregion


        #region IValidatableObject Members

        /// <summary>
        /// This is an iterator: nothing is validated until the result is enumerated, and each
        /// enumeration runs every check again on the current values.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // For Numero and RilasciatoDa, the Required attribute fails on null, empty or
            // white-space-only text and reports the fixed message given in its attribute.
            var results = new List<ValidationResult>();
            //Tipo
            Validator.TryValidateProperty(IdTipoDocumento,
                new ValidationContext(this, null, null)
                {
                    MemberName = "IdTipoDocumento"
                },
                results);
            
            //Numero
            Validator.TryValidateProperty(Numero,
                new ValidationContext(this, null, null)
                {
                    MemberName = "Numero"
                },
                results);
            
            //Ente che ha rilasciato il documento
            Validator.TryValidateProperty(RilasciatoDa,
                new ValidationContext(this, null, null)
                {
                    MemberName = "RilasciatoDa"
                },
                results);

             //DataRilascio
            Validator.TryValidateProperty(DataRilascio,
                new ValidationContext(this, null, null)
                {
                    MemberName = "DataRilascio"
                },
                results);
            
            //DataScadenza
            Validator.TryValidateProperty(DataScadenza,
                new ValidationContext(this, null, null)
                {
                    MemberName = "DataScadenza"
                },
                results);

            // Errors come out in the order they were checked: type, number, issuer, issue date,
            // expiry date.
            foreach (var validationResult in results)
            {
                yield return validationResult;
            }
        }
        #endregion
    }
    
    /// <summary>
    /// A delegation also carries every document field through inheritance; BaseDichiarazione
    /// creates one of these for each declaration.
    /// </summary>
    [Serializable]
    public class DatiDelega : Documento, IValidatableObject
    {
        #region Field
        private DateTime? _DataDelega = null;
        /// <summary>
        /// This starts as an empty string, which Required treats as missing, so NumeroDelega fails
        /// validation until a number is entered.
        /// </summary>
        private string _NumeroDelega = string.Empty;
        #endregion

        #region Constructor
        public DatiDelega()
        {
        }
        #endregion
        #region Properties
        /// <summary>
        /// Data in cui la delega è stata rilasciata (ISO DATE FORMAT)
        /// </summary>
        [DisplayName("Data Delega")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public DateTime? DataDelega
        {
            get { return _DataDelega; }
            set
            {
                // This setter always notifies, even when the value is unchanged, unlike the
                // Documento setters.
                _DataDelega = value;
                NotifyPropertyChanged("DataDelega");
            }
        }

        /// <summary>
        /// Protocollo identificativo rilasciato dall'ente che ha emesso la delega
        /// </summary>
        [DisplayName("Numero Delega")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string NumeroDelega
        {
            get { return _NumeroDelega; }
            set
            {
                _NumeroDelega = value;
                NotifyPropertyChanged("NumeroDelega");
            }
        }
        #endregion

        #region IValidatableObject Members
        /// <summary>
        /// This hides Documento.Validate. The class lists IValidatableObject again, so the
        /// Validator reaches this version and its delegation and date checks.
        /// </summary>
        public new IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // The base call only creates an iterator. Its checks run inside the foreach below,
            // after the two delegation checks have filled this list, even though the base results
            // are yielded first. The "{0}" in these messages takes the context's DisplayName, for
            // example "Numero Delega obbligatorio".
            var results = new List<ValidationResult>();

            //Base Doc
            var baseResults = (base.Validate(validationContext));

            //DataDelega
            Validator.TryValidateProperty(DataDelega,
                new ValidationContext(this, null, null)
                {
                    MemberName = "DataDelega",DisplayName="DataDelega"
                },
                results);

            //Numero
            Validator.TryValidateProperty(NumeroDelega,
                new ValidationContext(this, null, null)
                {
                    MemberName = "NumeroDelega",DisplayName="Numero Delega"
                },
                results);

            // Base errors come first, then DataDelega, then NumeroDelega. After them, one more
            // error on DataRilascio is yielded only when both dates are set and the issue date is
            // strictly later than the expiry date. Equal dates pass, and a missing date is left to
            // the Required checks.
            foreach (var validationResult in baseResults.Concat(results))
            {
                yield return validationResult;
            }
            
            //Aggiuntive
            if (DataRilascio!=null && DataScadenza!=null && DataRilascio>DataScadenza)
                yield return new ValidationResult("La data rilascio del documento risulta maggiore della data di scadenza.",new string[]{"DataRilascio"});
        }
        #endregion
    }
}
