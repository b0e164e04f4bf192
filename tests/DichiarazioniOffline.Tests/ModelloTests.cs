/*
 * Exercises the DataAnnotations rules of the model classes, the deep copy and change tracking in
 * DataUtils.CompareUtils, and DataUtils.CopyList. Valida runs full attribute validation on one
 * object and returns all its failures, so an empty list means valid. Completa builds an ICLAV
 * through Dati.Dichiarazione and fills in the legal representative, which gives a declaration that
 * passes validation. Most tests then change one field and look for the member named in the
 * failures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using DichiarazioniOfflineWPF.Model;
using Xunit;

namespace DichiarazioniOffline.Tests
{
    public class ModelloTests
    {
        private static List<ValidationResult> Valida(object item)
        {
            var results = new List<ValidationResult>();
            // Passing true checks every property attribute, not only [Required]. The bool result
            // is dropped because the list already carries the outcome.
            Validator.TryValidateObject(item, new ValidationContext(item), results, true);
            return results;
        }

        private static ICLAV Completa()
        {
            var d = Dati.Dichiarazione<ICLAV>(2, "RSSMRA70A01H501S5221000000012H00", "RSSMRA70A01H501S", "ROSSI", "MARIO");
            // The flag is set together with the representative's codice fiscale and names;
            // Dichiarazione_CompletaValidaECodiceFiscaleErrato expects no failures, so this
            // combination is enough for a complete ICLAV.
            d.FlagPresRappLeg = true;
            d.Anagrafica.RappresentanteLegale.CodiceFiscale = "VRDGPP80H20F839P";
            d.Anagrafica.RappresentanteLegale.Cognome = "VERDI";
            d.Anagrafica.RappresentanteLegale.Nome = "GIUSEPPE";
            return d;
        }

        [Fact]
        public void Dichiarazione_CompletaValidaECodiceFiscaleErrato()
        {
            var d = Completa();
            Assert.Empty(Valida(d));

            // Cut to 11 characters, too short for a codice fiscale.
            d.Anagrafica.Titolare.CodiceFiscale = "RSSMRA70A01";
            // TryValidateObject does not descend into properties on its own, so this failure shows
            // that the ICLAV model reports its nested Titolare's rule under the member name
            // CodiceFiscale.
            Assert.Contains(Valida(d), r => r.MemberNames.Contains("CodiceFiscale"));

            // The certificate check is registered once, however many models are built.
            Assert.Single(ServicePointManager.ServerCertificateValidationCallback.GetInvocationList());
        }

        [Fact]
        public void PartiDellaDichiarazione_RegoleProprie()
        {
            // The delegation's own rules: issue date after expiry.
            var delega = new DatiDelega { DataDelega = new DateTime(2025, 2, 1), NumeroDelega = "D-1", Numero = "CA1", RilasciatoDa = "COMUNE", DataRilascio = new DateTime(2030, 1, 1), DataScadenza = new DateTime(2020, 1, 1) };
            // The failure is filed under DataRilascio, the issue date, and not under DataScadenza.
            Assert.Contains(Valida(delega), r => r.MemberNames.Contains("DataRilascio"));

            var titolare = new Titolare { CodiceFiscale = "RSSMRA70A01H501S", Cognome = "ROSSI", Nome = "MARIO" };
            // Without IdTipoStatoCivile the Titolare fails on that member. Setting it to 1 leaves
            // no failures, so the codice fiscale and names given here satisfy the other rules.
            Assert.Contains(Valida(titolare), r => r.MemberNames.Contains("IdTipoStatoCivile"));
            titolare.IdTipoStatoCivile = 1;
            Assert.Empty(Valida(titolare));

            var indirizzo = new Indirizzo { Cap = "80100" };
            indirizzo.Cap = null;
            // The setter keeps a null assigned after a value and does not turn it into an empty
            // string.
            Assert.Null(indirizzo.Cap);
        }

        [Fact]
        public void PeriodoESoggiorniSenzaRegoleValidano()
        {
            // None of these objects reports a failure, not even Soggiorni and Ricovero left at
            // their default values.
            Assert.Empty(Valida(new Periodo { Dal = new DateTime(2024, 1, 1), Al = new DateTime(2024, 2, 1) }));
            Assert.Empty(Valida(new Soggiorni()));
            Assert.Empty(Valida(new Ricovero()));
        }

        [Fact]
        public void Stringa_22o32Caratteri()
        {
            // 32 and 22 characters pass, and 30 fails, so a length between the two accepted ones
            // is rejected.
            Assert.Empty(Valida(new Stringa { StringaValue = "RSSMRA70A01H501S5221000000012H00" }));
            Assert.Empty(Valida(new Stringa { StringaValue = "RSSMRA70A01H501S522100" }));
            Assert.NotEmpty(Valida(new Stringa { StringaValue = "RSSMRA70A01H501S5221000000012H" }));
        }

        [Fact]
        public void CloneBaseObject_GetChanges_CopyList()
        {
            var d = Completa();
            // With true the copy is deep: the Titolare is a new object with the same values, and
            // the nested Stringa and the flag are carried over.
            var copia = (ICLAV)DataUtils.CompareUtils.CloneBaseObject(d, true);
            Assert.NotSame(d.Anagrafica.Titolare, copia.Anagrafica.Titolare);
            Assert.Equal("RSSMRA70A01H501S", copia.Anagrafica.Titolare.CodiceFiscale);
            Assert.Equal(d.Stringa.StringaValue, copia.Stringa.StringaValue);
            Assert.True(copia.FlagPresRappLeg);

            copia.Anagrafica.Titolare.Cognome = "ROSSINI";
            // The changed copy is compared with the original. Both the root and the Titolare come
            // back marked as modified, and a part with no differences, such as Contatto, comes
            // back null.
            var modifiche = (ICLAV)DataUtils.CompareUtils.GetChanges(copia, d, true);
            Assert.True(modifiche.IsModified);
            Assert.True(modifiche.Anagrafica.Titolare.IsModified);
            Assert.Null(modifiche.Contatto);

            // A list emptied to null on the main object: every compared item comes back deleted.
            var ricovero = new Ricovero();
            ricovero.Periodi.Add(new Periodo { Dal = new DateTime(2024, 1, 1), Al = new DateTime(2024, 2, 1) });
            // The clone is taken before Periodi is set to null, so only the first argument of
            // GetChanges lacks the period.
            var senzaPeriodi = (Ricovero)DataUtils.CompareUtils.CloneBaseObject(ricovero, true);
            senzaPeriodi.Periodi = null;
            var eliminati = (Ricovero)DataUtils.CompareUtils.GetChanges(senzaPeriodi, ricovero, true);
            Assert.True(eliminati.Periodi.Single().IsDeleted);

            var copie = new List<ICLAV>();
            // CopyList fills the target list it is given instead of returning a new one, and each
            // copy keeps DataPresentazione and the flag.
            DataUtils.CopyList(new List<ICLAV> { d }, copie);
            Assert.Equal(d.DataPresentazione, copie.Single().DataPresentazione);
            Assert.True(copie.Single().FlagPresRappLeg);
        }

        [Fact]
        public void CloneBaseObject_ACC_AS_PSConRicovero()
        {
            var d = Dati.Dichiarazione<ACC_AS_PS>(4, "BNCNNA50E50F205Y5402000000012R00", "BNCNNA50E50F205Y", "BIANCHI", "ANNA");
            d.DatiRicoveroAnnoPrecedente.HasRicoveroCaricoSSN = true;
            d.DatiRicoveroAnnoPrecedente.DatiRicoveriCaricoSSN.Add(new RicoveroACCASPS { Istituto = "RSA SERENA", Provincia = " NA " });

            var copia = (ACC_AS_PS)DataUtils.CompareUtils.CloneBaseObject(d, true);

            Assert.Equal("RSA SERENA", copia.DatiRicoveroAnnoPrecedente.DatiRicoveriCaricoSSN.Single().Istituto);
            // The clone trims strings while it copies, so " NA " becomes "NA", and the nested list
            // of RicoveroACCASPS is copied along with its one item.
            Assert.Equal("NA", copia.DatiRicoveroAnnoPrecedente.DatiRicoveriCaricoSSN.Single().Provincia);
        }
    }
}
