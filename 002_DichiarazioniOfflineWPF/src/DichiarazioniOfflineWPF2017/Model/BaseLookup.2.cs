using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF2017.Model
{
	#region BaseLookup
	/// <summary>
	/// Classe base del modello
	/// </summary>
	[Serializable()]
	public class BaseLookup : GenericModel
	{

	}
	#endregion
}
