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
    }
}
