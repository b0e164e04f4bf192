/*
 * Groups the enumerations used for the models' type ids; their values are stored as int, as in the
 * AnagraficaFornitore constructor, which casts members of TIPOLOGIA_FORNITORE,
 * TIPOLOGIA_DOMICILIAZIONE and CF_PIVA.
 */
namespace DichiarazioniOfflineWPF.Model
{
    public class ModelEnum
    {
        public enum TIPOLOGIA_INDENNITA
        {
            assenza_ind_acc_o_freq = 0,
            titolare_ind_acco_solo_per_ICRIC = 1,
            titolare_ind_freq_solo_ICRIC_nati_dopo_01_01_1996 = 2,
        }

        public enum TIPOLOGIA_AS
        {
            Assenza_di_rich_mod_ACC_AS_PS = 0,
            ACC_AS_PS_categ_077_o_044_nati_prima_1931 = 1,
            ACC_AS_PS_categ_078_o_044_nati_dopo_1931_prima_31_12_1948 = 2,
            Seconda_stringa_del_Flag_tipologia_AS_1 = 3,
            Seconda_stringa_del_Flag_tipologia_AS_2 = 4,
        }

        public enum VALIDATION_STATE
        {
            Valido = 0,
            ErroriBloccanti = 1,
            ErroriNonBloccanti = 2,
            NULL = 3
        }

        public enum TIPOLOGIA_INQUALITADI
        {
            NotSet = 0,
            GenitoreDichiarante = 1,
            SecondoGenitore = 2,
            GenitoreUnico = 3,
            GenitoreAffidatario = 4,
            Tutore = 5,
            AmministratoreDiSostegno = 6,
            Curatore = 7,
        }

        /// <summary>
        /// Numbering starts at 1, so the default value 0 matches no member.
        /// </summary>
        public enum TIPOLOGIA_PENSIONE
        {
            /// <summary>
            /// pensione di invalidità civile
            /// </summary>
            INVCIV = 1,
            PS = 2,
            AS = 3
        }

        /// <summary>
        /// Numbering is implicit from 0: NotSet is 0 and AttualmenteRicoveratoCaricoProprio is 4.
        /// </summary>
        public enum TIPOLOGIA_RICOVERO_ACC_AS_PS
        {
            NotSet,
            StatoRicoveratoCaricoSSN,
            StatoRicoveratoCaricoProprio,
            AttualmenteRicoveratoCaricoSSN,
            AttualmenteRicoveratoCaricoProprio,
        }

        /// <summary>
        /// ICLAV takes 2 implicitly and ACC_AS_PS is set to 4, so no member has the value 3.
        /// </summary>
        public enum TIPOLOGIA_MODELLI
        {
            ICRIC = 1,
            ICLAV,
            ACC_AS_PS = 4
        }

        public enum TIPOLOGIA_DOMICILIAZIONE
        {
            Centrale = 1,
            Periferica = 2
        }
        /// <summary>
        /// Implicit numbering continues from 1, so members run from 1 to 9 in declaration order;
        /// inserting a member in the middle would shift every later value already stored as int.
        /// </summary>
        public enum TIPOLOGIA_FORNITORE
        {
            CentroAssistenzaFiscale = 1,
            ConsulenteTributarista,
            RagioniereCommercialista,
            ConsulenteLavoro,
            DottoreCommercialista,
            RevisoreConti,
            StudioAssociato,
            SocietaFatturateSede,
            SocietaFatturateDCcompetente
        }
        public enum CF_PIVA
        {
            CodiceFiscale = 1,
            PartitaIVA = 2
        }

        public enum TIPOLOGIA_VARIAZIONE_ISTITUTO
        {
            NonVariata = 0,
            Variata,
            NonComunicata
        }

        /// <summary>
        /// Member names match the flag properties of the current-year model and are numbered 0 to 6
        /// in declaration order; the previous-year enum below keeps the first four with the same
        /// values.
        /// </summary>
        public enum TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE
        {
            HaPrestatoAutonoma = 0,
            HaPrestatoDipendente,
            Legge68,
            NoAttivita,
            PrestaAutonoma,
            PrestaDipendente,
            Occupato
        }
        public enum TIPOLOGIA_ATTIVITALAVORATIVA_PREC
        {
            HaPrestatoAutonoma = 0,
            HaPrestatoDipendente,
            Legge68,
            NoAttivita 
        }
    }
}
