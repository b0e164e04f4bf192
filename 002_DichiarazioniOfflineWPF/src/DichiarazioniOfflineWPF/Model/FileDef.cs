using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Classe per la gestione di un generico file 
    /// </summary>
    [Serializable()]
    public class FileDef : BaseModel, IValidatableObject
    {
        #region Dichiarazioni
        private DateTime? _DataTrasmissione = null;
        /// <summary>
        /// Set apart from FileContent; nothing here keeps it equal to FileContent.Length.
        /// </summary>
        private long _DimensioneFile;
        /// <summary>
        /// The raw bytes are held in memory and are serialized with the model.
        /// </summary>
        private byte[] _FileContent;
        private string _NomeFile;

        #endregion
        /// <summary>
        /// Data di trasmissione
        /// </summary>
        public DateTime? DataTrasmissione
        {
            get { return _DataTrasmissione; }
            set { _DataTrasmissione = value; this.NotifyPropertyChanged("DataTrasmissione"); }
        }

        /// <summary>
        /// Dimennsione del file in byte
        /// </summary>
        public long DimensioneFile
        {
            get { return _DimensioneFile; }
            set { _DimensioneFile = value; this.NotifyPropertyChanged("DimensioneFile"); }
        }

        /// <summary>
        /// Contenuto binaro del file
        /// </summary>
        public byte[] FileContent
        {
            get { return _FileContent; }
            set { _FileContent = value; this.NotifyPropertyChanged("FileContent"); }
        }

        /// <summary>
        /// Nme del file
        /// </summary>
        public string NomeFile
        {
            get { return _NomeFile; }
            set { _NomeFile = value; this.NotifyPropertyChanged("NomeFile"); }
        }

        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // Always returns an empty list, so a file never fails validation at this level.
            return new List<ValidationResult>();
        }
    }
}
