/*
 * Tracks the current-year work situation as boolean flags plus a collection of periods, raising a
 * change notification on every set, even when the value is unchanged. FlagNoAttivita is mutually
 * exclusive with FlagPrestaAutonoma, FlagPrestaDipendente and FlagOccupato: setting either side to
 * true clears the other side through its setters, so each cleared flag notifies as well. The
 * HaPrestato and Legge68 overrides take no part in this. Validation comes from the base class and
 * returns no results.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Collections.ObjectModel;

namespace DichiarazioniOfflineWPF.Model
{
    /// <summary>
    /// Summary description for AttivitaLavorativaAnnoCorrente
    /// </summary>
    [Serializable]
    public class AttivitaLavorativaAnnoCorrente : BaseAttivitaLavorativa, IValidatableObject
    {
        #region Construttori

        public AttivitaLavorativaAnnoCorrente()
        {
        }

        #endregion Construttori

        #region Proprietà di questo Modello

        /// <summary>
        /// Starts as an empty collection, so PeriodiAttivitaLavorativa is non-null unless a caller
        /// assigns null.
        /// </summary>
        private ObservableCollection<PeriodoAttivitaLavorativaCorrente> _PeriodiAttivitaLavorativa = new ObservableCollection<PeriodoAttivitaLavorativaCorrente>();

        private bool _FlagHaPrestatoAutonoma;

        public override bool FlagHaPrestatoAutonoma
        {
            get { return _FlagHaPrestatoAutonoma; }
            set
            {
                _FlagHaPrestatoAutonoma = value;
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
                NotifyPropertyChanged("FlagHaPrestatoDipendente");
            }
        }

        private bool _FlagOccupato;

        /// <summary>
        /// Only true clears FlagNoAttivita; setting false leaves it alone. Trace: FlagOccupato =
        /// true sets FlagNoAttivita to false, which clears nothing further and notifies, then
        /// FlagOccupato notifies.
        /// </summary>
        public bool FlagOccupato { get { return _FlagOccupato; } set { _FlagOccupato = value; if (_FlagOccupato == true) FlagNoAttivita = false; NotifyPropertyChanged("FlagOccupato"); } }

        private bool _FlagLegge68;

        public override bool FlagLegge68
        {
            get { return _FlagLegge68; }
            set
            {
                _FlagLegge68 = value;
                NotifyPropertyChanged("FlagLegge68");
            }
        }

        private bool _FlagPrestaAutonoma;

        public bool FlagPrestaAutonoma { get { return _FlagPrestaAutonoma; } set { _FlagPrestaAutonoma = value; if (_FlagPrestaAutonoma == true) FlagNoAttivita = false; NotifyPropertyChanged("FlagPrestaAutonoma"); } }

        private bool _FlagPrestaDipendente;

        public bool FlagPrestaDipendente { get { return _FlagPrestaDipendente; } set { _FlagPrestaDipendente = value; if (_FlagPrestaDipendente == true) FlagNoAttivita = false; NotifyPropertyChanged("FlagPrestaDipendente"); } }

        private bool _FlagNoAttivita;

        public override bool FlagNoAttivita
        {
            get { return _FlagNoAttivita; }
            set
            {
                _FlagNoAttivita = value;
                if (_FlagNoAttivita == true)
                {
                    // These run only when the new value is true; each one assigns false, which
                    // does not loop back into FlagNoAttivita.
                    FlagPrestaAutonoma = false;
                    FlagPrestaDipendente = false;
                    FlagOccupato = false;
                }
                NotifyPropertyChanged("FlagNoAttivita");
            }
        }

        public ObservableCollection<PeriodoAttivitaLavorativaCorrente> PeriodiAttivitaLavorativa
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
