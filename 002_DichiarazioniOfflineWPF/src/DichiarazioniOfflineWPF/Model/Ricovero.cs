using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;
using System.Security;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Gratuito, InPassatoGratuito and AttualmenteRicoverato behave as a choice: Gratuito excludes
    /// the other two, and at least one is always true.
    /// </summary>
    [Serializable()]
    public class Ricovero : BaseModel, IValidatableObject
    {
        #region Dichiarazioni

        private bool _AttualmenteRicoverato = false;
        private Nullable<DateTime> _DataAttualRicovero;
        /// <summary>
        /// Starts true, so a new instance already meets the at-least-one rule.
        /// </summary>
        private bool _Gratuito = true;
        private bool _InPassatoGratuito = false;
        private bool _IsAnnoCorrente = false;
        private ObservableCollection<Periodo> _Periodi = new ObservableCollection<Periodo>();

        #endregion

        /// <summary>
        /// Indica se il ricovero è per mesi a partire dal mese successivo all'invio della dichiarazione.
        /// </summary>
        public bool AttualmenteRicoverato
        {
            get
            {
                return _AttualmenteRicoverato;
            }

            set
            {
                _AttualmenteRicoverato = value;
                // Choosing a current stay clears Gratuito; CheckLeastOne then sees this flag set
                // and leaves the state as it is.
                if (_AttualmenteRicoverato) this.Gratuito = false;
                this.CheckLeastOne();
                this.NotifyPropertyChanged("AttualmenteRicoverato");
            }
        }

        public Nullable<DateTime> DataAttualRicovero
        {
            get
            {
                return _DataAttualRicovero;
            }

            set
            {
                _DataAttualRicovero = value;
                this.NotifyPropertyChanged("DataAttualRicovero");
            }
        }

        /// <summary>
        /// Valorizzazione della prestazione sanitaria 
        /// </summary>
        public bool Gratuito
        {
            get
            {
                return _Gratuito;
            }

            set
            {
                // Setting true resets the paid options and the date through their setters. Those
                // setters each call CheckLeastOne, but Gratuito is already true, so the recursion
                // stops there.
                _Gratuito = value;
                if (this.Gratuito)
                {
                    AttualmenteRicoverato = false;
                    InPassatoGratuito = false;
                    DataAttualRicovero = null;
                }
                // After Gratuito is set false with no other option set, this puts it straight back
                // to true; unchecking it alone has no lasting effect.
                this.CheckLeastOne();
                this.NotifyPropertyChanged("Gratuito");
            }
        }

        /// <summary>
        /// Indica se il ricovero è per mesi antecedenti all'invio della dichiarazione.
        /// </summary>
        public bool InPassatoGratuito
        {
            get
            {
                return _InPassatoGratuito;
            }

            set
            {
                _InPassatoGratuito = value;
                // Same mutual exclusion as AttualmenteRicoverato.
                if (_InPassatoGratuito) this.Gratuito = false;
                this.CheckLeastOne();
                this.NotifyPropertyChanged("InPassatoGratuito");
            }
        }

        /// <summary>
        /// Identifica se da considerare anno corrente o precedente
        /// </summary>
        public bool IsAnnoCorrente
        {
            get
            {
                return _IsAnnoCorrente;
            }

            set
            {
                _IsAnnoCorrente = value;
                this.NotifyPropertyChanged("IsAnnoCorrente");
            }
        }

        public ObservableCollection<Periodo> Periodi
        {
            get
            {
                return _Periodi;
            }

            set
            {
                _Periodi = value;
                this.NotifyPropertyChanged("Periodi");
            }
        }

        /// <summary>
        /// Funzione di utilità per far in modo che se non c'è nessun tipo di cura selezionata
        /// si setta forzatamente Gratuito a true.
        /// </summary>
        private void CheckLeastOne()
        {
            // Used by all three setters. It only ever sets Gratuito, so it can't loop back into
            // the paid options.
            if (!this.Gratuito && !this.InPassatoGratuito && !this.AttualmenteRicoverato)
                this.Gratuito = true;
        }

        [SecurityCritical]
        public IEnumerable<ValidationResult> Validate(ValidationContext validationContext)
        {
            // No rules of its own: an empty result.
            return new List<ValidationResult>();
        }
    }
}
