/*
 * Base for lookup entries: a code and a description as virtual auto-properties, with identity and
 * state inherited from BaseModel.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Summary description for BaseLookup
    /// </summary>
    [Serializable]
    public partial class BaseLookup : BaseModel
    {
        public BaseLookup()
        {
        }

        #region *** PROPRIETA' DI QUESTO MODELLO ***

        public virtual string Codice { get; set; }

        public virtual string Descrizione { get; set; }

        #endregion
    }
}
