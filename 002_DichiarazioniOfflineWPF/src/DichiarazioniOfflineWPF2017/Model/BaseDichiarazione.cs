using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
    [Serializable()]
    public abstract partial class BaseDichiarazione : BaseModel, IValidatableObject
    {
    }
}
