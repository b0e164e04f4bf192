using System;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable]
    public class TipoCfPIva : BaseLookup
    {
        /// <summary>
        /// Each new instance gets its own GUID string as its id; the setter replaces it, for
        /// example when loading stored data.
        /// </summary>
        public override string IdBaseObjectModel
        {
            get { return _IdBaseObjectModel; }
            set { _IdBaseObjectModel = value; }
        }
        private string _IdBaseObjectModel = Guid.NewGuid().ToString();
    }
}
