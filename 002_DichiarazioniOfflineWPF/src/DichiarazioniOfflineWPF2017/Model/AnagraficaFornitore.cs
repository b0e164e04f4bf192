/*
 * Holds a supplier's registry data for binding. Each setter stores the value and raises
 * NotifyPropertyChanged only when the value differs from the current one. The constructor sets the
 * type ids to the first member of their enums and creates empty Contatto and Indirizzo objects,
 * which Validate later needs to be non-null. Validate checks six scalar properties one by one
 * against their data annotation attributes, then checks the nested Contatto and Indirizzo objects,
 * and yields all collected results in that order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
/// <summary>
/// Summary description for AnagraficaFornitore
/// </summary>
[Serializable]
public class AnagraficaFornitore : BaseModel, IValidatableObject {
/// <summary>
/// Backing fields for Contatto and IdTipoDomiciliazione; the other backing fields sit next to their
/// properties.
/// </summary>
Contatto _Contatto;
int _IdTipoDomiciliazione;

#region Construttori

/// <summary>
/// This is an iterator, so no check runs until the caller starts enumerating; then every check runs
/// before the first result is yielded.
/// </summary>
public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
{
    List<ValidationResult> e = new List<ValidationResult>();

    //Tipo fornitore obbligatorio
    ValidationContext vcIdTipoFornitore = new ValidationContext(this, null, null);
    // MemberName must name a property of this instance, because TryValidateProperty finds the
    // attributes through it; DisplayName fills the {0} in the error messages.
    vcIdTipoFornitore.MemberName = "IdTipoFornitore";
    vcIdTipoFornitore.DisplayName = "Tipo fornitore";

    Validator.TryValidateProperty(IdTipoFornitore, vcIdTipoFornitore, e);

    //Tipo domiciliazione obbligatorio
    ValidationContext vcIdTipoDomiciliazione = new ValidationContext(this, null, null);
    vcIdTipoDomiciliazione.MemberName = "IdTipoDomiciliazione";
    vcIdTipoDomiciliazione.DisplayName = "Tipo domiciliazione";

    Validator.TryValidateProperty(IdTipoDomiciliazione, vcIdTipoDomiciliazione, e);

    // Denominazione has no Required attribute, and a regular expression check passes on null or
    // empty, so only a non-empty value can fail here.
    ValidationContext vcDenominazione = new ValidationContext(this, null, null);
    vcDenominazione.MemberName = "Denominazione";
    Validator.TryValidateProperty(Denominazione, vcDenominazione, e);

    ValidationContext vcCognome = new ValidationContext(this, null, null);
    vcCognome.MemberName = "Cognome";
    Validator.TryValidateProperty(Cognome, vcCognome, e);

    ValidationContext vcNome = new ValidationContext(this, null, null);
    vcNome.MemberName = "Nome";
    Validator.TryValidateProperty(Nome, vcNome, e);

    //CodFiscPIva obbligatoria
    ValidationContext vcCodFiscPIva = new ValidationContext(this, null, null);
    vcCodFiscPIva.MemberName = "CodFiscPIva";
    vcCodFiscPIva.DisplayName = "Codice fiscale-Partita Iva";
    Validator.TryValidateProperty(CodFiscPIva, vcCodFiscPIva, e);

    // Contatto and Indirizzo must not be null, because a ValidationContext cannot be built on a
    // null instance; their errors join the same list e.
    ValidationContext vcContatto = new ValidationContext(this.Contatto, null, null);
    vcContatto.MemberName = "Contatto";
    Validator.TryValidateObject(Contatto, vcContatto, e);

    ValidationContext vcIndirizzo = new ValidationContext(this.Indirizzo, null, null);
    vcIndirizzo.MemberName = "Indirizzo";
    Validator.TryValidateObject(Indirizzo, vcIndirizzo, e);

    foreach (var obj in e)
    {
        yield return obj;
    }
}

public AnagraficaFornitore() {
	// Defaults are enum values cast to int: supplier type 1, domiciliation 1 (Centrale) and code
	// kind 1 (CodiceFiscale).
	IdTipoFornitore = (int)ModelEnum.TIPOLOGIA_FORNITORE.CentroAssistenzaFiscale;
	IdTipoDomiciliazione = (int)ModelEnum.TIPOLOGIA_DOMICILIAZIONE.Centrale;
	IdTipoCFPIva = (int)ModelEnum.CF_PIVA.CodiceFiscale;
	Contatto = new Contatto();
	Indirizzo = new Indirizzo();
}

#endregion Construttori

#region Proprietà di questo Modello

private String _CodFiscPIva;
/// <summary>
/// Two shapes are accepted: 16 characters mixing letters with digits-or-listed-letters in fixed
/// positions (6+2+1+2+1+3+1), or exactly 11 digits. A 12-digit string matches neither and fails.
/// IdTipoCFPIva is not consulted, so either shape passes whatever that id holds.
/// </summary>
[RegularExpression(@"^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$|^[0-9]{11}$", ErrorMessage = "Codice fiscale non corretto")]
[DisplayName("CF / Partita IVA")]
[StringLength(16, ErrorMessage = "Lunghezza massima 16 caratteri per CF e 11 caratteri per Partita IVA")]
[Required(ErrorMessage = "{0} obbligatorio")]
public String CodFiscPIva {
	get {
		return _CodFiscPIva;
	}
	set {
		if (value != _CodFiscPIva) {
			_CodFiscPIva = value;
            NotifyPropertyChanged("CodFiscPIva");
		}
	}
}

private String _Cognome;
[Required(ErrorMessage = "{0} obbligatorio")]
[DisplayName("Cognome")]
[RegularExpression(@"^[A-Za-zèùàòé][a-zA-Z'èùàòé ]*$", ErrorMessage = "Cognome non corretto")]
public String Cognome {
	get {
		return _Cognome;
	}
	set {
		if (value != _Cognome) {
			_Cognome = value;
            NotifyPropertyChanged("Cognome");
		}
	}
}

public Contatto Contatto {
	get {
		return _Contatto;
	}
	set {
		// Assigning the same object again raises no notification.
		if (value != _Contatto) {
			_Contatto = value;
            NotifyPropertyChanged("Contatto");
		}
	}
}

private String _Denominazione;
[RegularExpression(@"^[A-Za-zèùàòé][a-zA-Z'èùàòé ]*$", ErrorMessage = "Denominazione non corretta")]
public String Denominazione {
	get {
		return _Denominazione;
	}
	set {
		if (value != _Denominazione) {
			_Denominazione = value;
            NotifyPropertyChanged("Denominazione");
		}
	}
}




private Int32 _IdTipoCFPIva;
public Int32 IdTipoCFPIva {
	get {
		return _IdTipoCFPIva;
	}
	set {
		if (value != _IdTipoCFPIva) {
			_IdTipoCFPIva = value;
            NotifyPropertyChanged("IdTipoCFPIva");
		}
	}
}

/// <summary>
/// Centrale o periferica
/// </summary>
[DisplayName("Tipo domiciliazione")]
[Required(ErrorMessage = "{0} obbligatorio")]
public Int32 IdTipoDomiciliazione {
	get {
		return _IdTipoDomiciliazione;
	}
	set {
		if (value != _IdTipoDomiciliazione) {
			_IdTipoDomiciliazione = value;
            NotifyPropertyChanged("IdTipoDomiciliazione");
		}
	}
}

private int _IdTipoFornitore;
[Required(ErrorMessage = "{0} obbligatorio")]
[DisplayName("Tipo utente")]
public int IdTipoFornitore {
	get {
		return _IdTipoFornitore;
	}
	set {
		if (value != _IdTipoFornitore) {
			_IdTipoFornitore = value;
            NotifyPropertyChanged("IdTipoFornitore");
		}
	}
}

private Indirizzo _Indirizzo;
public Indirizzo Indirizzo {
	get {
		return _Indirizzo;
	}
	set {
		if (value != _Indirizzo) {
			_Indirizzo = value;
            NotifyPropertyChanged("Indirizzo");
		}
	}
}

private string _Nome;
[RegularExpression(@"^[A-Za-zèùàòé][a-zA-Z'èùàòé ]*$", ErrorMessage = "Nome non corretto")]
[Required(ErrorMessage = "{0} obbligatorio")]
[DisplayName("Nome")]
public string Nome {
	get {
		return _Nome;
	}
	set {
		if (value != _Nome) {
			_Nome = value;
            NotifyPropertyChanged("Nome");
		}
	}
}

private String _UtentePeriferico;
/// <summary>
/// UtentePeriferico is not among the members Validate checks, so Validate does not apply this
/// 3-character limit.
/// </summary>
[StringLength(3)]
[DisplayName("Utente periferico")]
public String UtentePeriferico {
	get {
		return _UtentePeriferico;
	}
	set {
		if (value != _UtentePeriferico) {
			_UtentePeriferico = value;
            NotifyPropertyChanged("UtentePeriferico");
		}
	}
}

#endregion Proprietà di questo Modello

}
}
