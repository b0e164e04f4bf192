/*
 * Builds the test data: a declaration of whichever model a test asks for, filled field by field,
 * and a row count read straight from the configured database on a connection of its own, apart
 * from the business layer.
 */
using System;
using System.Configuration;
using System.Data.SqlServerCe;
using System.Linq;
using Dapper;
using DichiarazioniOfflineWPF.Model;

namespace DichiarazioniOffline.Tests
{
    /// <summary>
    /// Test data: a complete declaration of the given model, and a row count of the configured
    /// database.
    /// </summary>
    internal static class Dati
    {
        internal static T Dichiarazione<T>(int modello, string stringa, string cf, string cognome, string nome) where T : BaseDichiarazione, new()
        {
            T d = new T();
            // AnnoEmissione is 2025 in every declaration, the year the tests pass to their
            // searches and Get calls; a test that needs another year changes it on the returned
            // object, as the search test does with 2024.
            d.Stringa = new Stringa { StringaValue = stringa, AnnoEmissione = 2025, IdTipoModello = modello, IdTipoPensione = 1, IdTipoIndennita = 1, IdTipoAS = 0 };
            d.DataPresentazione = new DateTime(2025, 3, 1);
            d.EstremiPensione = new EstremiPensione { Categoria = "044", Certificato = "12345678", IdSede = "5100" };
            d.Acquisitore = new Acquisitore { CodiceFiscale = "NREPLA85L44L219O", Nome = "PAOLA", Cognome = "NERI", DataNascita = new DateTime(1985, 7, 4) };
            // Titolare, Residenza, StatoPVComune, Presentatore, Contatto and DatiDelega are read
            // here, not created, so the constructor of T must already supply them, or these lines
            // throw a NullReferenceException.
            Titolare t = d.Anagrafica.Titolare;
            t.CodiceFiscale = cf;
            t.Cognome = cognome;
            t.Nome = nome;
            t.DataNascita = new DateTime(1970, 1, 1);
            t.Residenza.Via = "VIA ROMA 1";
            t.Residenza.Cap = "80100";
            t.Residenza.StatoPVComune.Provincia = "NA";
            t.Residenza.StatoPVComune.Comune = "F839";
            d.Presentatore.CodiceFiscale = "NREPLA85L44L219O";
            d.Presentatore.Cognome = "NERI";
            d.Presentatore.Nome = "PAOLA";
            d.Presentatore.IndirizzoResidenza.Via = "VIA PO 3";
            d.Presentatore.IndirizzoResidenza.StatoPVComune.Provincia = "TO";
            d.Contatto.Telefono = "0810000000";
            d.Contatto.Email = "titolare@esempio.it";
            d.DatiDelega.DataDelega = new DateTime(2025, 2, 1);
            d.DatiDelega.NumeroDelega = "D-1";
            d.DatiDelega.Numero = "CA0000001";
            d.DatiDelega.RilasciatoDa = "COMUNE DI NAPOLI";
            d.DatiDelega.DataRilascio = new DateTime(2020, 1, 1);
            d.DatiDelega.DataScadenza = new DateTime(2030, 1, 1);
            return d;
        }

        internal static int Righe(string tabella)
        {
            using (SqlCeConnection c = new SqlCeConnection(ConfigurationManager.ConnectionStrings["DichiarazioniEntitiesSDF"].ConnectionString))
            {
                c.Open();
                // tabella goes into the SQL text as written, so it must be a bare table name;
                // COUNT(*) always yields one row, which Single takes.
                return c.Query<int>("SELECT COUNT(*) FROM " + tabella).Single();
            }
        }
    }
}
