/*
 * A declaration model built on BaseDichiarazione that adds current- and previous-year work
 * activity, a list of certificate files and two flags. Each property calls NotifyPropertyChanged
 * on every assignment, even when the value is unchanged. Validation adds no rules of its own and
 * passes through what the base produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class ICLAV : BaseDichiarazione, IValidatableObject
    {
        #region Dichiarazioni
        /// <summary>
        /// Both activity objects are created along with the instance, so they are non-null until a
        /// caller assigns null.
        /// </summary>
        private AttivitaLavorativaAnnoCorrente _AttivitaLavCorrente = new AttivitaLavorativaAnnoCorrente();
        private AttivitaLavorativaAnnoPrecedente _AttivitaLavPrecedente = new AttivitaLavorativaAnnoPrecedente();

        /// <summary>
        /// Being observable, the list reports added or removed files; replacing the whole
        /// collection is reported only by the setter's own notification.
        /// </summary>
        private ObservableCollection<FileDef> _Certificati = new ObservableCollection<FileDef>();

        private bool _FlagResidenzaTitolare = false;
        private bool _IsConsegnatoCert = false;
        #endregion

        public ICLAV() : base() { }

        public AttivitaLavorativaAnnoCorrente AttivitaLavCorrente
        {
            get
            {
                return _AttivitaLavCorrente;
            }

            set
            {
                _AttivitaLavCorrente = value;
                this.NotifyPropertyChanged("AttivitaLavCorrente");
            }
        }

        public AttivitaLavorativaAnnoPrecedente AttivitaLavPrecedente
        {
            get
            {
                return _AttivitaLavPrecedente;
            }

            set
            {
                _AttivitaLavPrecedente = value;
                this.NotifyPropertyChanged("AttivitaLavPrecedente");
            }
        }

        public ObservableCollection<FileDef> Certificati
        {
            get
            {
                return _Certificati;
            }

            set
            {
                _Certificati = value;
                this.NotifyPropertyChanged("Certificati");
            }
        }

        public bool FlagResidenzaTitolare
        {
            get
            {
                return _FlagResidenzaTitolare;
            }

            set
            {
                _FlagResidenzaTitolare = value;
                this.NotifyPropertyChanged("FlagResidenzaTitolare");
            }
        }

        public bool IsConsegnatoCert
        {
            get
            {
                return _IsConsegnatoCert;
            }

            set
            {
                _IsConsegnatoCert = value;
                this.NotifyPropertyChanged("IsConsegnatoCert");
            }
        }

        /// <summary>
        /// results is always empty, so the return equals the base errors. Concat is deferred, so
        /// nothing is read from the base sequence until the caller iterates.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {


            List<ValidationResult> results = new List<ValidationResult>();

            //Controllo se ci sono errori sulla lista
            var errors = base.Validate(validationContext);
            return results.Concat(errors);
        }
    }
}
