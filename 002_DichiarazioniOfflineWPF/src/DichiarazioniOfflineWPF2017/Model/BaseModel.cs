using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;

namespace DichiarazioniOfflineWPF2017.Model
{
/// <summary>
/// The event is not serialized, so a deserialized instance starts with no PropertyChanged
/// subscribers.
/// </summary>
[Serializable]
public class BaseModel : INotifyPropertyChanged {
[field: NonSerialized]
public event PropertyChangedEventHandler PropertyChanged;

private bool _ThrowOnInvalidPropertyName;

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
	// This callback is process-wide, and every instance adds it again. It decides server
	// certificate acceptance for all ServicePointManager connections, not just for this object.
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

///<summary>
///Restitusce o imposta se lanciare o meno un'eccezione, quando <see cref="VerifyPropertyName"/> 
/// non riesce a trovare la proprietà fornita come parametro.
///</summary>
///<returns></returns>
protected virtual bool ThrowOnInvalidPropertyName {
	// Nothing shown calls the setter, so this stays false unless a subclass overrides it.
	// VerifyPropertyName then reports through Debug.Fail instead of throwing.
	get { return _ThrowOnInvalidPropertyName; }
	private set { _ThrowOnInvalidPropertyName = value; }
}

///<summary>
///Metodo che può essere usato da chiamanti UI per verificare che una proprietà esista su questo oggetto.
///Questo concetto è particolarmente utile per validare l'esistenza delle proprietà usate nella "property binding pattern" 
///(il pattern WPF).
///Il metodo rimane sempre pubblico e non è "#if DEBUG" wrappato per consentirne l'uso anche in scenari non di debug.
///</summary>
public void VerifyPropertyName(string propertyName) {
	// verifica se la proprietà passata come argomento esiste su questo oggetto
	if (TypeDescriptor.GetProperties(this)[propertyName] == null) {
		string msg = "Invalid property name: " + propertyName;

		if (ThrowOnInvalidPropertyName)
			throw new Exception(msg);
		else
			Debug.Fail(msg);
	}
}

/// <summary>
/// Raises the event without checking the name against this object's properties, unlike
/// OnPropertyChanged.
/// </summary>
protected void NotifyPropertyChanged(string info) {
    if (PropertyChanged != null) {
        PropertyChanged(this, new PropertyChangedEventArgs(info));
    }
}

protected virtual void OnPropertyChanged(String propertyName) {
	VerifyPropertyName(propertyName);

	// Copies the handler to a local so an unsubscribe between the check and the call cannot leave
	// it null.
	PropertyChangedEventHandler handler = PropertyChanged;
	if (handler != null) {
		PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
		handler.Invoke(this, e);
	}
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
