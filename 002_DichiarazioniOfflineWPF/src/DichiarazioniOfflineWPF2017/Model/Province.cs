/*
 * Lookup entry whose IdBaseObjectModel starts as a new GUID string for each instance and can be
 * overwritten through its setter.
 */
using System;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable]
    public class Province : BaseLookup
    {
        public override string IdBaseObjectModel
        {
            get { return _IdBaseObjectModel; }
            set {  _IdBaseObjectModel = value; }

        }
        private string _IdBaseObjectModel = Guid.NewGuid().ToString();
    }
}
