/*
 * Checks LookupBL against fixed lookup data: provinces and their municipalities, generic code
 * tables read by code and by id, and the supplier-type lists. Every test reads through the one
 * LookupBL field of its test instance. The expected values are the exact rows present when the
 * tests run, in the order the methods return them.
 */
using System.Linq;
using DichiarazioniOfflineWPF2017.BL;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    public class LookupTests : DatabaseNuovo
    {
        private readonly LookupBL bl = new LookupBL();

        [Fact]
        public void ProvinceEComuni()
        {
            Assert.Contains(bl.ProvinceGet(), p => p.Codice == "NA" && p.Descrizione == "NAPOLI");
            // Assert.Equal on two sequences also compares order, so ComuniGet("NA") must return
            // exactly these two names, in this order.
            Assert.Equal(new[] { "NAPOLI", "POZZUOLI" }, bl.ComuniGet("NA").Select(c => c.Comune));
            Assert.Equal("TORINO", bl.ProvinciaByCodiceGet("TO").Descrizione);
            // An unknown province code gives null, not an exception.
            Assert.Null(bl.ProvinciaByCodiceGet("XX"));
            Assert.Equal("ROMA", bl.ComuneByCodiceGet("H501").Comune);
        }

        [Fact]
        public void BaseLookupPerCodiceEId()
        {
            var tipi = bl.BaseLookupGet("TipoDocumento");
            Assert.Equal(3, tipi.Count);
            var carta = bl.BaseLookupItemGetByCodice("TipoDocumento", "CI");
            Assert.Equal("Carta d'identità", carta.Descrizione);
            // Round trip: the Id found by code must lead back to the same row when read by id.
            Assert.Equal("CI", bl.BaseLookupItemGetById("TipoDocumento", carta.Id).Codice);
            // A code holding quote characters and an always-true OR clause must still find
            // nothing, so the value is matched as a plain code and not read as query text.
            Assert.Null(bl.BaseLookupItemGetByCodice("TipoDocumento", "X' OR '1'='1"));
        }

        [Fact]
        public void TipiFornitore()
        {
            // These are exact counts: adding a supplier type makes this assertion fail.
            Assert.Equal(9, bl.TipoFornitoreGet().Count);
            Assert.Equal(new[] { "Centrale", "Periferica" }, bl.TipoDomiciliazioneGet().Select(t => t.Descrizione));
            Assert.Equal("Partita IVA", bl.TipoCfPIvaGet().Single(t => t.Codice == "2").Descrizione);
        }
    }
}
