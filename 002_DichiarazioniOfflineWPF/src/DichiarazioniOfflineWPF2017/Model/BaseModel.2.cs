using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Inherited class of Model base. Contains the commons for all classes
    /// </summary>
    public abstract partial class BaseModel : GenericModel
    {

    }
}
