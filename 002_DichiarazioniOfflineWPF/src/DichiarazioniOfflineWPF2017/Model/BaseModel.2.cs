using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    /// <summary>
    /// Inherited class of Model base. Contains the commons for all classes
    /// </summary>
    [Serializable()]
    public abstract class BaseModel : GenericModel
    {

    }
}
