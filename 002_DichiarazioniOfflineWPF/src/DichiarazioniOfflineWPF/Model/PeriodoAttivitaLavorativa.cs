/*
 * Extends Periodo with a work-activity id, an activity-type id and an amount, and each setter
 * calls NotifyPropertyChanged on every assignment. The Corrente and Precedente subclasses add a
 * typed activity kind on top.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class PeriodoAttivitaLavorativa : Periodo, IValidatableObject
    {
        #region Declino
        private Nullable<int> _IdAttivitaLavorativa;
        private Nullable<int> _IdTipoAttivita;
        /// <summary>
        /// Decimal keeps the amount exact; an unset amount reads 0, not null, so a zero cannot be
        /// told apart from an absent value.
        /// </summary>
        private decimal _Importo;
        #endregion

        public Nullable<int> IdAttivitaLavorativa
        {
            get
            {
                return _IdAttivitaLavorativa;
            }

            set
            {
                _IdAttivitaLavorativa = value;
                this.NotifyPropertyChanged("IdAttivitaLavorativa");
            }
        }

        public Nullable<int> IdTipoAttivita
        {
            get
            {
                return _IdTipoAttivita;
            }

            set
            {
                _IdTipoAttivita = value;
                this.NotifyPropertyChanged("IdTipoAttivita");
            }
        }

        public decimal Importo
        {
            get
            {
                return _Importo;
            }

            set
            {
                _Importo = value;
                this.NotifyPropertyChanged("Importo");
            }
        }
    }
}
