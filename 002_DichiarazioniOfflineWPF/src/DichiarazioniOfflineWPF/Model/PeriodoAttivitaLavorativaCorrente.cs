/*
 * Current-year work period that adds TipoAttivita, typed by
 * ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE and notifying on every set; until assigned it
 * holds the enum's zero value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class PeriodoAttivitaLavorativaCorrente : PeriodoAttivitaLavorativa, IValidatableObject
    {
        #region Dichiarazioni

        private ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE _TipoAttivita;
        #endregion

        public ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE TipoAttivita
        {
            get
            {
                return _TipoAttivita;
            }

            set
            {
                _TipoAttivita = value;
                this.NotifyPropertyChanged("TipoAttivita");
            }
        }
    }
}
