using System;
using System.ComponentModel;
using System.Diagnostics;

namespace DichiarazioniOfflineWPF.Model
{
/// <summary>
/// Holds the one PropertyChanged event of the model chain, raised by NotifyPropertyChanged and
/// OnPropertyChanged.
/// The event is not serialized, so a deserialized instance starts with no PropertyChanged
/// subscribers.
/// </summary>
[Serializable]
public abstract class BaseNotification : INotifyPropertyChanged {
[field: NonSerialized]
public event PropertyChangedEventHandler PropertyChanged;

private bool _ThrowOnInvalidPropertyName;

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
}
}
