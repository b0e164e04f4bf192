/*
 * Carries a file name, its raw bytes, a size and a transmission date as serializable properties.
 * Each setter stores the value and calls NotifyPropertyChanged on every assignment, even when the
 * value is unchanged. Validate imposes no rules.
 */
namespace DichiarazioniOfflineWPF2017.Model
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    [Serializable]
    public class FileDef : BaseModel, IValidatableObject
    {
        #region Private Properties

        private DateTime? _DataTrasmissione = null;

        /// <summary>
        /// Stored exactly as given; nothing here derives it from the length of FileContent, so the
        /// two are set separately.
        /// </summary>
        private long _DimensioneFile;

        private byte[] _FileContent;

        private string _NomeFile;

        #endregion Private Properties

        #region Public Properties

        public DateTime? DataTrasmissione
        {
            get
            {
                return _DataTrasmissione;
            }
            set
            {
                _DataTrasmissione = value;
                this.NotifyPropertyChanged("DataTrasmissione");
            }
        }

        public long DimensioneFile
        {
            get
            {
                return _DimensioneFile;
            }
            set
            {
                _DimensioneFile = value;
                this.NotifyPropertyChanged("DimensioneFile");
            }
        }

        /// <summary>
        /// The array is kept by reference, so later writes into it change what this object holds
        /// without raising any notification.
        /// </summary>
        public byte[] FileContent
        {
            get
            {
                return _FileContent;
            }
            set
            {
                _FileContent = value;
                this.NotifyPropertyChanged("FileContent");
            }
        }

        public string NomeFile
        {
            get
            {
                return _NomeFile;
            }
            set
            {
                _NomeFile = value;
                this.NotifyPropertyChanged("NomeFile");
            }
        }

        #endregion Public Properties

        #region Validate Method

        /// <summary>
        /// Always valid: returns an empty sequence whatever the field values, including a null
        /// FileContent or NomeFile.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return Enumerable.Empty<ValidationResult>();
        }
        #endregion Validate Method
    }
}
