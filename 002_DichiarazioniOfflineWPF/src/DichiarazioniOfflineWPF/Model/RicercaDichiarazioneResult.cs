/*
 * Carries one row of a declaration search result: fiscal code and names, year, type ids with their
 * descriptions, package data and a selection flag. Each setter stores the value and passes the
 * property name to NotifyPropertyChanged. Some setters first skip values equal to the current one;
 * the others notify every time. Nothing keeps an id and its description in step, so whoever fills
 * a row sets both. Validate adds no results of its own, which leaves the data-annotation
 * attributes as the only declared rules.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class RicercaDichiarazioneResult : BaseModel, IValidatableObject
    {
        /// <summary>
        /// Non-nullable, so an unset year reads as 0.
        /// </summary>
        private Int32 _AnnoEmissione;
        private string _CodiceFiscale = string.Empty;
        private string _Cognome;
        private DateTime? _DataCreazione;
        private DateTime? _DataCreazionePacchetto;
        private string _Dichiarante;
        private bool _FlagAnnullamento;
        private int? _IdPacchetto;
        private int _IdTipoAS;
        private int _IdTipoIndennita;
        private int _IdTipoModello;
        private int _IdTipoPensione;
        private bool _IsSelected;
        private string _Nome;
        private string _NomePacchetto;
        private int _Progressivo;
        private string _TipoAS;
        private string _TipoIndennita;
        private string _TipoModello;
        private string _TipoPensione;

        public RicercaDichiarazioneResult() { }
        /// <summary>
        /// Goes through the property setter, so a year other than 0 raises a notification. Passing
        /// 0 matches the field's default and is skipped by the equality check.
        /// </summary>
        public RicercaDichiarazioneResult(int anno)
        {
            AnnoEmissione = anno;
        }

        public Int32 AnnoEmissione
        {
            get
            {
                return _AnnoEmissione;
            }
            set
            {
                if (value != _AnnoEmissione)
                {
                    _AnnoEmissione = value;
                    NotifyPropertyChanged("AnnoEmissione");
                }
            }
        }

        /// <summary>
        /// Same anchored 16-character pattern as on the search parameters. A null value passes both
        /// this attribute and StringLength, because those attributes only test non-null input.
        /// </summary>
        [RegularExpression(@"^[A-Za-z]{6}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{2}[A-Za-z]{1}[LMNPQRSTUVlmnpqrstuv0-9]{3}[A-Za-z]{1}$", ErrorMessage = "Codice fiscale non corretto")]
        [StringLength(16, ErrorMessage = "Lunghezza massima 16 caratteri")]
        public string CodiceFiscale
        {
            get
            {
                return _CodiceFiscale;
            }
            set
            {
                // String != compares by value, so assigning an equal string held in a different
                // instance does not notify.
                if (value != _CodiceFiscale)
                {
                    _CodiceFiscale = value;
                    NotifyPropertyChanged("CodiceFiscale");
                }
            }
        }

        /// <summary>
        /// Required rejects null, empty and whitespace-only text. The field starts as null, so a
        /// new row fails this rule until a surname is set.
        /// </summary>
        [DisplayName("Cognome")]
        [StringLength(100, ErrorMessage = "Lunghezza massima 100 caratteri")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        public string Cognome
        {
            get
            {
                return _Cognome;
            }
            set
            {
                if (value != _Cognome)
                {
                    _Cognome = value;
                    NotifyPropertyChanged("Cognome");
                }
            }
        }

        public DateTime? DataCreazione
        {
            get
            {
                return _DataCreazione;
            }
            // Assigned and notified unconditionally, even when the date is unchanged.
            // DataCreazionePacchetto, Dichiarante, FlagAnnullamento, IdPacchetto, IsSelected and
            // NomePacchetto follow the same pattern.
            set
            {
                _DataCreazione = value;
                NotifyPropertyChanged("DataCreazione");
            }
        }

        public DateTime? DataCreazionePacchetto
        {
            get
            {
                return _DataCreazionePacchetto;
            }
            set
            {
                _DataCreazionePacchetto = value;
                NotifyPropertyChanged("DataCreazionePacchetto");
            }
        }

        public string Dichiarante
        {
            get
            {
                return _Dichiarante;
            }
            set
            {
                _Dichiarante = value;
                NotifyPropertyChanged("Dichiarante");
            }
        }

        public bool FlagAnnullamento
        {
            get
            {
                return _FlagAnnullamento;
            }
            set
            {
                _FlagAnnullamento = value;
                NotifyPropertyChanged("FlagAnnullamento");
            }
        }

        public int? IdPacchetto
        {
            get
            {
                return _IdPacchetto;
            }
            set
            {
                _IdPacchetto = value;
                NotifyPropertyChanged("IdPacchetto");
            }
        }

        /// <summary>
        /// The numeric type ids are independent of their text counterparts TipoAS, TipoIndennita,
        /// TipoModello and TipoPensione; changing one never touches the other.
        /// </summary>
        public int IdTipoAS
        {
            get
            {
                return _IdTipoAS;
            }
            set
            {
                if (value != _IdTipoAS)
                {
                    _IdTipoAS = value;
                    NotifyPropertyChanged("IdTipoAS");
                }
            }
        }

        public int IdTipoIndennita
        {
            get
            {
                return _IdTipoIndennita;
            }
            set
            {
                if (value != _IdTipoIndennita)
                {
                    _IdTipoIndennita = value;
                    NotifyPropertyChanged("IdTipoIndennita");
                }
            }
        }

        public int IdTipoModello
        {
            get
            {
                return _IdTipoModello;
            }
            set
            {
                if (value != _IdTipoModello)
                {
                    _IdTipoModello = value;
                    NotifyPropertyChanged("IdTipoModello");
                }
            }
        }

        public int IdTipoPensione
        {
            get
            {
                return _IdTipoPensione;
            }
            set
            {
                if (value != _IdTipoPensione)
                {
                    _IdTipoPensione = value;
                    NotifyPropertyChanged("IdTipoPensione");
                }
            }
        }

        public bool IsSelected
        {
            get
            {
                return _IsSelected;
            }
            set
            {
                _IsSelected = value;
                NotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Same rules as Cognome: at most 100 characters, and not null, empty or whitespace. The
        /// field also starts as null.
        /// </summary>
        [StringLength(100, ErrorMessage = "Lunghezza massima 100 caratteri")]
        [Required(ErrorMessage = "{0} obbligatorio")]
        [DisplayName("Nome")]
        public string Nome
        {
            get
            {
                return _Nome;
            }
            set
            {
                if (value != _Nome)
                {
                    _Nome = value;
                    NotifyPropertyChanged("Nome");
                }
            }
        }

        public string NomePacchetto
        {
            get
            {
                return _NomePacchetto;
            }
            set
            {
                _NomePacchetto = value;
                NotifyPropertyChanged("NomePacchetto");
            }
        }

        /// <summary>
        /// DefaultValue is metadata only and does not initialise the field, so a new instance
        /// reports 0 until assigned. This setter also raises no notification, so bound views are
        /// not told when the value changes.
        /// </summary>
        [DefaultValue(1)]
        public int Progressivo
        {
            get { return _Progressivo; }
            set { _Progressivo = value; }
        }

        public string TipoAS
        {
            get
            {
                return _TipoAS;
            }
            set
            {
                if (value != _TipoAS)
                {
                    _TipoAS = value;
                    NotifyPropertyChanged("TipoAS");
                }
            }
        }

        public string TipoIndennita
        {
            get
            {
                return _TipoIndennita;
            }
            set
            {
                if (value != _TipoIndennita)
                {
                    _TipoIndennita = value;
                    NotifyPropertyChanged("TipoIndennita");
                }
            }
        }

        public string TipoModello
        {
            get
            {
                return _TipoModello;
            }
            set
            {
                if (value != _TipoModello)
                {
                    _TipoModello = value;
                    NotifyPropertyChanged("TipoModello");
                }
            }
        }

        public string TipoPensione
        {
            get
            {
                return _TipoPensione;
            }
            set
            {
                if (value != _TipoPensione)
                {
                    _TipoPensione = value;
                    NotifyPropertyChanged("TipoPensione");
                }
            }
        }

        /// <summary>
        /// Adds no checks of its own. The attribute rules on CodiceFiscale, Cognome and Nome are
        /// applied only by callers that run attribute validation, such as
        /// Validator.TryValidateObject with all properties.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            return new List<ValidationResult>();
        }
    }

}
