/*
 * Tests the static checks of Verificatore: a codice fiscale's control character, its match with
 * surname, name and birth date, the check letters of the declaration string, and the validity of a
 * peripheral user. Each false case changes one character or field of a true case.
 */
using ValidazioneDichRespInvCiv;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    public class VerificatoreTests
    {
        [Fact]
        public void CodiceFiscaleValido_AccettaIlCarattereDiControlloGiusto()
        {
            Assert.True(Verificatore.CodiceFiscaleValido("RSSMRA70A01H501S"));
            Assert.False(Verificatore.CodiceFiscaleValido("RSSMRA70A01H501T"));
        }

        [Fact]
        public void CodiceFiscaleCongruo_ConCognomeNomeEData()
        {
            string codice = "";
            Assert.True(Verificatore.CodiceFiscaleCongruo("BNCNNA50E50F205Y", "BIANCHI", "ANNA", "19500510", "T", ref codice));
            // The code stays the same while the birth day moves by one or the surname changes, and
            // either change breaks the match.
            Assert.False(Verificatore.CodiceFiscaleCongruo("BNCNNA50E50F205Y", "BIANCHI", "ANNA", "19500511", "T", ref codice));
            Assert.False(Verificatore.CodiceFiscaleCongruo("BNCNNA50E50F205Y", "ROSSI", "ANNA", "19500510", "T", ref codice));
        }

        [Fact]
        public void StringaValida_LetteraDiControllo()
        {
            Assert.True(Verificatore.StringaValida("RSSMRA70A01H501S5120100000002O00"));
            Assert.False(Verificatore.StringaValida("RSSMRA70A01H501S5120100000002P00"));
            // Two characters short of the valid 32, so it is rejected.
            Assert.False(Verificatore.StringaValida("RSSMRA70A01H501S5120100000002O"));

            // Check letters right, but the year is 2024 or the codice fiscale is wrong.
            Assert.False(Verificatore.StringaValida("RSSMRA70A01H501S4120100000002X00"));
            Assert.False(Verificatore.StringaValida("RSSMRA70A01H501T5120100000002E00"));
            // A letter where the year's digit goes.
            Assert.False(Verificatore.StringaValida("RSSMRA70A01H501SX120100000002O00"));
        }

        [Fact]
        public void UtentePerifericoValido_TipoFornitoreConSpazi()
        {
            Assert.True(Verificatore.UtentePerifericoValido("000", true, " CAF ", "1"));
            // A supplier type padded with spaces is still accepted, while ABC in place of 000 is
            // rejected.
            Assert.False(Verificatore.UtentePerifericoValido("ABC", true, " CAF ", "1"));
        }
    }
}
