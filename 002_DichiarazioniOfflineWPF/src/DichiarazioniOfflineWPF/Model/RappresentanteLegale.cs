/*
 * Represents a legal representative identified either as a person, by fiscal code, surname, name
 * and birth date, or as an entity, by VAT number and name. IdTipoCfPIva selects which: 1 means the
 * person side, any other value the entity side. Changing the selection blanks the fields of the
 * side being left and notifies the derived IsCodiceFiscaleSelected flag. Validate yields the base
 * Persona results, then checks only the fields of the selected side. The representative also holds
 * a contact, an identity document, a birth place and a residence address, each created empty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;


namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class RappresentanteLegale : Persona, IValidatableObject
    {
        /// <summary>
        /// Both assignments go through the setters. Each new instance differs from the one created
        /// by the field initializer, so each raises its change notification during construction.
        /// </summary>
        public RappresentanteLegale()
        {
            this.StatoPVComuneNascita = new StatoPVComune();

            this.IndirizzoResidenza = new Indirizzo();
        }

        #region Contatto


        /// <summary>
        /// Starts as an empty instance; the setter notifies only when a different object is
        /// assigned.
        /// </summary>
        private Contatto _Contatto = new Contatto();
        public Contatto Contatto
        {
            get
            {
                return _Contatto;
            }
            set
            {
                if (value != _Contatto)
                {
                    _Contatto = value;
                    NotifyPropertyChanged("Contatto");
                }
            }
        } 
        #endregion


        #region Denominazione


        private string _Denominazione;
        /// <summary>
        /// Required applies only to the entity side, because Validate checks it only then. Validate
        /// passes the display name "Denominazione", so a missing value reads "Denominazione
        /// obbligatorio", and more than 50 characters reads "Lunghezza massima 50 caratteri".
        /// </summary>
        [Required(ErrorMessage = "{0} obbligatorio"), StringLength(50, ErrorMessage = "Lunghezza massima 50 caratteri")]
        [DisplayName("Denomnazione")]
        public string Denominazione
        {
            get
            {
                return _Denominazione;
            }
            set
            {
                if (value != _Denominazione)
                {
                    _Denominazione = value;
                    NotifyPropertyChanged("Denominazione");
                }
            }
        } 
        #endregion


        #region DocumentoRiconoscimento


        private Documento _DocumentoRiconoscimento = new Documento();
        public Documento DocumentoRiconoscimento
        {
            get
            {
                return _DocumentoRiconoscimento;
            }
            set
            {
                if (value != _DocumentoRiconoscimento)
                {
                    _DocumentoRiconoscimento = value;
                    NotifyPropertyChanged("DocumentoRiconoscimento");
                }
            }
        } 
        #endregion


        #region FlagPresDatiResidenza


        /// <summary>
        /// No equality test, so every assignment notifies, even when the value is unchanged.
        /// Validate does not read this flag.
        /// </summary>
        private bool _FlagPresDatiResidenza = false;
        public bool FlagPresDatiResidenza
        {
            get
            {
                return _FlagPresDatiResidenza;
            }
            set
            {
                _FlagPresDatiResidenza = value;
                NotifyPropertyChanged("FlagPresDatiResidenza");
            }
        } 
        #endregion


        #region IdContatto


        private Nullable<int> _IdContatto;
        public Nullable<int> IdContatto
        {
            get
            {
                return _IdContatto;
            }
            set
            {
                _IdContatto = value;
                NotifyPropertyChanged("IdContatto");
            }
        } 
        #endregion


        #region IdInQualitaDi


        /// <summary>
        /// Defaults to 1 and is not read by Validate.
        /// </summary>
        private int _IdInQualitaDi = 1;
        [DisplayName("In qualità di")]
        public int IdInQualitaDi
        {
            get
            {
                return _IdInQualitaDi;
            }
            set
            {
                if (value != _IdInQualitaDi)
                {
                    _IdInQualitaDi = value;
                    NotifyPropertyChanged("IdInQualitaDi");
                }
            }
        } 
        #endregion


        #region IdTipoCfPIVa


        /// <summary>
        /// Defaults to 1, so a new representative starts on the fiscal-code side.
        /// </summary>
        private int _IdTipoCfPIva = 1;
        [DisplayName("Codice fiscale \\ Partita IVA"), Required(ErrorMessage = "{0} obbligatorio")]
        public int IdTipoCfPIva
        {
            get
            {
                return _IdTipoCfPIva;
            }
            set
            {
                if (value != _IdTipoCfPIva)
                {
                    _IdTipoCfPIva = value;

                    // Only the side being left is cleared; the side being entered keeps its
                    // values. Example: switching from 1 to 2 empties CodiceFiscale, Cognome and
                    // Nome and nulls DataNascita, and switching back to 1 empties PartitaIva and
                    // Denominazione. The texts are set to empty strings through their setters, so
                    // each change notifies.
                    if (_IdTipoCfPIva == 1)
                    {
                        this.PartitaIva = String.Empty;
                        this.Denominazione = String.Empty;
                    }
                    else
                    {
                        this.CodiceFiscale = String.Empty;
                        this.Cognome = String.Empty;
                        this.Nome = String.Empty;
                        this.DataNascita = null;
                    }

                    // IsCodiceFiscaleSelected has no setter of its own, so it is notified
                    // explicitly here, before IdTipoCfPIva, so that bindings on it refresh.
                    NotifyPropertyChanged("IsCodiceFiscaleSelected");
                    NotifyPropertyChanged("IdTipoCfPIva");
                }
            }
        }

        /// <summary>
        /// True only for 1; values such as 0, 2 or -1 all count as the VAT side.
        /// </summary>
        public bool IsCodiceFiscaleSelected
        {
            get { return this.IdTipoCfPIva == 1; }
 
        }
        #endregion


        #region IndirizzoResidenza


        /// <summary>
        /// Replaced by a fresh instance in the constructor. Validate does not enumerate this
        /// address.
        /// </summary>
        private Indirizzo _IndirizzoResidenza = new Indirizzo();
        public Indirizzo IndirizzoResidenza
        {
            get
            {
                return _IndirizzoResidenza;
            }
            set
            {
                if (value != _IndirizzoResidenza)
                {
                    _IndirizzoResidenza = value;
                    NotifyPropertyChanged("IndirizzoResidenza");
                }
            }
        } 
        #endregion


        #region PartitaIva


        private string _PartitaIva;
        /// <summary>
        /// An empty string fails Required, but the blank left by switching to the fiscal-code side
        /// is never reported, because Validate checks PartitaIva only on the VAT side.
        /// </summary>
        [DisplayName("Partita IVA"), Required(ErrorMessage="{0} obbligatorio")]
        public string PartitaIva
        {
            get
            {
                return _PartitaIva;
            }
            set
            {
                if (value != _PartitaIva)
                {
                    _PartitaIva = value;
                    NotifyPropertyChanged("PartitaIva");
                }
            }
        } 
        #endregion


        #region StatoPVComuneNascita


        private StatoPVComune _StatoPVComuneNascita = new StatoPVComune();
        public StatoPVComune StatoPVComuneNascita
        {
            get
            {
                return _StatoPVComuneNascita;
            }
            set
            {
                if (value != _StatoPVComuneNascita)
                {
                    _StatoPVComuneNascita = value;
                    NotifyPropertyChanged("StatoPVComuneNascita");
                }
            }
        } 
        #endregion

        /// <summary>
        /// Base results are yielded first, as the caller enumerates. The checks below run only when
        /// enumeration reaches them, so a caller that stops after the base errors never triggers
        /// them.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            foreach (ValidationResult errorPers in base.Validate(validationContext))
            {
                yield return errorPers;
            }

            List<ValidationResult> errorsTipoCfPIva = new List<ValidationResult>();
            // Run on both branches and yielded first in each. Since the int is never null,
            // Required adds no error for any value.
            Validator.TryValidateProperty(this.IdTipoCfPIva, new ValidationContext(this, null, null) { MemberName = "IdTipoCfPIva", DisplayName = "Codice fiscale \\ Partita IVA" }, errorsTipoCfPIva);

            // The person side checks fiscal code, surname and name. DataNascita is cleared on
            // switching but is not checked here.
            if (this.IsCodiceFiscaleSelected)
            {
                List<ValidationResult> errorsCodiceFiscale = new List<ValidationResult>();
                Validator.TryValidateProperty(this.CodiceFiscale, new ValidationContext(this, null, null) { MemberName = "CodiceFiscale", DisplayName = "Codice fiscale" }, errorsCodiceFiscale);

                List<ValidationResult> errorsCognome = new List<ValidationResult>();
                Validator.TryValidateProperty(this.Cognome, new ValidationContext(this, null, null) { MemberName = "Cognome", DisplayName = "Cognome" }, errorsCognome);

                List<ValidationResult> errorsNome = new List<ValidationResult>();
                Validator.TryValidateProperty(this.Nome, new ValidationContext(this, null, null) { MemberName = "Nome", DisplayName = "Nome" }, errorsNome);

                foreach (var error in errorsTipoCfPIva.Concat(errorsCodiceFiscale).Concat(errorsCognome).Concat(errorsNome))
                {
                    yield return error;
                }
            }
            else
            {
                // The VAT side checks only PartitaIva and Denominazione.
                List<ValidationResult> errorsPartitaIva = new List<ValidationResult>();
                Validator.TryValidateProperty(this.PartitaIva, new ValidationContext(this, null, null) { MemberName = "PartitaIva", DisplayName = "Partita IVA" }, errorsPartitaIva);

                List<ValidationResult> errorsDenominazione = new List<ValidationResult>();
                Validator.TryValidateProperty(this.Denominazione, new ValidationContext(this, null, null) { MemberName = "Denominazione", DisplayName = "Denominazione" }, errorsDenominazione);

                foreach (var error in errorsTipoCfPIva.Concat(errorsPartitaIva).Concat(errorsDenominazione))
                {
                    yield return error;
                }
            }
        }
    }
}
