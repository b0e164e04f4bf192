/*
 * A lookup entry whose IdBaseObjectModel starts as a fresh GUID string for each new instance and
 * can be overwritten later.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class Province : BaseLookup
    {
        /// <summary>
        /// Generated once per construction, so two new instances never share an id unless one is
        /// assigned through the setter.
        /// </summary>
        private string _IdBaseObjectModel = Guid.NewGuid().ToString();

        public override string IdBaseObjectModel
        {
            get { return _IdBaseObjectModel; }
            set { _IdBaseObjectModel = value; }
        }
     }

}
