/*
 * Represents a municipality with postcode, name, fiscal code and province as plain
 * auto-properties, which raise no change notification.
 */
namespace DichiarazioniOfflineWPF.Model
{
    using System;

    [Serializable]
    public class Comuni : BaseModel
    {
        #region Private Fields

        /// <summary>
        /// Each instance gets a new GUID string as its identifier, and IdBaseObjectModel returns it
        /// until a caller overwrites it.
        /// </summary>
        private string _IdBaseObjectModel = Guid.NewGuid().ToString();

        #endregion Private Fields

        #region Public Properties

        public string Cap { get; set; }

        public string Comune { get; set; }

        public string ComuneFiscale { get; set; }

        public override string IdBaseObjectModel
        {
            set
            {
                this._IdBaseObjectModel = value;
            }
            get { return this._IdBaseObjectModel; }
        }

        public string Provincia { get; set; }

        #endregion Public Properties
    }
}
