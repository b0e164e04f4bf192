/*
 * Adds an overridable string identifier, IdBaseObjectModel, on top of BaseModel.
 */
namespace DichiarazioniOfflineWPF.Model
{
    public class BaseObjectModel : BaseModel
    {
        public virtual string IdBaseObjectModel { get; set; }
    }
}
