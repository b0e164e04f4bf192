using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
	#region BaseLookup
	/// <summary>
	/// Classe base del modello
	/// </summary>
	public partial class BaseLookup : BaseModel
	{

	}
	#endregion
}
