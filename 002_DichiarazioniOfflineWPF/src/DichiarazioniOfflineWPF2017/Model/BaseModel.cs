using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DichiarazioniOfflineWPF.Model
{
/// <summary>
/// Id, IdBaseObjectModel and the state flags shared by every model; change notification comes
/// from BaseNotification through GenericModel.
/// </summary>
[Serializable]
public partial class BaseModel {

private String _DebugString = string.Empty;
private bool _IsDeleted = false;
private bool _IsModified = false;
private bool _IsNew = false;
/// <summary>
/// Starts at -1 until a caller assigns an Id.
/// </summary>
private Int32 _Id = -1;
/// <summary>
/// Each new instance gets its own GUID string.
/// </summary>
private String _IdBaseObjectModel = Guid.NewGuid().ToString();


public BaseModel() {
	// This callback is process-wide. It decides server certificate acceptance for all
	// ServicePointManager connections, not just for this object; each instance takes off the copy
	// an earlier one added, so it is registered once.
	ServicePointManager.ServerCertificateValidationCallback -= new RemoteCertificateValidationCallback(ValidateCertificate);
	ServicePointManager.ServerCertificateValidationCallback += new RemoteCertificateValidationCallback(ValidateCertificate);

}

public String DebugString
{
    get { return _DebugString; }
    set { _DebugString = value; }
}

public int Id {
	get { return _Id; }
	set {
		if (value != _Id) {
			_Id = value;
		}
	}
}


public virtual String IdBaseObjectModel {
	get { return _IdBaseObjectModel; }
	set { _IdBaseObjectModel = value; }
}


public bool IsDeleted {
	get { return _IsDeleted; }
	set { _IsDeleted = value; }
}

public bool IsModified {
	get { return _IsModified; }
	set { _IsModified = value; }
}

public bool IsNew {
	get { return _IsNew; }
	set { _IsNew = value; }
}

/// <summary>
/// Resets only the state flags. Id and IdBaseObjectModel are kept.
/// </summary>
public void ClearState() {
	_IsDeleted = false;
	_IsModified = false;
	_IsNew = false;
}


/// <summary>
/// Valida il certificato del server.
/// </summary>
/// <param name="sender">
/// Il chiamate
/// </param>
/// <param name="certificate">
/// Dati del certificato
/// </param>
/// <param name="chain">
/// Chain dei certificati
/// </param>
/// <param name="errors">
/// Errori della politica di gestione
/// </param>
/// <returns>
/// Vero solo se il certificato non presenta errori
/// </returns>
private static bool ValidateCertificate(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors errors) {
	// Accepts a certificate only when the platform reports no SSL policy errors.
	return errors == SslPolicyErrors.None;
}
}
}
