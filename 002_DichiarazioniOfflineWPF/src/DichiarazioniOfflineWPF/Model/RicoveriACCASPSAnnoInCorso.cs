/*
 * Extends the yearly hospitalisation model with a current-stay question: two mutually exclusive
 * flags for being in an institute now, each with its own detail record. The three choice
 * properties and Validate are redeclared with new, so code typed as this class uses separate
 * backing fields and rules, while code holding a RicoveriACCASPS reference still reaches the base
 * members and their consent and list behaviour. Because the class lists IValidatableObject again,
 * interface calls to Validate map to the version here. IsAnnoSuccessivoCampagna decides whether
 * switching on the no-hospitalisation flag also resets the past-stay flags.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable]
    public class RicoveriACCASPSAnnoInCorso : RicoveriACCASPS, IValidatableObject
    {
        #region attributi
        private RicoveroACCASPS _DatiRicoveroCorrenteCaricoProprio;
        private RicoveroACCASPS _DatiRicoveroCorrenteCaricoSSN;
        private bool _HasNotRicovero;
        private bool _HasRicoveroCaricoProprio;
        private bool _HasRicoveroCaricoSSN;
        private bool _HasRicoveroCorrenteCaricoProrprio;
        private bool _HasRicoveroCorrenteCaricoSSN;
        /// <summary>
        /// Stays false unless a caller sets it; its setter raises no change notification.
        /// </summary>
        private bool _IsAnnoSuccessivoCampagna = false;
        #endregion attributi

        /// <summary>
        /// The base constructor runs first and sets up the base flags and lists. HasNotRicovero
        /// here is the hidden version: with IsAnnoSuccessivoCampagna still false it resets only the
        /// current-stay flags. The detail records are created with the matching stay type, so they
        /// are non-null for a new instance.
        /// </summary>
        public RicoveriACCASPSAnnoInCorso()
            : base()
        {
            this.HasNotRicovero = true;
            this.HasRicoveroCorrenteCaricoSSN = false;
            this.HasRicoveroCorrenteCaricoProrprio = false;

            this.DatiRicoveroCorrenteCaricoSSN = new RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.AttualmenteRicoveratoCaricoSSN);
            this.DatiRicoveroCorrenteCaricoProprio = new RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.AttualmenteRicoveratoCaricoProprio);
        }

        #region properties
        public RicoveroACCASPS DatiRicoveroCorrenteCaricoProprio
        {
            get { return _DatiRicoveroCorrenteCaricoProprio; }
            set { _DatiRicoveroCorrenteCaricoProprio = value; NotifyPropertyChanged("DatiRicoveroCorrenteCaricoProprio"); }
        }

        public RicoveroACCASPS DatiRicoveroCorrenteCaricoSSN
        {
            get { return _DatiRicoveroCorrenteCaricoSSN; }
            set { _DatiRicoveroCorrenteCaricoSSN = value; NotifyPropertyChanged("DatiRicoveroCorrenteCaricoSSN"); }
        }

        [DisplayName("Non e' ricoverato")]
        public new bool HasNotRicovero
        {
            get { return _HasNotRicovero; }
            set
            {
                // Unlike the base setter, this one touches neither the consent flags nor the base
                // lists.
                _HasNotRicovero = value;

                if(_HasNotRicovero)
                {
                    this.HasRicoveroCorrenteCaricoSSN = false;
                    this.HasRicoveroCorrenteCaricoProrprio = false;

                    // Only when this flag is true are the past-stay flags reset too; otherwise
                    // they keep their values, so HasNotRicovero can be true alongside a true
                    // HasRicoveroCaricoProprio.
                    if (this.IsAnnoSuccessivoCampagna)
                    {
                        this.HasRicoveroCaricoSSN = false;
                        this.HasRicoveroCaricoProprio = false;
                    }                    
                }
                NotifyPropertyChanged("HasNotRicovero");
            }
        }

        [DisplayName("E' stato ricoverato con retta a carico proprio o dei suoi familiari in Istituto")]
        public new bool HasRicoveroCaricoProprio
        {
            get { return _HasRicoveroCaricoProprio; }
            // Setting true turns HasNotRicovero off; this version does not enable consent as the
            // base one does.
            set
            {
                _HasRicoveroCaricoProprio = value;

                if (_HasRicoveroCaricoProprio)
                    this.HasNotRicovero = false;

                NotifyPropertyChanged("HasRicoveroCaricoProprio");
            }
        }

        [DisplayName("E' stato ricoverato con retta a totale carico del Servizio Sanitario Nazionale in Istituto")]
        public new bool HasRicoveroCaricoSSN
        {
            get { return _HasRicoveroCaricoSSN; }
            set
            {
                _HasRicoveroCaricoSSN = value;

                if (_HasRicoveroCaricoSSN)
                    this.HasNotRicovero = false;

                NotifyPropertyChanged("HasRicoveroCaricoSSN");
            }
        }
        [DisplayName("E' ricoverato in Istituto con retta a carico proprio o dei suoi familiari in Istituto")]
        public bool HasRicoveroCorrenteCaricoProrprio
        {
            get { return _HasRicoveroCorrenteCaricoProrprio; }
            // The two current-stay flags exclude each other: setting this one true sets the other
            // false, whose setter with false does nothing more, so there is no loop. Example: SSN
            // true, then this true, leaves this true, SSN false and HasNotRicovero false.
            set
            {
                _HasRicoveroCorrenteCaricoProrprio = value;

                if (_HasRicoveroCorrenteCaricoProrprio)
                {
                    this.HasNotRicovero = false;
                    this.HasRicoveroCorrenteCaricoSSN = false;
                }
                NotifyPropertyChanged("HasRicoveroCorrenteCaricoProrprio");
            }
        }
        [DisplayName("E' ricoverato in Istituto con retta a totale carico del Servizio Sanitario Nazionale in Istituto")]
        public bool HasRicoveroCorrenteCaricoSSN
        {
            get { return _HasRicoveroCorrenteCaricoSSN; }
            set
            {
                _HasRicoveroCorrenteCaricoSSN = value;

                if (_HasRicoveroCorrenteCaricoSSN)
                {
                    this.HasNotRicovero = false;
                    this.HasRicoveroCorrenteCaricoProrprio = false;
                }
                NotifyPropertyChanged("HasRicoveroCorrenteCaricoSSN");
            }
        }

        public bool IsAnnoSuccessivoCampagna
        {
            get { return _IsAnnoSuccessivoCampagna; }
            // Must be set before HasNotRicovero is switched on for its effect to apply, since the
            // reset happens only inside that setter.
            set { _IsAnnoSuccessivoCampagna = value; }
        }
        #endregion properties
        #region custom validation
        /// <summary>
        /// Reads the hidden properties of this class. Yields one result naming all five choice
        /// properties only when every one of them is false; any single true flag suppresses it.
        /// </summary>
        public new IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            if (this.HasNotRicovero == false)
            {
                if (this.HasRicoveroCaricoSSN == false)
                {
                    if (this.HasRicoveroCaricoProprio == false)
                    {
                        if (this.HasRicoveroCorrenteCaricoSSN == false)
                        {
                            if (this.HasRicoveroCorrenteCaricoProrprio == false)
                            {
                                yield return new ValidationResult("Inserire almeno un ricovero per l'anno", new[] { "HasNotRicovero", "HasRicoveroCaricoSSN", "HasRicoveroCaricoProprio", "HasRicoveroCorrenteCaricoSSN", "HasRicoveroCorrenteCaricoProrprio" });
                            }
                        }
                    }
                }
            }            
        }
        #endregion custom validation
    }
}
