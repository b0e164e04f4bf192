/*
 * Stores, reads back and deletes one declaration of each model against a fresh database, then
 * checks the search filters, the cancellation flag and the package cycle. Each test builds its
 * data with Dati.Dichiarazione, finds the stored id through DichiarazioneRicerca and compares the
 * object read back with the one saved. After a delete, Dati.Righe counts the rows of each child
 * table directly, so a part that DeleteDichiarazione leaves behind shows up as a table with rows.
 */
using System;
using System.Linq;
using DichiarazioniOfflineWPF.Model;
using DichiarazioniOfflineWPF2017.BL;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    public class DichiarazioniTests : DatabaseNuovo
    {
        private readonly DichiarazioniBL bl = new DichiarazioniBL();

        /// <summary>
        /// Single throws unless exactly one declaration of that model and codice fiscale exists for
        /// 2025, so callers use it only where that holds.
        /// </summary>
        private int IdDi(int modello, string cf)
        {
            return bl.DichiarazioneRicerca(modello, cf, 2025).Single().Id;
        }

        /// <summary>
        /// The parts every model stores through BaseDichiarazioneInsert come back as saved.
        /// </summary>
        private static void VerificaBase(BaseDichiarazione attesa, BaseDichiarazione letta)
        {
            Assert.Equal(attesa.Stringa.StringaValue, letta.Stringa.StringaValue);
            Assert.Equal(attesa.Stringa.IdTipoModello, letta.Stringa.IdTipoModello);
            Assert.Equal(attesa.DataPresentazione, letta.DataPresentazione);
            // The constant values checked here are those Dati.Dichiarazione puts in every
            // declaration.
            Assert.Equal("044", letta.EstremiPensione.Categoria);
            Assert.Equal("NREPLA85L44L219O", letta.Acquisitore.CodiceFiscale);
            Assert.Equal(attesa.Anagrafica.Titolare.CodiceFiscale, letta.Anagrafica.Titolare.CodiceFiscale);
            Assert.Equal(attesa.Anagrafica.Titolare.Residenza.Via, letta.Anagrafica.Titolare.Residenza.Via);
            Assert.Equal("NERI", letta.Presentatore.Cognome);
            Assert.Equal("VIA PO 3", letta.Presentatore.IndirizzoResidenza.Via);
            Assert.Equal("titolare@esempio.it", letta.Contatto.Email);
            Assert.Equal("D-1", letta.DatiDelega.NumeroDelega);
        }

        private void EliminaEVerifica(BaseDichiarazione letta, params string[] tabelle)
        {
            Assert.True(bl.DeleteDichiarazione(letta));
            // The search with no filters must come back empty, so the test must hold no other
            // declaration when it calls this.
            Assert.Empty(bl.DichiarazioneRicerca(null, null, null));
            // Besides the tables of the model, the four tables every model fills are checked too;
            // the table name is the assertion's message, so a failure names the table left with
            // rows.
            foreach (string t in tabelle.Concat(new[] { "Titolare", "Presentatore", "Contatti", "DocumentiDelega" }))
                Assert.True(Dati.Righe(t) == 0, t);
        }

        [Fact]
        public void ICRIC_Accompagnamento_SalvaLeggiElimina()
        {
            // The model code 1 given here is the one IdDi searches on below.
            var d = Dati.Dichiarazione<ICRIC_Accompagnamento>(1, "VRDLCU15C15F839M5111000000012E00", "VRDLCU15C15F839M", "VERDI", "LUCA");
            d.RicoveroAnnoPrecedente.InPassatoGratuito = true;
            // One stay from 1 February to 1 March 2024; only its end date is checked after
            // reading.
            d.RicoveroAnnoPrecedente.Periodi.Add(new Periodo { Dal = new DateTime(2024, 2, 1), Al = new DateTime(2024, 3, 1) });
            Assert.True(bl.ICRIC_AccompagnamentoInsert(d));

            var letta = bl.ICRIC_AccompagnamentoGet(IdDi(1, "VRDLCU15C15F839M"), 2025);
            VerificaBase(d, letta);
            Assert.True(letta.RicoveroAnnoPrecedente.InPassatoGratuito);
            Assert.Equal(new DateTime(2024, 3, 1), letta.RicoveroAnnoPrecedente.Periodi.Single().Al);

            // The model table, the stay table and its periods are among those that must be empty
            // after the delete.
            EliminaEVerifica(letta, "ICRIC_Accompagnamento", "Ricoveri", "PeriodiRicoveri");

            // With the certificate delivered no stay is stored, and the declaration still goes.
            d.IsConsegnatoCert = true;
            // d is inserted again with its stay and period still attached, so only the flag
            // differs from the first insert.
            Assert.True(bl.ICRIC_AccompagnamentoInsert(d));
            // Only the model table is listed here beyond the four shared tables.
            EliminaEVerifica(bl.ICRIC_AccompagnamentoGet(IdDi(1, "VRDLCU15C15F839M"), 2025), "ICRIC_Accompagnamento");
        }

        [Fact]
        public void ICRIC_Frequenza_AltroGenitoreIstitutoEDecreto()
        {
            var d = Dati.Dichiarazione<ICRIC_Frequenza>(1, "VRDLCU15C15F839M5112000000012R00", "VRDLCU15C15F839M", "VERDI", "LUCA");
            // IdTipoIndennita 2 replaces the 1 set by Dati.Dichiarazione.
            d.Stringa.IdTipoIndennita = 2;
            // The legal representative, its document and the other parent are filled on objects
            // the model already holds, then checked one by one after reading.
            RappresentanteLegale rl = d.Anagrafica.RappresentanteLegale;
            rl.CodiceFiscale = "VRDGPP80H20F839P";
            rl.Cognome = "VERDI";
            rl.Nome = "GIUSEPPE";
            rl.IdInQualitaDi = (int)ModelEnum.TIPOLOGIA_INQUALITADI.Tutore;
            rl.DocumentoRiconoscimento.Numero = "AB123";
            d.FlagDatiAltroGenitore = true;
            d.AltroGenitoreRL.CodiceFiscale = "BNCNNA50E50F205Y";
            d.AltroGenitoreRL.Cognome = "BIANCHI";
            d.AltroGenitoreRL.IndirizzoResidenza.Via = "VIA DANTE 5";
            d.AltroGenitoreRL.Contatto.Telefono = "0200000000";
            d.FlagEtaCompresa5_6_15_16 = true;
            d.IdTipoCambioIstituto = 1;
            d.Istituto.Denominazione = "SCUOLA PRIMARIA";
            d.Istituto.Indirizzo.Via = "VIA SCUOLA 1";
            d.Istituto.Contatto.Email = "scuola@esempio.it";
            d.DecretoAffidamento.Luogo = "NAPOLI";
            d.DecretoAffidamento.Decorrenza.Dal = new DateTime(2024, 1, 1);
            Assert.True(bl.ICRIC_FrequenzaInsert(d));

            var letta = bl.ICRIC_FrequenzaGet(IdDi(1, "VRDLCU15C15F839M"), 2025);
            VerificaBase(d, letta);
            Assert.Equal("VRDGPP80H20F839P", letta.Anagrafica.RappresentanteLegale.CodiceFiscale);
            Assert.Equal((int)ModelEnum.TIPOLOGIA_INQUALITADI.Tutore, letta.Anagrafica.RappresentanteLegale.IdInQualitaDi);
            Assert.Equal("AB123", letta.Anagrafica.RappresentanteLegale.DocumentoRiconoscimento.Numero);
            Assert.Equal("BIANCHI", letta.AltroGenitoreRL.Cognome);
            Assert.Equal("VIA DANTE 5", letta.AltroGenitoreRL.IndirizzoResidenza.Via);
            Assert.Equal("0200000000", letta.AltroGenitoreRL.Contatto.Telefono);
            Assert.Equal("SCUOLA PRIMARIA", letta.Istituto.Denominazione);
            Assert.Equal("scuola@esempio.it", letta.Istituto.Contatto.Email);
            Assert.Equal("NAPOLI", letta.DecretoAffidamento.Luogo);
            Assert.Equal(new DateTime(2024, 1, 1), letta.DecretoAffidamento.Decorrenza.Dal);

            // Every table that holds a part of this model must be empty after the delete, Ricoveri
            // included although no stay was added.
            EliminaEVerifica(letta, "ICRIC_Frequenza", "AltroGenitore", "Istituti", "DecretiAffidamento", "Ricoveri", "RappresentanteLegale", "DocumentiRL");
        }

        [Fact]
        public void ICLAV_AttivitaDeiDueAnni()
        {
            var d = Dati.Dichiarazione<ICLAV>(2, "RSSMRA70A01H501S5221000000012H00", "RSSMRA70A01H501S", "ROSSI", "MARIO");
            d.AttivitaLavPrecedente.FlagHaPrestatoDipendente = true;
            // The earlier period is closed by Al; the current one below has only Dal.
            d.AttivitaLavPrecedente.PeriodiAttivitaLavorativa.Add(new PeriodoAttivitaLavorativaPrecedente { TipoAttivita = ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_PREC.HaPrestatoDipendente, Importo = 1200.50m, Dal = new DateTime(2024, 1, 1), Al = new DateTime(2024, 6, 30) });
            d.AttivitaLavCorrente.FlagPrestaAutonoma = true;
            d.AttivitaLavCorrente.PeriodiAttivitaLavorativa.Add(new PeriodoAttivitaLavorativaCorrente { TipoAttivita = ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.PrestaAutonoma, Importo = 300m, Dal = new DateTime(2025, 1, 1) });
            Assert.True(bl.ICLAVInsert(d));

            var letta = bl.ICLAV_Get(IdDi(2, "RSSMRA70A01H501S"), 2025);
            VerificaBase(d, letta);
            Assert.True(letta.AttivitaLavPrecedente.FlagHaPrestatoDipendente);
            // 1200.50 must come back exactly, so the amount keeps its two decimals through
            // storage.
            Assert.Equal(1200.50m, letta.AttivitaLavPrecedente.PeriodiAttivitaLavorativa.Single().Importo);
            Assert.True(letta.AttivitaLavCorrente.FlagPrestaAutonoma);
            // The activity type is stored with the period and read back as the same enum value.
            Assert.Equal(ModelEnum.TIPOLOGIA_ATTIVITALAVORATIVA_CORRENTE.PrestaAutonoma, letta.AttivitaLavCorrente.PeriodiAttivitaLavorativa.Single().TipoAttivita);

            EliminaEVerifica(letta, "ICLAV", "AttivitaLavorative", "PeriodiAttivitaLavorativa");
        }

        [Fact]
        public void ACC_AS_PS_SoggiorniERicoveri()
        {
            var d = Dati.Dichiarazione<ACC_AS_PS>(4, "BNCNNA50E50F205Y5402000000012R00", "BNCNNA50E50F205Y", "BIANCHI", "ANNA");
            // Model code 4, with IdTipoAS 2 replacing the 0 that Dati.Dichiarazione sets.
            d.Stringa.IdTipoAS = 2;
            var estero = new SoggiornoEstero();
            // The stay abroad is given by country code and city, with its period from 1 to 20 May
            // 2024.
            estero.Indirizzo.StatoPVComune.CodiceStato = "FR";
            estero.Indirizzo.StatoPVComune.CittaEstero = "PARIGI";
            estero.Periodo.Dal = new DateTime(2024, 5, 1);
            estero.Periodo.Al = new DateTime(2024, 5, 20);
            d.SoggiorniAnnoPrecedente.IsSoggiornoItalia = false;
            d.SoggiorniAnnoPrecedente.SoggiorniEstero.Add(estero);
            d.DatiRicoveroAnnoPrecedente.HasRicoveroCaricoSSN = true;
            // The stay type is given to the constructor of RicoveroACCASPS.
            d.DatiRicoveroAnnoPrecedente.DatiRicoveriCaricoSSN.Add(new RicoveroACCASPS(ModelEnum.TIPOLOGIA_RICOVERO_ACC_AS_PS.StatoRicoveratoCaricoSSN) { Istituto = "RSA SERENA", DataInizio = new DateTime(2024, 9, 1), DataFine = new DateTime(2024, 9, 30), Provincia = "NA" });
            d.DatiRicoveroAnnoInCorso.HasRicoveroCaricoSSN = true;
            // HasRicoveroCaricoSSN and HasRicoveroCorrenteCaricoProrprio are both set; only the
            // second is given an institute and an amount.
            d.DatiRicoveroAnnoInCorso.HasRicoveroCorrenteCaricoProrprio = true;
            d.DatiRicoveroAnnoInCorso.DatiRicoveroCorrenteCaricoProprio.Istituto = "CASA DI CURA";
            d.DatiRicoveroAnnoInCorso.DatiRicoveroCorrenteCaricoProprio.Importo = 850m;
            Assert.True(bl.ACC_AS_PS_Insert(d));

            var letta = bl.ACC_AS_PS_Get(IdDi(4, "BNCNNA50E50F205Y"), 2025);
            VerificaBase(d, letta);
            Assert.False(letta.SoggiorniAnnoPrecedente.IsSoggiornoItalia);
            Assert.Equal("PARIGI", letta.SoggiorniAnnoPrecedente.SoggiorniEstero.Single().Indirizzo.StatoPVComune.CittaEstero);
            Assert.Equal(new DateTime(2024, 5, 20), letta.SoggiorniAnnoPrecedente.SoggiorniEstero.Single().Periodo.Al);
            Assert.True(letta.DatiRicoveroAnnoPrecedente.HasRicoveroCaricoSSN);
            // Only HasRicoveroCaricoSSN was set, and HasNotRicovero must read back false beside
            // it.
            Assert.False(letta.DatiRicoveroAnnoPrecedente.HasNotRicovero);
            Assert.Equal("RSA SERENA", letta.DatiRicoveroAnnoPrecedente.DatiRicoveriCaricoSSN.Single().Istituto);
            Assert.True(letta.DatiRicoveroAnnoInCorso.HasRicoveroCaricoSSN);
            Assert.True(letta.DatiRicoveroAnnoInCorso.HasRicoveroCorrenteCaricoProrprio);
            Assert.Equal(850m, letta.DatiRicoveroAnnoInCorso.DatiRicoveroCorrenteCaricoProprio.Importo);

            EliminaEVerifica(letta, "ACC_AS_PS", "SoggiorniEstero", "RicoveriACC_AS_PS", "PeriodiRicoveriACC_AS_PS");
        }

        [Fact]
        public void Ricerca_PerModelloCodiceFiscaleEAnno()
        {
            // Three declarations: model 2 for 2025, model 1 for 2025 under a second codice
            // fiscale, and below, model 2 for 2024 under that second codice fiscale.
            bl.ICLAVInsert(Dati.Dichiarazione<ICLAV>(2, "RSSMRA70A01H501S5221000000012H00", "RSSMRA70A01H501S", "ROSSI", "MARIO"));
            bl.ICRIC_AccompagnamentoInsert(Dati.Dichiarazione<ICRIC_Accompagnamento>(1, "VRDLCU15C15F839M5111000000012E00", "VRDLCU15C15F839M", "VERDI", "LUCA"));
            var precedente = Dati.Dichiarazione<ICLAV>(2, "VRDLCU15C15F839M4221000000012P00", "VRDLCU15C15F839M", "VERDI", "LUCA");
            precedente.Stringa.AnnoEmissione = 2024;
            bl.ICLAVInsert(precedente);

            Assert.Equal(3, bl.CountDichiarazioni());
            Assert.Equal(3, bl.DichiarazioneRicerca(null, null, null).Count);
            // Each filter alone matches two of the three: model 2 takes both ICLAV, the second
            // codice fiscale takes its two declarations, and year 2025 the first two inserted.
            Assert.Equal(2, bl.DichiarazioneRicerca(2, null, null).Count);
            Assert.Equal(2, bl.DichiarazioneRicerca(null, "VRDLCU15C15F839M", null).Count);
            Assert.Equal(2, bl.DichiarazioneRicerca(null, null, 2025).Count);
            // With all three filters only the 2024 declaration remains; TipoModello comes back as
            // the model's name, not its code.
            var trovata = bl.DichiarazioneRicerca(2, "VRDLCU15C15F839M", 2024).Single();
            Assert.Equal("VERDI", trovata.Cognome);
            Assert.Equal("ICLAV", trovata.TipoModello);
            // The stringa of the 2024 declaration is found as already stored.
            Assert.True(bl.ExistingStringa("VRDLCU15C15F839M4221000000012P00"));
        }

        [Fact]
        public void Annullamento()
        {
            bl.ICLAVInsert(Dati.Dichiarazione<ICLAV>(2, "RSSMRA70A01H501S5221000000012H00", "RSSMRA70A01H501S", "ROSSI", "MARIO"));
            int id = IdDi(2, "RSSMRA70A01H501S");
            // The cancellation flag set by id must show both in the search result and in the
            // declaration loaded in full.
            Assert.True(bl.UpdateDichFlagAnnullamento(id, true));
            Assert.True(bl.DichiarazioneRicerca(2, null, null).Single().FlagAnnullamento);
            Assert.True(bl.ICLAV_Get(id, 2025).FlagAnnullamento);
        }

        [Fact]
        public void Pacchetto_CreaSbloccaELibera()
        {
            bl.ICLAVInsert(Dati.Dichiarazione<ICLAV>(2, "RSSMRA70A01H501S5221000000012H00", "RSSMRA70A01H501S", "ROSSI", "MARIO"));
            bl.ACC_AS_PS_Insert(Dati.Dichiarazione<ACC_AS_PS>(4, "BNCNNA50E50F205Y5402000000012R00", "BNCNNA50E50F205Y", "BIANCHI", "ANNA"));
            // Both declarations are of 2025, so none is offered for packing in 2024.
            Assert.Equal(2, bl.LoadDichToPack(2025).Count);
            Assert.Empty(bl.LoadDichToPack(2024));

            var pacchetto = new Package { NomeFile = "PACCHETTO.M5C", DataCreazione = new DateTime(2025, 4, 1) };
            pacchetto.DichICLAV.Add(bl.ICLAV_Get(IdDi(2, "RSSMRA70A01H501S"), 2025));
            pacchetto.DichACC_AS_PS.Add(bl.ACC_AS_PS_Get(IdDi(4, "BNCNNA50E50F205Y"), 2025));
            // Saving the package takes its declarations out of those offered for packing and links
            // them to the stored package.
            Assert.True(bl.UpdateDichAfterPackage(pacchetto));

            Assert.Empty(bl.LoadDichToPack(2025));
            var salvato = bl.PackagesGet().Single();
            Assert.Equal("PACCHETTO.M5C", salvato.NomeFile);
            Assert.Equal(2, bl.DichiarazioniPackageGet(salvato.Id).Count);

            Assert.True(bl.SbloccaDichiarazione(IdDi(2, "RSSMRA70A01H501S")));
            // No declaration has id 9999 in this fresh database, so unlocking it returns false.
            Assert.False(bl.SbloccaDichiarazione(9999));
            // Unlocking one declaration moves it back among those to pack and out of the package,
            // which keeps the other.
            Assert.Single(bl.LoadDichToPack(2025));
            Assert.Single(bl.DichiarazioniPackageGet(salvato.Id));

            // Unlocking the package frees every declaration still in it; the package record stays,
            // now marked Unlocked.
            Assert.True(bl.UnlockPackage(salvato.Id));
            Assert.Empty(bl.DichiarazioniPackageGet(salvato.Id));
            Assert.Equal(2, bl.LoadDichToPack(2025).Count);
            Assert.True(bl.PackagesGet().Single().Unlocked);
        }
    }
}
