/*
 * A lookup entry whose IdBaseObjectModel starts as a new GUID string for each instance and can be
 * replaced.
 */
using System;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class TipoFornitore : BaseLookup
    {
        private string _IdBaseObjectModel = Guid.NewGuid().ToString();

        public override string IdBaseObjectModel
        {
            get { return _IdBaseObjectModel; }
            set { _IdBaseObjectModel = value; }
        }
    }
}
