/*
 * Checks the base data of a fresh database: the lookup tables after the upgrade, the single
 * acquisitore record and the supplier record, both on its own and as read inside a declaration.
 * xUnit builds a new instance for each test, so the DatabaseNuovo constructor deletes the file
 * before every test and the first business call creates it again.
 */
using System;
using System.Linq;
using DichiarazioniOfflineWPF.Model;
using DichiarazioniOfflineWPF2017.BL;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    public class DatiBaseTests : DatabaseNuovo
    {
        private readonly DichiarazioniBL bl = new DichiarazioniBL();
        private readonly LookupBL lookup = new LookupBL();

        [Fact]
        public void DbUpgrade_DueVolteSullaStessaBase()
        {
            // The upgrade runs twice on the same database; each check below expects one row per
            // code, so a second pass that added the rows again would fail Assert.Single.
            bl.DbUpgrade();
            bl.DbUpgrade();

            var stati = lookup.BaseLookupGet("Stati");
            Assert.Single(stati, s => s.Codice == "MV");
            Assert.Single(stati, s => s.Codice == "XK");
            var qualita = lookup.BaseLookupGet("TipoInQualitaDi");
            // Each description is mapped to its code in order, so the codes must be 4, 5, 6 and 7
            // respectively.
            Assert.Equal(new[] { "4", "5", "6", "7" }, new[] { "Genitore affidatario", "Tutore", "Amministratore di sostegno", "Curatore" }
                .Select(d => qualita.Single(q => q.Descrizione == d).Codice));
            Assert.Equal("Figlio", lookup.BaseLookupItemGetById("TipoPresentatore", 4).Descrizione);
            Assert.Equal("Figlio", lookup.BaseLookupItemGetById("TipoSoggLegittimato", 2).Descrizione);
            Assert.Equal("Passaporto", lookup.BaseLookupItemGetById("TipoDocumento", 2).Descrizione);
            Assert.Equal("Patente", lookup.BaseLookupItemGetById("TipoDocumento", 3).Descrizione);
            Assert.Equal("044", lookup.BaseLookupItemGetById("TipoPensione", 1).Descrizione);
        }

        [Fact]
        public void Acquisitore_IlSecondoSalvataggioSostituisceIlPrimo()
        {
            // On a fresh database no acquisitore exists, and Get gives null rather than an empty
            // object.
            Assert.False(bl.AcquisitoreExist());
            Assert.Null(bl.AcquisitoreGet());
            Assert.True(bl.AcquisitoreSave(new Acquisitore { CodiceFiscale = "RSSMRA70A01H501S", Nome = "MARIO", Cognome = "ROSSI", DataNascita = new DateTime(1970, 1, 1) }));
            // The second save must replace the first, so Get afterwards returns the second
            // person's data.
            Assert.True(bl.AcquisitoreSave(new Acquisitore { CodiceFiscale = "BNCNNA50E50F205Y", Nome = "ANNA", Cognome = "BIANCHI", DataNascita = new DateTime(1950, 5, 10) }));

            Assert.True(bl.AcquisitoreExist());
            var letto = bl.AcquisitoreGet();
            Assert.Equal("BNCNNA50E50F205Y", letto.CodiceFiscale);
            Assert.Equal("BIANCHI", letto.Cognome);
            Assert.Equal(new DateTime(1950, 5, 10), letto.DataNascita);
        }

        [Fact]
        public void AnagraficaFornitore_NuovaPoiAggiornata()
        {
            Assert.False(bl.AnagraficaFornitoreExist());
            // IsNew true makes the save insert; the object read back below is saved again and must
            // update that same record, as the later Get shows.
            var forn = new AnagraficaFornitore { IsNew = true, IdTipoFornitore = 1, IdTipoDomiciliazione = 2, IdTipoCFPIva = 2, CodFiscPIva = "01234567890", UtentePeriferico = "001", Denominazione = "CAF ESEMPIO" };
            forn.Indirizzo = new Indirizzo { Via = "VIA ROMA 1", Cap = "80100" };
            forn.Indirizzo.StatoPVComune.Provincia = "NA";
            forn.Indirizzo.StatoPVComune.Comune = "F839";
            forn.Contatto = new Contatto { Telefono = "081000000", Email = "caf@esempio.it", Pec = "caf@pec.esempio.it" };
            Assert.True(bl.AnagraficaFornitoreSave(forn));
            Assert.True(bl.AnagraficaFornitoreExist());

            var letto = bl.AnagraficaFornitoreGet();
            // The key is given on insert, so any positive value shows the row was written.
            Assert.True(letto.Id > 0);
            Assert.Equal("CAF ESEMPIO", letto.Denominazione);
            Assert.Equal("VIA ROMA 1", letto.Indirizzo.Via);
            Assert.Equal("F839", letto.Indirizzo.StatoPVComune.Comune);
            Assert.Equal("caf@pec.esempio.it", letto.Contatto.Pec);

            letto.Denominazione = "CAF NAPOLI";
            letto.Indirizzo.Via = "VIA TOLEDO 2";
            Assert.True(bl.AnagraficaFornitoreSave(letto));
            var aggiornato = bl.AnagraficaFornitoreGet();
            Assert.Equal("CAF NAPOLI", aggiornato.Denominazione);
            Assert.Equal("VIA TOLEDO 2", aggiornato.Indirizzo.Via);
            // IdTipoDomiciliazione was not edited, so the update must keep the value 2 given at
            // insert.
            Assert.Equal(2, aggiornato.IdTipoDomiciliazione);

            // A declaration reads the same supplier, address and municipality included.
            bl.ICLAVInsert(Dati.Dichiarazione<ICLAV>(2, "RSSMRA70A01H501S5221000000012H00", "RSSMRA70A01H501S", "ROSSI", "MARIO"));
            // Only one declaration exists, so the search on model 2 returns exactly one result,
            // and its Id with year 2025 loads it.
            var dichiarazione = bl.ICLAV_Get(bl.DichiarazioneRicerca(2, null, null).Single().Id, 2025);
            Assert.Equal("VIA TOLEDO 2", dichiarazione.AnagraficaFornitore.Indirizzo.Via);
            Assert.Equal("F839", dichiarazione.AnagraficaFornitore.Indirizzo.StatoPVComune.Comune);
        }
    }
}
