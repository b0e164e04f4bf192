/*
 * Models a yearly hospitalisation answer with three choices (not hospitalised, stay paid by the
 * person or family, stay paid by the national health service), a consent flag with its enabled
 * state, and two lists of stay details. The setters keep the choices consistent: choosing no
 * hospitalisation resets both stay flags, the consent flags and both lists, while choosing either
 * stay turns the no-hospitalisation flag off and enables consent. Validate then requires at least
 * one of the three choices to be true.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class RicoveriACCASPS : BaseModel, IValidatableObject
    {
        #region attributi
        private ObservableCollection<RicoveroACCASPS> _DatiRicoveriCaricoProprio;
        private ObservableCollection<RicoveroACCASPS> _DatiRicoveriCaricoSSN;
        private bool _HasConsenso;
        private bool _HasConsensoEnabled;
        private bool _HasNotRicovero;
        private bool _HasRicoveroCaricoProprio;
        private bool _HasRicoveroCaricoSSN;
        #endregion attributi

        /// <summary>
        /// HasNotRicovero is set while both lists are still null, which is why its setter checks
        /// for null before clearing; the lists are created afterwards, so a new instance starts
        /// with the no-hospitalisation choice on and two empty lists.
        /// </summary>
        public RicoveriACCASPS()
        {
            this.HasNotRicovero = true;
            this.HasRicoveroCaricoSSN = false;
            this.HasRicoveroCaricoProprio = false;

            this.DatiRicoveriCaricoSSN = new ObservableCollection<RicoveroACCASPS>();
            this.DatiRicoveriCaricoProprio = new ObservableCollection<RicoveroACCASPS>();
        }       

        #region properties
        public ObservableCollection<RicoveroACCASPS> DatiRicoveriCaricoProprio
        {
            get { return _DatiRicoveriCaricoProprio; }
            set { _DatiRicoveriCaricoProprio = value; NotifyPropertyChanged("DatiRicoveriCaricoProprio"); }
        }

        public ObservableCollection<RicoveroACCASPS> DatiRicoveriCaricoSSN
        {
            get { return _DatiRicoveriCaricoSSN; }
            set { _DatiRicoveriCaricoSSN = value; NotifyPropertyChanged("DatiRicoveriCaricoSSN"); }
        }

        public bool HasConsenso
        {
            get { return _HasConsenso; }
            set { _HasConsenso = value; NotifyPropertyChanged("HasConsenso"); }
        }

        public bool HasConsensoEnabled
        {
            get { return _HasConsensoEnabled; }
            set { _HasConsensoEnabled = value; NotifyPropertyChanged("HasConsensoEnabled"); }
        }

        [DisplayName("Non e' stato ricoverato")]
        public bool HasNotRicovero
        {
            get { return _HasNotRicovero; }
            // Setting true clears the other choices; their setters run with false and so do not
            // call back here, which prevents a loop. Setting false changes nothing else, leaving
            // the stay type to be picked.
            set
            {
                _HasNotRicovero = value;

                if (_HasNotRicovero)
                {
                    this.HasRicoveroCaricoSSN = false;
                    this.HasRicoveroCaricoProprio = false;

                    this.HasConsenso = false;
                    this.HasConsensoEnabled = false;

                    if (this.DatiRicoveriCaricoProprio != null)
                        this.DatiRicoveriCaricoProprio.Clear();

                    if (this.DatiRicoveriCaricoSSN != null)
                        this.DatiRicoveriCaricoSSN.Clear();
                }
                // The consent properties are notified along with this one whether the value was
                // set to true or false.
                NotifyPropertyChanged("HasNotRicovero");
                NotifyPropertyChanged("HasConsenso");
                NotifyPropertyChanged("HasConsensoEnabled");
            }
        }

        [DisplayName("E' stato ricoverato con retta a carico proprio o dei suoi familiari in Istituto")]
        public bool HasRicoveroCaricoProprio
        {
            get { return _HasRicoveroCaricoProprio; }
            // Setting true switches HasNotRicovero off (its false branch does nothing further) and
            // enables consent. Setting false leaves HasNotRicovero and HasConsensoEnabled
            // unchanged, so unticking the only stay leaves all three choices false.
            set
            {
                _HasRicoveroCaricoProprio = value;

                if (_HasRicoveroCaricoProprio)
                {
                    this.HasNotRicovero = false;
                    this.HasConsensoEnabled = true;
                }
                NotifyPropertyChanged("HasRicoveroCaricoProprio");
                NotifyPropertyChanged("HasConsensoEnabled");
            }
        }

        [DisplayName("E' stato ricoverato con retta a totale carico del Servizio Sanitario Nazionale in Istituto")]
        public bool HasRicoveroCaricoSSN
        {
            get { return _HasRicoveroCaricoSSN; }
            // Same rules as HasRicoveroCaricoProprio; both stay flags may be true at once, since
            // neither setter turns the other off.
            set
            {
                _HasRicoveroCaricoSSN = value;

                if (_HasRicoveroCaricoSSN)
                {
                    this.HasNotRicovero = false;                    
                    this.HasConsensoEnabled = true;
                }
                NotifyPropertyChanged("HasRicoveroCaricoSSN");
                NotifyPropertyChanged("HasConsensoEnabled");
            }
        }
        #endregion properties

        #region custom validation
        /// <summary>
        /// Yields one result, naming all three choice properties, only when every choice is false.
        /// Example: tick the family-paid stay, then untick it; HasNotRicovero stays false, so the
        /// error appears.
        /// </summary>
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (this.HasNotRicovero == false)
            {
                if (this.HasRicoveroCaricoSSN == false)
                {
                    if (this.HasRicoveroCaricoProprio == false)
                    {
                        yield return new ValidationResult("Inserire almeno una voce di ricovero per l'anno", new[] { "HasNotRicovero", "HasRicoveroCaricoSSN", "HasRicoveroCaricoProprio" });
                    }
                }
            }
            
        }
        #endregion custom validation
    }
}
