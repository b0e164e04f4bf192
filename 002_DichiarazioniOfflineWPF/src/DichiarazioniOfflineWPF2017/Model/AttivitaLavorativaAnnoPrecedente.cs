/*
 * Tracks the previous-year work situation with the same pattern as the current-year model: flags
 * that notify on every set, a collection of periods, and empty validation from the base class.
 * Here FlagNoAttivita is mutually exclusive with FlagHaPrestatoAutonoma, FlagHaPrestatoDipendente
 * and FlagLegge68, and setting any of them to true clears the other side.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Summary description for AttivitaLavorativaAnnoPrecedente
    /// </summary>
    [Serializable]
    public class AttivitaLavorativaAnnoPrecedente : BaseAttivitaLavorativa, IValidatableObject
    {
        #region Construttori

        public AttivitaLavorativaAnnoPrecedente()
        {
        }

        #endregion Construttori

        #region Proprietà di questo Modello

        /// <summary>
        /// Starts empty, so the collection is non-null unless it is replaced with null.
        /// </summary>
        private ObservableCollection<PeriodoAttivitaLavorativaPrecedente> _PeriodiAttivitaLavorativa = new ObservableCollection<PeriodoAttivitaLavorativaPrecedente>();

        private bool _FlagHaPrestatoAutonoma;

        public override bool FlagHaPrestatoAutonoma
        {
            get { return _FlagHaPrestatoAutonoma; }
            set
            {
                _FlagHaPrestatoAutonoma = value;
                // A false value does not touch FlagNoAttivita, so clearing all three flags can
                // leave FlagNoAttivita false as well.
                if (_FlagHaPrestatoAutonoma == true)
                    FlagNoAttivita = false;
                NotifyPropertyChanged("FlagHaPrestatoAutonoma");
            }
        }

        private bool _FlagHaPrestatoDipendente;

        public override bool FlagHaPrestatoDipendente
        {
            get { return _FlagHaPrestatoDipendente; }
            set
            {
                _FlagHaPrestatoDipendente = value;
                if (_FlagHaPrestatoDipendente == true)
                    FlagNoAttivita = false;
                NotifyPropertyChanged("FlagHaPrestatoDipendente");
            }
        }

        private bool _FlagLegge68;

        public override bool FlagLegge68
        {
            get { return _FlagLegge68; }
            set
            {
                _FlagLegge68 = value;
                // Here Legge68 counts as activity, unlike the current-year model, where it does
                // not interact with FlagNoAttivita.
                if (_FlagLegge68 == true)
                    FlagNoAttivita = false;
                NotifyPropertyChanged("FlagLegge68");
            }
        }

        private bool _FlagNoAttivita;

        public override bool FlagNoAttivita
        {
            get { return _FlagNoAttivita; }
            set
            {
                _FlagNoAttivita = value;
                // Trace: FlagNoAttivita = true assigns false to the three flags, each notifying
                // once without calling back here, and then FlagNoAttivita notifies, giving four
                // notifications in all.
                if (_FlagNoAttivita == true)
                {
                    FlagHaPrestatoAutonoma = false;
                    FlagHaPrestatoDipendente = false;
                    FlagLegge68 = false;
                }
                NotifyPropertyChanged("FlagNoAttivita");
            }
        }

        public ObservableCollection<PeriodoAttivitaLavorativaPrecedente> PeriodiAttivitaLavorativa
        {
            get { return _PeriodiAttivitaLavorativa; }
            set
            {
                _PeriodiAttivitaLavorativa = value;
                NotifyPropertyChanged("PeriodiAttivitaLavorativa");
            }
        }

        #endregion Proprietà di questo Modello
    }
}
