using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    /// <summary>
    /// Every model type derives from this; NotifyPropertyChanged comes from BaseNotification.
    /// </summary>
    [Serializable()]
    public class GenericModel : BaseNotification
    {
    }
}
