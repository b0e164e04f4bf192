/*
 * Previous-year work period that adds TipoAttivita, typed by
 * ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC and notifying on every set; until assigned it holds
 * the enum's zero value.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DichiarazioniOfflineWPF.Model
{
    [Serializable()]
    public class PeriodoAttivitaLavorativaPrecedente : PeriodoAttivitaLavorativa, IValidatableObject
    {
        #region Dichiarazioni

        private ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC _TipoAttivita;
        #endregion

        public ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC TipoAttivita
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
