using System;
using System.Xml.Schema;
using System.Xml.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Linq;

namespace ValidazioneDichRespInvCiv
{
    /// <summary>
    /// Holds the campaign constants, the message texts, the static notification tables and the
    /// shared checks. Each check records its failures through AggiungiErrore and reports them
    /// through a state passed by ref.
    /// </summary>
    public class Utility
    {

        #region public enum

        /// <summary>
        /// The methods below set ErroriBloccanti on every blocking failure. They move to
        /// ErroriNonBloccanti only for warnings, and never away from ErroriBloccanti.
        /// </summary>
        public enum StatoValidazione
        {
            Valido,
            ErroriBloccanti,
            ErroriNonBloccanti,
            ErroriBloccantiENonBloccanti
        };

        #endregion

        #region costanti

        /// <summary>
        /// The file extensions take only its fourth digit, so 2025 and 2035 would produce the same
        /// extension.
        /// </summary>
        public const int ANNO_CAMPAGNA = 2025;
        public const int ANNO_CORRENTE = 23;
        public const int ANNO_EMISSIONE = 0;
        public const int ANNO_MINIMO_DELEGA = 2021;
        public const int ANNO_PARTENZA = 2000;
        public const string ANNO_SCOLASTICO_DICHIARAZIONE = "2017/2019";
        public const string ANNO_SCOLASTICO_SOLLECITI = "2016/2017";
        /// <summary>
        /// The text of P35 states the expected campaign type as 1, so that message has to follow
        /// any change here.
        /// </summary>
        public const string CAMPAGNA_ORDINARIA = "1";
        public const string CAMPAGNA_SOLLECITI = "2";
        /// <summary>
        /// Codes are three-character, zero-padded strings compared as text, so "44" does not match
        /// CATEGORIA_INVCIV.
        /// </summary>
        public const string CATEGORIA_AS = "078";
        public const string CATEGORIA_INVCIV = "044";
        public const string CATEGORIA_PS = "077";
        public const string FLAG_AS = "1";
        public const string FLAG_PS = "0";
        /// <summary>
        /// Index into the result of errore.Split in AggiungiErrore. Any value other than 0 throws
        /// IndexOutOfRangeException for a message without a separator.
        /// </summary>
        public const int INDICE_ERRORE = 0;
        /// <summary>
        /// Matches the limit of 1.000 stated in the text of P30; change both together.
        /// </summary>
        public const int MAXDICHIARAZIONIPACCHETTO = 1000;

        /// <summary>
        /// AggiungiErrore splits every message on this character and keeps the part at
        /// INDICE_ERRORE. None of the messages here contain it, so each is kept whole; adding one
        /// to a message would shorten its stored key.
        /// </summary>
        public const char SEPARATORE_ERRORI = '£';
        public const string VERSIONE_XSD = "1";

        #region Creazione Stringhe Errore

        /// <summary>
        /// A30 | Duplicazione del campo stringa non ammessa
        /// </summary>
        public const string A30_ERR_MODELLI_DUPLICATI = "A30  | Duplicazione del campo stringa non ammessa";
        /// <summary>
        /// A31 | Stringa formalmente non valida
        /// </summary>
        public const string A31_ERR_STRINGA = "A31  | Stringa formalmente non valida";
        /// <summary>
        /// A33 | Dati di Residenza del Dichiarante in Anagrafica mancanti od incompleti
        /// </summary>
        public const string A33_ERR_RESIDENZA_DICHIARANTE = "A33  | Dati di Residenza del Dichiarante in Anagrafica mancanti od incompleti";
        /// <summary>
        /// A34 | Codice fiscale rientrato titolare formalmente non valido
        /// </summary>
        public const string A34_ERR_CF_RIENTRATO_TIT = "A34  | Codice fiscale rientrato titolare formalmente non valido";
        /// <summary>
        /// A35 | Codice fiscale rientrato titolare non coerente rispetto a cognome
        /// </summary>
        public const string A35_ERR_CONGRUITA_CF_RIENTRATO_COGNOME_TIT = "A35  | Codice fiscale rientrato titolare non coerente rispetto a cognome";
        /// <summary>
        /// A36 | Codice fiscale rientrato titolare non coerente rispetto a nome
        /// </summary>
        public const string A36_ERR_CONGRUITA_CF_RIENTRATO_NOME_TIT = "A36  | Codice fiscale rientrato titolare non coerente rispetto a nome";
        /// <summary>
        /// A37 | Codice fiscale rientrato titolare non coerente rispetto a data di nascita
        /// </summary>
        public const string A37_ERR_CONGRUITA_CF_RIENTRATO_DATANASCITA_TIT = "A37  | Codice fiscale rientrato titolare non coerente rispetto a data di nascita";
        /// <summary>
        /// A38 | Codice fiscale rientrato rappresentante legale formalmente non valido
        /// </summary>
        public const string A38_ERR_CF_RIENTRATO_RL = "A38  | Codice fiscale rientrato rappresentante legale formalmente non valido";
        /// <summary>
        /// A39 | Codice fiscale rientrato rappresentante legale non coerente rispetto a cognome
        /// </summary>
        public const string A39_ERR_CONGRUITA_CF_RIENTRATO_COGNOME_RL = "A39  | Codice fiscale rientrato rappresentante legale non coerente rispetto a cognome";
        /// <summary>
        /// A40 | Codice fiscale rientrato rappresentante legale non coerente rispetto a nome
        /// </summary>
        public const string A40_ERR_CONGRUITA_CF_RIENTRATO_NOME_RL = "A40  | Codice fiscale rientrato rappresentante legale non coerente rispetto a nome";
        /// <summary>
        /// A41 | Codice fiscale rientrato rappresentante legale non coerente rispetto a data di nascita
        /// </summary>
        public const string A41_ERR_CONGRUITA_CF_RIENTRATO_DATANASCITA_RL = "A41  | Codice fiscale rientrato rappresentante legale non coerente rispetto a data di nascita";
        /// <summary>
        /// A42 | Dati anagrafici del titolare mancanti od incompleti
        /// </summary>
        public const string A42_ERR_DATI_ANAGRAFICI_TIT = "A42  | Dati anagrafici del titolare mancanti od incompleti";
        /// <summary>
        /// A43 | Dati anagrafici del rappresentante legale mancanti od incompleti
        /// </summary>
        public const string A43_ERR_DATI_ANAGRAFICI_RL = "A43  | Dati anagrafici del rappresentante legale mancanti od incompleti";
        /// <summary>
        /// A44 | Dati anagrafici del rappresentante legale non ammessi per il tipo dichiarante comunicato
        /// </summary>
        public const string A44_ERR_TIPO_DICHIARANTE_RL = "A44  | Dati anagrafici del rappresentante legale non ammessi per il tipo dichiarante comunicato";
        /// <summary>
        /// A45 | Contatti del Dichiarante mancanti o incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Telefono e Cellulare.
        /// </summary>
        public const string A45_ERR_CONTATTI_DICHIARANTE = "A45  | Contatti del Dichiarante mancanti o incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Telefono e Cellulare.";
        /// <summary>
        /// A46 | Data Nascita del Titolare formalmente non valida
        /// </summary>
        public const string A46_ERR_DATA_NASCITA_TIT = "A46  | Data Nascita del Titolare formalmente non valida";
        /// <summary>
        /// A47 | Data Nascita del Rappresentante Legale formalmente non valida
        /// </summary>
        public const string A47_ERR_DATA_NASCITA_RL = "A47  | Data Nascita del Rappresentante Legale formalmente non valida";

        /// <summary>
        /// A49 | Dati del soggetto della presentazione mancanti o non completi
        /// </summary>
        public const string A49_ERR_SOGGETTO_PRESENTAZIONE = "A49 | Dati del soggetto della presentazione mancanti o non completi";
        /// <summary>
        /// A50 | Incongruenza fra dati anagrafici del titolare e dati del soggetto della presentazione
        /// </summary>
        public const string A50_ERR_SOGGETTO_PRESENTAZIONE_TITOLARE = "A50 | Incongruenza fra dati anagrafici del titolare e dati del soggetto della presentazione";
        /// <summary>
        /// A51 | Codice fiscale del soggetto che presenta la dichiarazione non coerente rispetto ai dati anagrafici dello stesso
        /// </summary>
        public const string A51_ERR_CONGRUITA_CF_SOGG_PRES = "A51  | Codice fiscale del soggetto che presenta la dichiarazione non coerente rispetto ai dati anagrafici dello stesso";

        /// <summary>
        /// A52 | Codice sede errato
        /// </summary>
        public const string A52_ERR_CODICE_SEDE = "A52  | Codice sede errato";

        /// <summary>
        /// A53 | Soggetto non interessato alla campagna Dichiarazioni di responsabilità
        /// </summary>
        public const string A53_ERR_STRINGA_SOLO_RED = "A53  | Soggetto non interessato alla campagna Dichiarazioni di responsabilità";
        /// <summary>
        /// A54 | Per il campo TipoSoggLegittimato valorizzato ad 'A' è obbligatorio fornire il campo descrizione tipo legittimato.
        /// </summary>
        public const string A54_ERR_LEGITTIMATO_DESCR_MANCANTE = "A54  | Per il campo TipoSoggLegittimato valorizzato ad 'A' è obbligatorio fornire il campo descrizione tipo legittimato.";
        /// <summary>
        /// A55 | Il campo TipoSoggLegittimato può essere valorizzato solo con i valori 'C', 'F', 'A'.
        /// </summary>
        public const string A55_ERR_LEGITTIMATO_TIPOSOGG_ERRATO = "A55  | Il campo TipoSoggLegittimato può essere valorizzato solo con i valori 'C', 'F', 'A'.";
        /// <summary>
        /// A56 | Campo 'Data Decesso' errata o mancante.
        /// </summary>
        public const string A56_ERR_LEGITTIMATO_DATA_DECESSO = "A56  | Campo 'Data Decesso' errata o mancante.";
        /// <summary>
        /// A57 | ERRATA CORRISPONDENZA TRA SOGGETTO DICHIARANTE E SEGNALAZIONE DI DECESSO
        /// </summary>
        public const string A57_ERR_CORRISP_DICH_DECESSO = "A57  | ERRATA CORRISPONDENZA TRA SOGGETTO DICHIARANTE E SEGNALAZIONE DI DECESSO\u200B";
        /// <summary>
        /// A57 | La data decesso inserita [{0}] non è compresa negli anni {1}/{2}
        /// </summary>
        public const string A57_ERR_LEGITTIMATO_DATA_DECESSO = "A57  | La data decesso inserita [{0}] non è compresa negli anni {1}/{2}";
        /// <summary>
        /// A58 | Il soggetto legittimato non ha un codice fiscale valido
        /// </summary>
        public const string A58_ERR_LEGITTIMATO_PERS_GIURIDICA = "A58  | Il soggetto legittimato non ha un codice fiscale valido";
        /// <summary>
        /// A59 | Il soggetto Presentatore non può coincidere con il soggetto Titolare della dichiarazione
        /// </summary>
        public const string A59_ERR_PRESENTATORE_COINCIDE_TITOLARE = "A59  | Il soggetto Presentatore non può coincidere con il soggetto Titolare della dichiarazione";
        /// <summary>
        /// A60 | Il soggetto Rappresentante Legale o Legittimato non può coincidere con il soggetto Titolare della dichiarazione
        /// </summary>
        public const string A60_ERR_RL_LEGITTIMATO_COINCIDE_TITOLARE = "A60  | Il soggetto Rappresentante Legale o Legittimato non può coincidere con il soggetto Titolare della dichiarazione";
        /// <summary>
        /// A61 | Data Nascita del Titolare non congruente con il modello
        /// </summary>
        public const string A61_ERR_TIT_DATA_NASCITA_NON_CONGRUA = "A61  | Data Nascita del Titolare non congruente con il modello";
        /// <summary>
        /// A70 | La data decesso inserita [{0}] non è compresa fra la data {1} e la data presentazione {2}
        /// </summary>
        public const string A70_ERR_LEGITTIMATO_DATA_DECESSO = "A70  | La data decesso inserita [{0}] non è compresa fra la data {1} e la data presentazione {2}";
        /// <summary>
        /// A71 | Dati mancanti o incompleti per il soggetto legittimato
        /// </summary>
        public const string A71_ERR_LEGITTIMATO_DATI_ANAGRAFICI_RL = "A71  | Dati mancanti o incompleti per il soggetto legittimato";

        /// <summary>
        /// A62 | Data rilascio del documento maggiore della data di scadenza 
        /// </summary>	
        public const string A62_ERR_DEL_DATA_RILASCIO_MAGGIORE_DATA_SCADENZA = "A62  | Data rilascio del documento maggiore della data di scadenza";
        /// <summary>
        /// A63 | Data scadenza del documento minore della data delega 
        /// </summary>	
        public const string A63_ERR_DEL_DATA_SCADENZA_MINORE_DATA_DELEGA = "A63  | Data scadenza del documento minore della data delega";
        /// <summary>
        /// A64 | Data rilascio del documento maggiore della data delega 
        /// </summary>
        public const string A64_ERR_DEL_DATA_RILASCIO_MAGGIORE_DATA_DELEGA = "A64  | Data rilascio del documento maggiore della data delega";
        /// <summary>
        /// A65 | Data delega maggiore della data di presentazione della dichiarazione 
        /// </summary>
        public const string A65_ERR_DEL_DATA_DELEGA_MAGGIORE_DATA_PREDENTAZIONE = "A65  | Data delega maggiore della data di presentazione della dichiarazione";
        /// <summary>
        /// A66 | Data rilascio del documento maggiore della data di presentazione della dichiarazione 
        /// </summary>
        public const string A66_ERR_DEL_DATA_RILASCIO_MAGGIORE_DATA_PRESENTAZIONE = "A66  | Data rilascio del documento maggiore della data di presentazione della dichiarazione";
        /// <summary>
        /// A67 | Data presentazione della dichiarazione maggiore della data odierna
        /// </summary>
        public const string A67_ERR_DATA_PRESENTAZIONE_MAGGIORE_DATA_ODIERNA = "A67  | Data presentazione della dichiarazione maggiore della data odierna";
        /// <summary>
        /// A68 | Data presentazione della dichiarazione minore della data minima di presentazione
        /// </summary>
        public const string A68_ERR_DATA_PRESENTAZIONE_MINORE_DATA_MINIMA = "A68  | Data presentazione della dichiarazione minore della data minima di presentazione";
        /// <summary>
        /// A69 | La data delega non può essere inferiore alla data [{0}]
        /// </summary>
        public const string A69_ERR_DATA_MINIMA_DELEGA = "A69  | La data delega non può essere inferiore alla data [{0}]";

        /// <summary>
        /// F30 | CF o Partita Iva o utente periferico fornitore formalmente non validi
        /// </summary>
        public const string F30_ERR_CF_PIVA = "F30  | CF o Partita Iva o utente periferico fornitore formalmente non validi";

        /// <summary>
        /// M100 | Numero della Classe nella frequenza didattica non coerente rispetto alla Classe di Inizio
        /// </summary>
        public const string M100_ERR_NUMERO_CLASSE = "M100 | Numero della Classe nella frequenza didattica non coerente rispetto alla Classe di Inizio";
        /// <summary>
        /// M101 | Tipo Soggetto del rappresentante legale presuppone una persona fisica ed è quindi incongruente con la partita iva
        /// </summary>
        public const string M101_ERR_TIPO_SOGGETTO = "M101 | Tipo Soggetto del rappresentante legale presuppone una persona fisica ed è quindi incongruente con la partita iva";
        /// <summary>
        /// M102 | WARNING - Comune di Nascita del rappresentante legale non coerente rispetto al Codice Fiscale
        /// </summary>
        public const string M102_ERR_COMUNE_NASCITA = "M102 | WARNING - Comune di Nascita del rappresentante legale non coerente rispetto al Codice Fiscale";
        /// <summary>
        /// M103 | WARNING - Provincia di Nascita del rappresentante legale non coerente rispetto al Codice Fiscale
        /// </summary>
        public const string M103_ERR_PROVINCIA_NASCITA = "M103 | WARNING - Provincia di Nascita del rappresentante legale non coerente rispetto al Codice Fiscale";
        /// <summary>
        /// M104 | Partita Iva non ammessa nel campo Codice Fiscale. Il Rappresentante Legale in caso di frequenza didattica deve essere una persona fisica
        /// </summary>
        public const string M104_ERR_CF_RL_PIVA = "M104 | Partita Iva non ammessa nel campo Codice Fiscale. Il Rappresentante Legale in caso di frequenza didattica deve essere una persona fisica";
        /// <summary>
        /// M105 | Partita Iva non ammessa nel campo Codice Fiscale. Il Rappresentante Legale nella frequenza didattica deve essere una persona fisica
        /// </summary>
        public const string M105_ERR_CF_RL_FD_PIVA = "M105 | Partita Iva non ammessa nel campo Codice Fiscale. Il Rappresentante Legale nella frequenza didattica deve essere una persona fisica";
        /// <summary>
        /// M106 | Data Nascita del Rappresentante Legale nella Frequenza Didattica formalmente non valida
        /// </summary>
        public const string M106_ERR_DATA_NASCITA_RL_FD = "M106 | Data Nascita del Rappresentante Legale nella Frequenza Didattica formalmente non valida";
        /// <summary>
        /// M107 | Data Rilascio o Data Scadenza del Documento di Riconoscimento del rappresentante legale nella frequenza didattica non valide
        /// </summary>
        public const string M107_ERR_DATE_ERRATE_DOC_RIC_RL_FD = "M107 | Data Rilascio o Data Scadenza del Documento di Riconoscimento del rappresentante legale nella frequenza didattica non valide";
        /// <summary>
        /// M108 | Data Rilascio o Data Scadenza del Documento di Riconoscimento del rappresentante legale nella frequenza didattica non coerenti
        /// </summary>
        public const string M108_ERR_DATE_INCONGRUENTI_DOC_RIC_RL_FD = "M108 | Data Rilascio o Data Scadenza del Documento di Riconoscimento del rappresentante legale nella frequenza didattica non coerenti";
        /// <summary>
        /// M109 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non valide
        /// </summary>
        public const string M109_ERR_DATE_ERRATE_DECRETO_NOMINA_RL_FD = "M109 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non valide";
        /// <summary>
        /// M110 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non coerenti
        /// </summary>
        public const string M110_ERR_DATE_INCONGRUENTI_DECRETO_NOMINA_RL_FD = "M110 | Data Decreto o Date di Decorrenza del Decreto di Nomina del rappresentante legale nella frequenza didattica non coerenti";
        /// <summary>
        /// M111 | Codice Fiscale/Partita Iva della Struttura della Classe nella frequenza didattica non valido
        /// </summary>
        public const string M111_ERR_CF_STRUTTURA_CLASSE = "M111 | Codice Fiscale/Partita Iva della Struttura della Classe nella frequenza didattica non valido";
        /// <summary>
        /// M112 | Codice Fiscale/Partita Iva della Struttura del Corso nella frequenza didattica non valido
        /// </summary>
        public const string M112_ERR_CF_STRUTTURA_CORSO = "M112 | Codice Fiscale/Partita Iva della Struttura del Corso nella frequenza didattica non valido";
        /// <summary>
        /// M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello
        /// </summary>
        public const string M113_ERR_ISTRUZIONE_OBBLIGATORIA = "M113 | Flag Istruzione Obbligatoria non coerente rispetto al Modello";
        /// <summary>
        /// M114 | Il Titolare ha compiuto 18 anni nel corso dell'anno passato e quindi non può dichiarare frequenze didattiche relative all'anno corrente
        /// </summary>
        public const string M114_ERR_PERIODI_OVER18 = "M114 | Il Titolare ha compiuto 18 anni nel corso dell'anno passato e quindi non può dichiarare frequenze didattiche relative all'anno corrente";
        /// <summary>
        /// M115 | In caso di due genitori i codici fiscali non possono essere coincidenti
        /// </summary>
        public const string M115_ERR_CF_UGUALI_RL_FD = "M115  | In caso di due genitori i codici fiscali non possono essere coincidenti";

        /// <summary>
        /// M116 | Se non è variata la struttura scolastica rispetto all' anno precedente non deve essere presente il nodo struttura
        /// </summary>
        public const string M116_ERR_CONGRUITA_VARIAZIONE_ISTITUTO_NONVAR = "M116 | Se non è variata la struttura scolastica rispetto all' anno precedente non deve essere presente il nodo struttura";
        /// <summary>
        /// M117 | Se è variata la struttura scolastica rispetto all' anno precedente deve essere presente il nodo struttura
        /// </summary>
        public const string M117_ERR_CONGRUITA_VARIAZIONE_ISTITUTO_VAR = "M117 | Se è variata la struttura scolastica rispetto all' anno precedente deve essere presente il nodo struttura";

        /// <summary>
        /// M118 | Se il minore non frequenta la scuola dell' obbligo deve essere presente la data di interruzione di frequenza della medesima e viceversa
        /// </summary>
        public const string M118_ERR_CONGRUITA_FREQUENZA_DATAINTERRUZIONE = "M118 | Se il minore non frequenta la scuola dell' obbligo deve essere presente la data di interruzione di frequenza della medesima e viceversa";
        /// <summary>
        /// M119 | Se il minore frequenta la scuola dell' obbligo deve essere specificata l' eventuale variazione della struttura scolastica
        /// </summary>
        public const string M119_ERR_CONGRUITA_FREQUENZA_FLAG_VAR_IST = "M119 | Se il minore frequenta la scuola dell' obbligo deve essere specificata l' eventuale variazione della struttura scolastica";

        /// <summary>
        /// M120 | Sovrapposizione di periodi tra i ricoveri ed i soggiorni
        /// </summary>
        public const string M120_ERR_SOGGIORNI_SOVRAPPOSTI_A_RICOVERI = "M120  | Sovrapposizione di periodi tra i ricoveri ed i soggiorni";
        /// <summary>
        /// M121 | Non è ammessa la tipologia di modello ACC AS/PS per i pacchetti riguardanti i solleciti
        /// </summary>
        public const string M121_ERR_MODELLO_ACC_AS_PS_NON_CONSENTITO_SOLLECITI = "M121  | Non è ammessa la tipologia di modello ACC AS/PS per i pacchetti riguardanti i solleciti";
        /// <summary>
        /// M122 | La data di interruzione della frequenza non è compresa tra gli anni di validità della dichiarazione
        /// </summary>
        public const string M122_ERR_DATA_CESSAZIONE_NON_COMPRESA_PERIODI_MODELLO = "M122  | La data di interruzione della frequenza non è compresa tra gli anni di validità della dichiarazione";
        /// <summary>
        /// M123 | La data di inizio periodo non è compresa nel range di validità
        /// </summary>
        public const string M123_ERR_DATA_INIZIO_PERIODO = "M123  | La data di inizio periodo non è compresa nel range di validità";
        /// <summary>
        /// M124 | La data di fine periodo non è compresa nel range di validità
        /// </summary>
        public const string M124_ERR_DATA_FINE_PERIODO = "M124  | La data di fine periodo non è compresa nel range di validità";

        /// <summary>
        /// M125 | La data di inizio frequenza corsi non rientra nell'anno di riferimento della dichiarazione
        /// </summary>
        public const string M125_ERR_DATA_INIZIO_FREQ_CORSI = "M125  | La data di inizio frequenza corsi non rientra nell'anno di riferimento della dichiarazione";
        /// <summary>
        /// M126 | Il periodo non può essere successivo alla data di decesso
        /// </summary>
        public const string M126_ERR_PERIODO_SUCCESSIVO_DECESSO = "M126  | Il periodo non può essere successivo alla data di decesso";

        /// <summary>
        /// M127 | Il campo stato nascita non è congruente con il campo luogo nascita
        /// </summary>
        public const string M127_ERR_STATO_INCONGRUENTE_PROVINCIA = "M127  | Il campo stato nascita non è congruente con il campo luogo nascita";

        /// <summary>
        /// M128 | La data di inizio frequenza scuole non obbligatorie non rientra nell'anno di riferimento della dichiarazione
        /// </summary>
        public const string M128_ERR_DATA_INIZIO_FREQ_SCUOLE_NO_OBBLIGO = "M128  | La data di inizio frequenza scuole non obbligatorie non rientra nell'anno di riferimento della dichiarazione";
        /// <summary>
        /// M129 | E' obbligatorio compilare almeno una frequenza.
        /// </summary>
        public const string M129_ERR_FREQUENZA = "M129  | E' obbligatorio compilare almeno una frequenza.";

        /// <summary>
        /// M130 | TIPO MODELLO NON AMMESSO.
        /// </summary>
        public const string M130_ERR_MODELLONONAMMESSO = "M130  | TIPO MODELLO NON AMMESSO.";

        /// <summary>
        /// M131 | L'Anno scolastico indicato nella frequenza didattica non è valido
        /// </summary>
        public const string M131_ERR_ANNOSCOLASTICO = "M131  | L'Anno scolastico indicato nella frequenza didattica non è valido.";

        /// <summary>
        /// M132 | Anno scolastico scuola obbligo non valorizzato
        /// </summary>
        public const string M132_ERR_ANNOSCOLASTICOSCUOLAOBBLIGO = "M132  | Anno scolastico scuola obbligo non valorizzato.";
        /// <summary>
        /// M133 | Anno scolastico cambio istituto non valorizzato
        /// </summary>
        public const string M133_ERR_ANNOSCOLASTICOCAMBIOISTITUTO = "M133  | Anno scolastico cambio istituto non valorizzato.";

        /// <summary>
        /// M134 | Anno scolastico scuola obbligo non valido
        /// </summary>
        public const string M134_ERR_ANNOSCOLASTICOSCUOLAOBBLIGO_NON_VALIDO = "M134  | Anno scolastico scuola obbligo non valido.";
        /// <summary>
        /// M135 | Anno scolastico cambio istituto non valido
        /// </summary>
        public const string M135_ERR_ANNOSCOLASTICOCAMBIOISTITUTO_NON_VALIDO = "M135  | Anno scolastico cambio istituto non valido.";

        /// <summary>
        /// M136 | Provincia Istituto nel periodo di ricovero non valorizzato
        /// </summary>
        public const string M136_ERR_PROVINCIA_ISTITUTO_RICOVERO_AS = "M136  | Provincia Istituto nel periodo di ricovero non valorizzato";
        /// <summary>
        /// M137 | Comune Istituto nel periodo di ricovero non valorizzato
        /// </summary>
        public const string M137_ERR_COMUNE_ISTITUTO_RICOVERO_AS = "M137  | Comune Istituto nel periodo di ricovero non valorizzato";
        /// <summary>
        /// M138 | Campo relativo al consenso alla ricostituzione nel ricovero non valorizzato
        /// </summary>
        public const string M138_ERR_CONSENSO_RICOVERO_AS = "M138  | Campo relativo al consenso alla ricostituzione nel ricovero non valorizzato";
        /// <summary>
        /// M139 | Campo relativo al consenso alla ricostituzione non può essere valorizzato in assenza di ricovero.
        /// </summary>
        public const string M139_ERR_CONSENSO_RICOVERO_AS_NON_AMMESSO = "M139  | Campo relativo al consenso alla ricostituzione non può essere valorizzato in assenza di ricovero.";
        /// <summary>
        /// M140 | Provincia Stato Estero non ammessa
        /// </summary>
        public const string M140_ERR_PROVINCIA_STATO_ESTERO_NON_AMMESSO = "M140  | Provincia Stato Estero non ammessa.";
        /// <summary>
        /// M141 | CF Operatore non valorizzato
        /// </summary>
        public const string M141_ERR_CF_OPERATORE = "M141  | Codice fiscale operatore acquisitore non valorizzato";

        /// <summary>
        /// M30 | Incongruenza tra il campo Flag Soggiorno e il campo Stato Soggiorno
        /// </summary>
        public const string M30_ERR_FLAG_SOGGIORNO_NO_ITA = "M30  | Incongruenza tra il campo Flag Soggiorno e il campo Stato Soggiorno";
        /// <summary>
        /// M31 | Incompatibilità tra l'opzione Nessuna attività lavorativa e le altre comunicate
        /// </summary>
        public const string M31_ERR_FLAG_ATT_ZERO = "M31  | Incompatibilità tra l'opzione Nessuna attività lavorativa e le altre comunicate";
        /// <summary>
        /// M32 | Incongruenza tra Flag Indennità e tipo modello compilato
        /// </summary>
        public const string M32_ERR_INDENNITA_ICRIC = "M32  | Incongruenza tra Flag Indennità e tipo modello compilato";
        /// <summary>
        /// M33 | Sovrapposizione di periodi non ammessa
        /// </summary>
        public const string M33_ERR_PERIODI_SOVRAPPOSTI = "M33  | Sovrapposizione di periodi non ammessa";
        /// <summary>
        /// M34 | Duplicazione dell'anno dichiarato non ammessa
        /// </summary>
        public const string M34_ERR_FLAG_ANNO_DUPLICATO = "M34  | Duplicazione dell'anno dichiarato non ammessa";
        /// <summary>
        /// M35 | Duplicazione Flag Ricovero non ammessa
        /// </summary>
        public const string M35_ERR_FLAG_RICOVERO_ICRIC_DUPLICATO = "M35  | Duplicazione Flag Ricovero non ammessa";
        /// <summary>
        /// M36 | Non valorizzazione o valorizzazione a 0 del campo importo in presenza di attività lavorativa non ammessa
        /// </summary>
        public const string M36_ERR_ATT_LAV_IMPORTI_NULLI = "M36  | Non valorizzazione o valorizzazione a 0 del campo importo in presenza di attività lavorativa non ammessa";
        /// <summary>
        /// M37 | Valorizzazione del campo importo in assenza di attività lavorativa non ammessa
        /// </summary>
        public const string M37_ERR_NO_ATT_LAV_IMPORTI = "M37  | Valorizzazione del campo importo in assenza di attività lavorativa non ammessa";
        /// <summary>
        /// M38 | Duplicazione Flag Attività lavorativa non ammessa
        /// </summary>
        public const string M38_ERR_FLAG_ATT_LAV_DUPLICATI = "M38  | Duplicazione Flag Attività lavorativa non ammessa";
        /// <summary>
        /// M39 | Periodo senza data di inizio non ammesso
        /// </summary>
        public const string M39_ERR_PERIODO_NO_DATA = "M39  | Periodo senza data di inizio non ammesso";
        /// <summary>
        /// M40 | Comunicazione di più di un ricovero non ammessa per l'anno precedente
        /// </summary>
        public const string M40_ERR_RICOVERO_DUPLICATO_AP = "M40  | Comunicazione di più di un ricovero non ammessa per l'anno precedente";
        /// <summary>
        /// M41 | Opzione di ricovero comunicata non valida
        /// </summary>
        public const string M41_ERR_FLAG_RICOVERO = "M41  | Opzione di ricovero comunicata non valida";
        /// <summary>
        /// M42 | Periodi non ammessi in caso di nessun ricovero
        /// </summary>
        public const string M42_ERR_NESSUN_RICOVERO_GR_PERIODI = "M42  | Periodi non ammessi in caso di nessun ricovero";
        /// <summary>
        /// M43 | Assenza di periodi non ammessa in caso di ricovero
        /// </summary>
        public const string M43_ERR_RICOVERO_COMPL_PERIODI = "M43  | Assenza di periodi non ammessa in caso di ricovero";
        /// <summary>
        /// M44 | Incongruenza tra il Flag Anno e l'anno comunicato sui periodi
        /// </summary>
        public const string M44_ERR_ANNO_SU_PERIODI = "M44  | Incongruenza tra il Flag Anno e l'anno comunicato sui periodi";
        /// <summary>
        /// M45 | Comunicazione di più di 2 ricoveri per l'anno in corso non ammessa
        /// </summary>
        public const string M45_ERR_ICRIC_NUM_RICOVERI = "M45  | Comunicazione di più di 2 ricoveri per l'anno in corso non ammessa";
        /// <summary>
        /// M46 | Incompatibilità tra le opzioni di ricovero comunicate
        /// </summary>
        public const string M46_ERR_NESSUN_RICOVERO = "M46  | Incompatibilità tra le opzioni di ricovero comunicate";
        /// <summary>
        /// M47 | Presenza di più periodi non ammessa in caso di ricovero in corso
        /// </summary>
        public const string M47_ERR_RICOVERO_INCORSO_PERIODI = "M47  | Presenza di più periodi non ammessa in caso di ricovero in corso";
        /// <summary>
        /// M48 | Data fine ultimo ricovero completato antecedente alla data inizio ricovero in corso non ammessa
        /// </summary>
        public const string M48_ERR_DATE_RICOVERI_ICRIC = "M48  | Data fine ultimo ricovero completato antecedente alla data inizio ricovero in corso non ammessa";
        /// <summary>
        /// M49 | Data fine periodo antecedente/coincidente alla/con la  data inizio periodo non ammessa
        /// </summary>
        public const string M49_ERR_DATE_INVERTITE = "M49  | Data fine periodo antecedente/coincidente alla/con la  data inizio periodo non ammessa";
        /// <summary>
        /// M50 | Incongruenza tra il tipo di modello nella stringa e il modello compilato
        /// </summary>
        public const string M50_ERR_INCONGRUENZA_MODELLI = "M50  | Incongruenza tra il tipo di modello nella stringa e il modello compilato";
        /// <summary>
        /// M51 | Comunicazione di un numero di anni inferiore a 2 non ammesso
        /// </summary>
        public const string M51_ERR_ANNI_DICHIARATI = "M51  | Comunicazione di un numero di anni inferiore a 2 non ammesso";
        /// <summary>
        /// M52 | Incompatibilità tra il soggiorno in Italia e all'estero
        /// </summary>
        public const string M52_ERR_FLAG_SOGGIORNO_DUPLICATI = "M52  | Incompatibilità tra il soggiorno in Italia e all'estero";
        /// <summary>
        /// M53 | Periodi non ammessi in caso di soggiorno in Italia
        /// </summary>
        public const string M53_ERR_FLAG_SOGGIORNO_ITA_PERIODI = "M53  | Periodi non ammessi in caso di soggiorno in Italia";
        /// <summary>
        /// M54 | Dichiarazione di ricoveri non ammessa in caso di pensione sociale
        /// </summary>
        public const string M54_ERR_PS_RICOVERI = "M54  | Dichiarazione di ricoveri non ammessa in caso di pensione sociale";
        /// <summary>
        /// M55 | Assenza di periodi non ammessa in caso di soggiorno all'estero
        /// </summary>
        public const string M55_ERR_FLAG_SOGGIORNO_EST_NO_PERIODI = "M55  | Assenza di periodi non ammessa in caso di soggiorno all'estero";
        /// <summary>
        /// M56 | Incompatibilità tra l'opzione Nessun ricovero e le altre comunicate
        /// </summary>
        public const string M56_ERR_FLAG_NO_RICOVERO = "M56  | Incompatibilità tra l'opzione Nessun ricovero e le altre comunicate";
        /// <summary>
        /// M57 | Periodi/Istituti/Rette non ammessi in caso di nessun ricovero
        /// </summary>
        public const string M57_ERR_FLAG_NO_RICOVERO_PERIODI = "M57  | Periodi/Istituti/Rette non ammessi in caso di nessun ricovero";
        /// <summary>
        /// M58 | Presenza di retta e/o di un numero di Istituti di ricovero diverso da 1 e/o assenza di periodi non ammessa
        /// </summary>
        public const string M58_ERR_FLAG_RICOVERO_SSN = "M58  | Presenza di retta e/o di un numero di Istituti di ricovero diverso da 1 e/o assenza di periodi non ammessa";
        /// <summary>
        /// M59 | Assenza di retta e/o Istituto e/o di periodo e/o presenza di un numero di istituti e/o rette diverso da 1 non ammessa
        /// </summary>
        public const string M59_ERR_FLAG_RICOVERO_PRIVATO = "M59  | Assenza di retta e/o Istituto e/o di periodo e/o presenza di un numero di istituti e/o rette diverso da 1 non ammessa";
        /// <summary>
        /// M60 | Presenza di retta e/o numero di Istituti/Periodi diverso da 1 non ammessa
        /// </summary>
        public const string M60_ERR_FLAG_RICOVERO_IC_SSN = "M60  | Presenza di retta e/o numero di Istituti/Periodi diverso da 1 non ammessa";
        /// <summary>
        /// M61 | Assenza di retta e/o Istituto e/o di periodo e/o presenza di un numero di istituti e/o rette e/o periodi diverso da 1 non ammessa
        /// </summary>
        public const string M61_ERR_FLAG_RICOVERO_PRIVATO_IC = "M61  | Assenza di retta e/o Istituto e/o di periodo e/o presenza di un numero di istituti e/o rette e/o periodi diverso da 1 non ammessa";
        /// <summary>
        /// M62 | Comunicazione di un numero di anni uguale a 0 non ammessa e/o anno dichiarato non valido
        /// </summary>
        public const string M62_ERR_ANNI_18_65 = "M62  | Comunicazione di un numero di anni uguale a 0 non ammessa e/o anno dichiarato non valido";
        /// <summary>
        /// M63 | Dichiarazione di nessun ricovero o nessun soggiorno non ammessa in caso di assegno sociale
        /// </summary>
        public const string M63_ERR_AS_NO_RICOVERI = "M63  | Dichiarazione di nessun ricovero o nessun soggiorno non ammessa in caso di assegno sociale";
        /// <summary>
        /// M64 | Periodi non ammessi in caso di nessuna attività lavorativa
        /// </summary>
        public const string M64_ERR_NESSUNA_ATT_LAV_PERIODI = "M64  | Periodi non ammessi in caso di nessuna attività lavorativa";
        /// <summary>
        /// M65 | Assenza di periodi non ammessa in caso di attività lavorativa
        /// </summary>
        public const string M65_ERR_ATT_LAV_ASSENZA_PERIODI = "M65  | Assenza di periodi non ammessa in caso di attività lavorativa";
        /// <summary>
        /// M66 | Numero di periodi maggiore del numero massimo consentito per tipo di attività lavorativa
        /// </summary>
        public const string M66_ERR_ATT_LAV_MAX_PERIODI = "M66  | Numero di periodi maggiore del numero massimo consentito per tipo di attività lavorativa";
        /// <summary>
        /// M67 | Periodo senza data di fine non ammesso
        /// </summary>
        public const string M67_ERR_PERIODO_NO_DATA_FINE = "M67  | Periodo senza data di fine non ammesso";
        /// <summary>
        /// M68 | La Data Fine di un ricovero ancora in corso deve coincidere con la data di rilascio della dichiarazione;
        /// </summary>
        public const string M68_ERR_DATA_FINE_INCONGRUENTE = "M68  | La Data Fine di un ricovero ancora in corso deve coincidere con la data di rilascio della dichiarazione";
        /// <summary>
        /// M69 | Incongruenza tra la Categoria della pensione ed il Modello compilato
        /// </summary>
        public const string M69_ERR_CATEGORIA_NON_VALIDA = "M69  | Incongruenza tra la Categoria della pensione ed il Modello compilato";
        /// <summary>
        /// M70 | Incongruenza tra la Categoria della pensione ed il Tipo Pensione contenuto nella stringa
        /// </summary>
        public const string M70_ERR_CATEGORIA_INCONGRUENTE = "M70  | Incongruenza tra la Categoria della pensione ed il Tipo Pensione contenuto nella stringa";
        /// <summary>
        /// M71 | Categoria non valorizzata
        /// </summary>
        public const string M71_ERR_CATEGORIA_NON_VALORIZZATA = "M71  | Categoria non valorizzata";
        /// <summary>
        /// M72 | Incongruenza tra il FlagAS_PS del modello ed il Flag Tipologia AS contenuto nella stringa
        /// </summary>
        public const string M72_ERR_FLAG_AS_PS_INCONGRUENTE = "M72  | Incongruenza tra il FlagAS_PS del modello ed il Flag Tipologia AS contenuto nella stringa";
        /// <summary>
        /// M73 | Incongruenza tra il FlagIndennità del modello ed il Flag Indennità contenuto nella stringa;
        /// </summary>
        public const string M73_ERR_FLAG_INDENNITA_INCONGRUENTE = "M73  | Incongruenza tra il FlagIndennità del modello ed il Flag Indennità contenuto nella stringa";
        /// <summary>
        /// M74 | Flag Indennità non valorizzato
        /// </summary>
        public const string M74_ERR_FLAG_INDENNITA_NON_VALORIZZATA = "M74  | Flag Indennità non valorizzato";

        /// <summary>
        /// M75 | Dati della Frequenza Didattica mancanti od incompleti
        /// </summary>
        public const string M75_ERR_FREQUENZA_DIDATTICA = "M75  | Dati della Frequenza Didattica mancanti od incompleti";
        /// <summary>
        /// M76 | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M76_ERR_DATI_ANAGRAFICI_RL_FD = "M76  | Dati anagrafici rappresentante legale nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M77 | Rappresentante Legale nella frequenza didattica non valorizzato
        /// </summary>
        public const string M77_ERR_RL_FD = "M77  | Rappresentante Legale nella frequenza didattica non valorizzato";
        /// <summary>
        /// M78 | Codice fiscale del rappresentante legale nella frequenza didattica formalmente non valido
        /// </summary>
        public const string M78_ERR_CF_RL_FD = "M78  | Codice fiscale del rappresentante legale nella frequenza didattica formalmente non valido";
        /// <summary>
        /// M79 | Codice fiscale del rappresentante legale non coerente rispetto al cognome
        /// </summary>
        public const string M79_ERR_CONGRUITA_CF_COGNOME_RL_FD = "M79  | Codice fiscale del rappresentante legale non coerente rispetto al cognome";
        /// <summary>
        /// M80 | Codice fiscale del rappresentante legale non coerente rispetto a nome
        /// </summary>
        public const string M80_ERR_CONGRUITA_CF_NOME_RL_FD = "M80  | Codice fiscale del rappresentante legale non coerente rispetto a nome";
        /// <summary>
        /// M81 | Codice fiscale del rappresentante legale non coerente rispetto a data di nascita
        /// </summary>
        public const string M81_ERR_CONGRUITA_CF_DATANASCITA_RL_FD = "M81  | Codice fiscale del rappresentante legale non coerente rispetto a data di nascita";
        /// <summary>
        /// M82 | Documento di Riconoscimento del rappresentante legale nella frequenza didattica non valorizzato
        /// </summary>
        public const string M82_ERR_DOC_RICONOSCIMENTO_RL_FD = "M82  | Documento di Riconoscimento del rappresentante legale nella frequenza didattica non valorizzato";
        /// <summary>
        /// M83 | Dati informativi del documento di Riconoscimento del rappresentante legale nella frequenza didattica errati od incompleti
        /// </summary>
        public const string M83_ERR_DATI_DOC_RICONOSCIMENTO_RL_FD = "M83  | Dati informativi del documento di Riconoscimento del rappresentante legale nella frequenza didattica errati od incompleti";
        /// <summary>
        /// M84 | Dati di Residenza del rappresentante legale nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M84_ERR_RESIDENZA_RL_FD = "M84  | Dati di Residenza del rappresentante legale nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M85 | Contatti del rappresentante legale nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M85_ERR_CONTATTI_RL_FD = "M85  | Contatti del rappresentante legale nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Telefono e Cellulare.";
        /// <summary>
        /// M86 | Dati del Decreto di Nomina del rappresentante legale nella frequenza didattica errati od incompleti
        /// </summary>
        public const string M86_ERR_DECRETO_NOMINA_RL_FD = "M86  | Dati del Decreto di Nomina del rappresentante legale nella frequenza didattica errati od incompleti";
        /// <summary>
        /// M87 | Dati della Classe nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M87_ERR_CLASSE = "M87  | Dati della Classe nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M88 | Dati della Struttura della Classe nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M88_ERR_STRUTTURA_CLASSE = "M88  | Dati della Struttura della Classe nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M89 | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M89_ERR_CONTATTI_STRUTTURA_CLASSE = "M89  | Dati dei Contatti della Struttura della Classe nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.";
        /// <summary>
        /// M90 | Dati dei Contatti del Fornitore mancanti od incompleti
        /// </summary>
        public const string M90_ERR_CONTATTI_FORNITORE = "M90  | Dati dei Contatti del Fornitore mancanti od incompleti. E' obbligatorio indicare almeno un indirizzo email tra Email e Pec, ed almeno un contatto telefonico tra Cellulare, Fax e Telefono.";
        /// <summary>
        /// M91 | Numero e/o Tipo Corsi nella frequenza didattica non validi.
        /// </summary>
        public const string M91_ERR_CORSO = "M91  | Numero e/o Tipo Corsi nella frequenza didattica non validi.";
        /// <summary>
        /// M92 | Dati del Corso nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M92_ERR_DATI_CORSO = "M92  | Dati del Corso nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M93 | Dati di Recapito della Struttura della Classe nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M93_ERR_SEDE_STRUTTURA_CLASSE = "M93  | Dati di Recapito della Struttura della Classe nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M94 | Dati del Periodo del Corso nella frequenza didattica errati od incompleti
        /// </summary>
        public const string M94_ERR_PERIODI_CORSO = "M94  | Dati del Periodo del Corso nella frequenza didattica errati od incompleti";
        /// <summary>
        /// M95 | Dati della Struttura del Corso nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M95_ERR_STRUTTURA_CORSO = "M95  | Dati della Struttura del Corso nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M96 | Dati dei Contatti della Struttura del Corso nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M96_ERR_CONTATTI_STRUTTURA_CORSO = "M96  | Dati dei Contatti della Struttura del Corso nella frequenza didattica mancanti od incompleti. E' obbligatorio indicare almeno uno tra Email, Pec, Fax e Telefono.";
        /// <summary>
        /// M97 | Dati di Recapito della Struttura del Corso nella frequenza didattica mancanti od incompleti
        /// </summary>
        public const string M97_ERR_SEDE_STRUTTURA_CORSO = "M97  | Dati di Recapito della Struttura del Corso nella frequenza didattica mancanti od incompleti";
        /// <summary>
        /// M98 | Non possono essere acquisite strutture scolastiche estere
        /// </summary>
        public const string M98_ERR_SEDE_STRUTTURA_ESTERA = "M98  | Non possono essere acquisite strutture scolastiche estere";
        /// <summary>
        /// M99 | WARNING - Il numero di telefono cellulare non è previsto nella struttura, il dato non sarà riportato negli archivi centrali
        /// </summary>
        public const string M99_ERR_CONTATTI_STRUTTURA_CELLULARE = "M99  | WARNING - Il numero di telefono cellulare non è previsto nella struttura, il dato non sarà riportato negli archivi centrali";

        /// <summary>
        /// P30 | Pacchetto con un numero di dichiarazioni maggiore a 1.000
        /// </summary>
        public const string P30_ERR_MAX_DICHIARAZIONI = "P30  | Pacchetto con un numero di dichiarazioni maggiore a 1.000";
        /// <summary>
        /// P31 | Anno Campagna del Pacchetto non riferito alla campagna attuale
        /// </summary>
        public const string P31_ERR_ANNO_CAMPAGNA = "P31  | Anno Campagna del Pacchetto non riferito alla campagna attuale";
        /// <summary>
        /// P32 | La Procedura di Acquisizione del pacchetto risulta quella distribuita da LANDERIO, la quale non richiede la validazione del pacchetto
        /// </summary>
        public const string P32_ERR_PROCEDURA_ACQUISIZIONE_LANDERIO = "P32  | La Procedura di Acquisizione del pacchetto risulta quella distribuita da LANDERIO, la quale non richiede la validazione del pacchetto";

        /// <summary>
        /// P34 | La Versione dell'XSD con cui è stato creato il pacchetto è diversa da quella utilizzata nel programma di validazione
        /// </summary>
        public const string P34_ERR_VERSIONE = "P34  | La Versione dell'XSD con cui è stato creato il pacchetto è diversa da quella utilizzata nel programma di validazione";

        /// <summary>
        /// P35 | Il Tipo Campagna del pacchetto non è coerente con quello atteso (il tipo di campagna deve essere uguale a 1)
        /// </summary>
        public const string P35_ERR_TIPO_CAMPAGNA = "P35  | Il Tipo Campagna del pacchetto non è coerente con quello atteso (il tipo di campagna deve essere uguale a 1)";
        /// <summary>
        /// P36 | Nessun dato inserito per il modello
        /// </summary>
        public const string P36_ERR_MODELLO_NON_INSERITO = "P36  | Nessun dato inserito per il modello";

        /// <summary>
        /// X31 | Documento XML non conforme allo schema XSD
        /// </summary>
        public const string X31_ERR_VIOLAZIONE_SCHEMA = "X31  | Documento XML non conforme allo schema XSD";
        #endregion

        #endregion

        #region campi statici

        /// <summary>
        /// Package name mapped to the Hashtable of its declarations' notifications, filled by
        /// AggiungiErrore. It is never created in this class, so it must be assigned before
        /// validation for package-level entries to be kept.
        /// </summary>
        private static Hashtable _ListaNotifichePerPacchetto;

        public static Hashtable ListaNotifichePerPacchetto
        {
            get
            {
                return Utility._ListaNotifichePerPacchetto;
            }
            set
            {
                Utility._ListaNotifichePerPacchetto = value;
            }
        }


        /// <summary>
        /// Declaration key mapped to a List&lt;string&gt; of message keys. AggiungiErrore creates
        /// it on the first notification if it is null.
        /// </summary>
        private static Hashtable _ListaNotificheValidazione;

        public static Hashtable ListaNotificheValidazione
        {
            get
            {
                return Utility._ListaNotificheValidazione;
            }
            set
            {
                Utility._ListaNotificheValidazione = value;
            }
        }


        /// <summary>
        /// Key under which AggiungiErrore registers notifications for the package. While it is
        /// null, nothing is stored per package.
        /// </summary>
        private static string _NomePacchettoInElaborazione;

        public static string NomePacchettoInElaborazione
        {
            get { return Utility._NomePacchettoInElaborazione; }
            set { Utility._NomePacchettoInElaborazione = value; }
        }

        #endregion

        #region campi per file

        /// <summary>
        /// Computed once, when Utility is first used, from the machine clock rather than
        /// ANNO_CAMPAGNA. A process that stays up across New Year keeps the old values.
        /// </summary>
        public static int ANNO_IN_CORSO = DateTime.Now.Year;
        public static int ANNO_PRECEDENTE = DateTime.Now.Year - 1;

        /// <summary>
        /// Substring(3, 1) takes the fourth character of the year, so 2025 gives ".M5C" and 2024
        /// gives ".M4C". ANNO_CAMPAGNA is const, so these two values do not depend on the order of
        /// static initializers.
        /// </summary>
        public static string ESTENSIONE_FILE_ANNO_CORRENTE = ".M" + ANNO_CAMPAGNA.ToString().Substring(3, 1) + "C";
        public static string ESTENSIONE_FILE_ANNO_PRECEDENTE = ".M" + (ANNO_CAMPAGNA - 1).ToString().Substring(3, 1) + "C";

        /// <summary>
        /// Serializable pair of a field name and its message.
        /// </summary>
        [Serializable]
        public class ValidationError
        {
            public string FieldName { get; set; }
            public string ErrorMessage { get; set; }
        }

        #endregion

        #region metodi

        /// <summary>
        /// Records one notification for a declaration in two static tables that every caller shares
        /// until they are replaced through the setters. ListaNotificheValidazione maps
        /// chiaveDichiarazione to a List&lt;string&gt; of message keys. ListaNotifichePerPacchetto
        /// maps NomePacchettoInElaborazione to that same Hashtable instance, so later notifications
        /// show through the package entry without copying. Hashtable.Add throws on a key already
        /// present. Because of that, the first notification for a declaration creates its list, and
        /// each later one falls into the catch and is appended. The same message recorded twice
        /// therefore appears twice in the list.
        /// </summary>
        public static void AggiungiErrore(string chiaveDichiarazione, string errore, char separator, int indiceErrore)
        {
            // With SEPARATORE_ERRORI '£' and INDICE_ERRORE 0, a message that contains no '£' is
            // kept whole and trimmed as the key. For example, "M33  | Sovrapposizione di periodi
            // non ammessa" is stored unchanged. A null errore throws here, before either table is
            // touched.
            string err_key = errore.Split(separator)[indiceErrore].Trim();

            //se il pacchetto non è mai stato utilizzato per l'inserimento di errori
            try
            {
                //creo la lista contenente gli errori della dichiarazione
                List<string> err_val = new List<string>();

                //registro anche il primo errore generato dalla dichiarazione
                err_val.Add(err_key);

                //escludendo che la lista ListaErroriValidazione possa essere null, ne registro almeno una dichiarazione con errore
                if (Utility.ListaNotificheValidazione == null)
                    Utility.ListaNotificheValidazione = new Hashtable();

                //aggiungo la dichiarazione con errore alla lista di errori di validazione
                Utility.ListaNotificheValidazione.Add(chiaveDichiarazione, err_val);
            }
            catch
            {
                //se la dichiarazione è già stata utilizzata per registrare errori
                //aggiungo l'errore alla dichiarazione contenuta nella lista ListaErroriValidazione
                ((List<string>)Utility.ListaNotificheValidazione[chiaveDichiarazione]).Add(err_key);
            }

            // Hashtable.Add throws ArgumentException once the package is registered, which sends
            // every later call to the catch. ListaNotifichePerPacchetto is never created in this
            // class. If it is null, or NomePacchettoInElaborazione is null, both attempts throw
            // and the inner empty catch discards the exception. The notification then exists only
            // in ListaNotificheValidazione, so both must be set before validating a package.
            try
            {
                //aggiungo il pacchetto e la relativa lista di Notifiche di validazione alla classe 
                //che gestisce la collezione delle notifiche di validazione di ogni elemento 
                //delle dichiarazioni di responsabilità contenute nel pacchetto eventualmente in elaborazione

                Utility.ListaNotifichePerPacchetto.Add(Utility.NomePacchettoInElaborazione, Utility.ListaNotificheValidazione);
            }
            catch
            {
                // When the registered table is ListaNotificheValidazione itself, the declaration
                // key was already added to it just above. This Add then throws and the empty catch
                // drops the exception. The entry is still reachable through the shared instance.
                try
                {
                    //aggiungo ulteriore dichiarazione erronea per il pacchetto
                    ((Hashtable)Utility.ListaNotifichePerPacchetto[Utility.NomePacchettoInElaborazione]).Add(chiaveDichiarazione, Utility.ListaNotificheValidazione);
                }
                catch { }
            }
        }

        /// <summary>
        /// Encrypts text as ASCII with TripleDES in ECB mode and returns Base64. There is no IV, so
        /// equal inputs always give equal outputs. A null testo throws ArgumentNullException.
        /// </summary>
        public static string Cifra(string testo)
        {
            // Must equal the key text in DeCifra character for character, or values written by one
            // cannot be read by the other.
            string Key = @"<CHIAVE_CIFRATURA>";

            TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
            MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();

            // The MD5 digest is 16 bytes, which TripleDES accepts as a two-part key. The key text
            // is hashed as ASCII, so any non-ASCII character in it hashes as '?'.
            objDESCrypto.Key = objHashMD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(Key));
            objDESCrypto.Mode = CipherMode.ECB;

            ICryptoTransform objTransform = objDESCrypto.CreateEncryptor();

            System.Text.ASCIIEncoding objUTF8 = new System.Text.ASCIIEncoding();
            // ASCII encoding turns every non-ASCII character into '?', so accented letters do not
            // survive a round trip through DeCifra.
            byte[] BArray = System.Text.Encoding.ASCII.GetBytes(testo);

            // The default PKCS7 padding always fills up to the next multiple of 8 bytes. For
            // example, 10 input bytes give 16 bytes and 24 Base64 characters. Exactly 8 bytes also
            // give 16, because a full padding block is added.
            return Convert.ToBase64String(objTransform.TransformFinalBlock(BArray, 0, BArray.Length));
        }

        /// <summary>
        /// Inverse of Cifra. Any failure returns an empty string: null input, malformed Base64, a
        /// length that is not a multiple of 8, or padding that does not check out under this key.
        /// Callers therefore cannot tell a failure from an encrypted empty text.
        /// </summary>
        public static string DeCifra(string testo)
        {
            string s_decode = "";
            try
            {
                // Must match the key text in Cifra.
                string Key = @"<CHIAVE_CIFRATURA>";

                TripleDESCryptoServiceProvider objDESCrypto = new TripleDESCryptoServiceProvider();
                MD5CryptoServiceProvider objHashMD5 = new MD5CryptoServiceProvider();

                objDESCrypto.Key = objHashMD5.ComputeHash(System.Text.Encoding.ASCII.GetBytes(Key));
                objDESCrypto.Mode = CipherMode.ECB;

                ICryptoTransform objTransform = objDESCrypto.CreateDecryptor();

                byte[] BArray = Convert.FromBase64String(testo);

                // Decoded bytes above 127 come back as '?'.
                s_decode = System.Text.Encoding.ASCII.GetString(objTransform.TransformFinalBlock(BArray, 0, BArray.Length));
            }
            catch
            {
                s_decode = "";
            }

            return s_decode;
        }

        /// <summary>
        /// In start order, returns true when a period ends on or after the start of the next one,
        /// so touching periods count as overlapping. For example, 01/01 to 31/01 and 31/01 to 28/02
        /// overlap here but not in PeriodiSovrappostiStrettamenteInLista. An empty or single-item
        /// list returns false, and a null list throws.
        /// </summary>
        public static bool PeriodiSovrappostiInLista(List<Periodo> periodi)
        {
            // Comparing neighbours is enough. If sorted period i reaches the start of a later
            // period j, it also reaches the start of i+1, because that start is not after the
            // start of j.
            List<Periodo> periodiOrdinati = periodi.OrderBy(d => d.DataInizio).ToList();
            for (int i = 0; i < periodiOrdinati.Count - 1; i++)
            {
                if (periodiOrdinati[i].DataFine >= periodiOrdinati[i + 1].DataInizio)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same check with a strict comparison, so a period ending exactly when the next starts is
        /// accepted. Two periods with the same start still overlap unless the first one in sorted
        /// order has zero length.
        /// </summary>
        public static bool PeriodiSovrappostiStrettamenteInLista(List<Periodo> periodi)
        {
            List<Periodo> periodiOrdinati = periodi.OrderBy(d => d.DataInizio).ToList();
            for (int i = 0; i < periodiOrdinati.Count - 1; i++)
            {
                if (periodiOrdinati[i].DataFine > periodiOrdinati[i + 1].DataInizio)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Parses the first eight characters as yyyyMMdd, so "20240315" gives 15/03/2024, and
        /// characters after the eighth are ignored. Returns null instead of throwing for null
        /// input, strings shorter than eight characters, non-numeric slices, or impossible dates
        /// such as "20230229".
        /// </summary>
        public static DateTime? StringToDateTime(string data)
        {
            DateTime? retVal;

            retVal = null;

            try
            {
                // Int32.Parse tolerates surrounding spaces and a sign within a slice. For example,
                // "2024 315" still parses, as 15/03/2024.
                retVal = new DateTime(
                Int32.Parse(data.Substring(0, 4)),
                Int32.Parse(data.Substring(4, 2)),
                Int32.Parse(data.Substring(6, 2)));
            }
            catch (Exception) { }

            return retVal;
        }

        /// <summary>
        /// Metodo che verifica la validita delle date dei periodi
        ///  - fanno riferimento all'anno di riferimento della dichiarazione
        ///  - non sono successive alla data di presentazione
        ///  - non sono successive al giorno di decesso
        ///  
        /// Se si sta validando una dichiarazione di soli solleciti:
        ///  - la data di inzio non può essere minore del 01/01 dell'anno di rif
        /// </summary>
        /// <param name="periodi"></param>
        /// <param name="annoDiRiferimento"></param>
        /// <param name="DataPresentazioneDichiarazione"></param>
        /// <param name="DataDecesso"></param>
        /// <returns></returns>
        public static bool ValidaDatePeriodi(List<Periodo> periodi, int annoDiRiferimento, DateTime DataPresentazioneDichiarazione, DateTime? DataDecesso, bool IsAnnoCorrente, bool IsSollecito, out string error)
        {
            // Every period is checked, and retVal stays false once any check fails. However, error
            // keeps only the message of the last failure found, so messages from earlier periods
            // are lost. An empty list returns true with an empty error.
            bool retVal = true;

            // An annoDiRiferimento outside 1 to 9999 throws ArgumentOutOfRangeException here,
            // before any period is examined.
            DateTime dtMinima = new DateTime(annoDiRiferimento, 1, 1);
            DateTime dtMassima = new DateTime(annoDiRiferimento, 12, 31);
            DateTime dtMassimaTemp = new DateTime(annoDiRiferimento, 12, 31);
            error = string.Empty;

            // End dates and the second start bound are measured against the presentation date, not
            // 31 December. With annoDiRiferimento 2024 and presentation on 15/03/2025, the period
            // 01/12/2024 to 10/01/2025 passes, because only its start must fall within the year.
            // With presentation on 30/06/2024, a period ending 01/07/2024 fails with M124.
            dtMassimaTemp = DataPresentazioneDichiarazione;

            foreach (Periodo periodo in periodi)
            {
                // The branches form one chain, so each period reports only the first rule it
                // breaks. The order is: start after 31/12, start after presentation, end after
                // presentation, end before start, start before 01/01. Comparisons include the time
                // of day against midnight bounds, so a start at 12:00 on 31/12 counts as after
                // dtMassima. A period whose start equals its end passes the order check.
                if (periodo.DataInizio > dtMassima.Date)
                {
                    error = string.Format("{0}. Per l'anno {1} la data deve essere compresa tra i seguenti valori: {2} - {3}", M123_ERR_DATA_INIZIO_PERIODO, annoDiRiferimento, dtMinima.Date.ToShortDateString(), dtMassima.Date.ToShortDateString());
                    retVal = false;
                }
                else if (periodo.DataInizio > dtMassimaTemp.Date)
                {
                    error = string.Format("{0}. Per l'anno {1} la data deve essere compresa tra i seguenti valori: {2} - {3}", M123_ERR_DATA_INIZIO_PERIODO, annoDiRiferimento, dtMinima.Date.ToShortDateString(), dtMassima.Date.ToShortDateString());
                    retVal = false;
                }
                else if (periodo.DataFine > dtMassimaTemp.Date)
                {
                    error = string.Format("{0}. Per l'anno {1} la data deve non può essere successiva al {2}", M124_ERR_DATA_FINE_PERIODO, annoDiRiferimento, dtMassimaTemp.ToShortDateString());
                    retVal = false;
                }
                else if (periodo.DataInizio > periodo.DataFine)
                {
                    error = M49_ERR_DATE_INVERTITE;
                    retVal = false;
                }
                else if (periodo.DataInizio < dtMinima.Date)
                {
                    error = string.Format("{0}. Per l'anno {1} la data deve essere compresa tra i seguenti valori: {2} - {3}", M123_ERR_DATA_INIZIO_PERIODO, annoDiRiferimento, dtMinima.Date.ToShortDateString(), dtMassima.Date.ToShortDateString());
                    retVal = false;
                }
                // The death check sits outside the chain. It runs for every period, and its
                // message replaces any date message already set for the same period.
                if (DataDecesso != null)
                {
                    // A period may end on the death date but may not start on it. A death on 10/05
                    // accepts 01/05 to 10/05 and rejects both 10/05 to 20/05 and 01/05 to 11/05.
                    if (DataDecesso.Value <= periodo.DataInizio || DataDecesso.Value < periodo.DataFine)
                    {
                        error = string.Format("{0}. Data decesso: {1}, Inizio periodo: {2}, Fine periodo: {3}", M126_ERR_PERIODO_SUCCESSIVO_DECESSO, DataDecesso.Value.ToShortDateString(), periodo.DataInizio.ToShortDateString(), periodo.DataFine.ToShortDateString());
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Applies only when TipoDichiarante is exactly "L" or "R", compared case-sensitively; for
        /// any other value nothing is recorded.
        /// </summary>
        public static void Verifica_RL_Legittimato_Titolare(XElement anagrafica, string chiave_dichiarazione, ref StatoValidazione stato_validazione, ref bool flag_presenza_errori_bloccanti)
        {
            if (anagrafica.Element("TipoDichiarante") != null &&
                !string.IsNullOrEmpty(anagrafica.Element("TipoDichiarante").Value) &&
                (anagrafica.Element("TipoDichiarante").Value == "L" ||
                 anagrafica.Element("TipoDichiarante").Value == "R"))
            {
                // When the RL has a CF_rientrato, DatiAnagrafici_Tit and its CF_rientrato must
                // exist, otherwise NullReferenceException is thrown. The two codes are compared
                // exactly, with no trimming or case folding.
                if (anagrafica.Element("DatiAnagrafici_RL") != null &&
                    anagrafica.Element("DatiAnagrafici_RL").Element("CF_rientrato") != null &&
                    anagrafica.Element("DatiAnagrafici_RL").Element("CF_rientrato").Value ==
                    anagrafica.Element("DatiAnagrafici_Tit").Element("CF_rientrato").Value
                )
                {
                    AggiungiErrore(chiave_dichiarazione, A60_ERR_RL_LEGITTIMATO_COINCIDE_TITOLARE, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }
            }
        }

        /// <summary>
        /// Checks that enough contact channels are filled and records errore as a blocking error
        /// otherwise. bCellulare and bFax say whether mobile and fax count as accepted channels.
        /// When bContattiMultipli is true, at least one of Email or Pec is required and,
        /// separately, one accepted phone channel. Otherwise any single accepted channel is enough.
        /// Values are trimmed, so a whitespace-only value counts as missing, and a null element
        /// counts the same as an empty one.
        /// </summary>
        public static void VerificaContatti(string chiave, string errore, XElement xEmail, XElement xPec, XElement xTelefono, XElement xCellulare, XElement xFax, bool bFax, bool bCellulare, bool bContattiMultipli, ref StatoValidazione stato)
        {
            string sEmail = "";
            string sPec = "";
            string sTelefono = "";
            string sCellulare = "";
            string sFax = "";
            bool bErrore = false;

            if (xEmail == null)
            {
                sEmail = "";
            }
            else
            {
                sEmail = xEmail.Value.Trim();
            }

            if (xPec == null)
            {
                sPec = "";
            }
            else
            {
                sPec = xPec.Value.Trim();
            }

            if (xTelefono == null)
            {
                sTelefono = "";
            }
            else
            {
                sTelefono = xTelefono.Value.Trim();
            }

            if (xCellulare == null)
            {
                sCellulare = "";
            }
            else
            {
                sCellulare = xCellulare.Value.Trim();
            }

            if (xFax == null)
            {
                sFax = "";
            }
            else
            {
                sFax = xFax.Value.Trim();
            }

            // A mobile number where mobile is not accepted records only the M99 warning and never
            // counts as a contact. The state moves to ErroriNonBloccanti from any value except
            // ErroriBloccanti, which is left untouched.
            if (!bCellulare)
            {
                if (sCellulare != "")
                {
                    AggiungiErrore(chiave, M99_ERR_CONTATTI_STRUTTURA_CELLULARE, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    if (stato != StatoValidazione.ErroriBloccanti)
                        stato = Utility.StatoValidazione.ErroriNonBloccanti;
                }

            }


            // A fax where fax is not accepted is a blocking error with the caller's message,
            // unlike the mobile case above, which is only a warning.
            if (!bFax)
            {
                if (sFax != "")
                {
                    bErrore = true;
                }
            }


            // With bCellulare and bFax both true, this rule reads as the wording of M90: one of
            // Email or Pec plus one of Telefono, Cellulare or Fax. For example, only Pec filled
            // fails, while Pec plus Fax passes.
            if (bContattiMultipli == true)
            {
                if (sEmail == "" && sPec == "")
                {
                    bErrore = true;
                }
                else
                {
                    if (bCellulare == true)
                    {
                        if (bFax == true)
                        {
                            if (sTelefono == "" && sCellulare == "" && sFax == "")
                                bErrore = true;
                        }
                        else
                        {
                            if (sTelefono == "" && sCellulare == "")
                                bErrore = true;
                        }
                    }
                    else
                    {
                        if (bFax == true)
                        {
                            if (sTelefono == "" && sFax == "")
                                bErrore = true;
                        }
                        else
                        {
                            if (sTelefono == "")
                                bErrore = true;
                        }
                    }
                }
            }
            else
            {
                // With bCellulare false and bFax true, the accepted set is Email, Pec, Fax and
                // Telefono, as in the wording of M89 and M96. With bCellulare true and bFax false,
                // it is Email, Pec, Telefono and Cellulare, as in A45 and M85.
                if (bCellulare == true)
                {
                    if (bFax == true)
                    {
                        if (sTelefono == "" && sCellulare == "" && sFax == "" && sEmail == "" && sPec == "")
                            bErrore = true;
                    }
                    else
                    {
                        if (sTelefono == "" && sCellulare == "" && sEmail == "" && sPec == "")
                            bErrore = true;
                    }
                }
                else
                {
                    if (bFax == true)
                    {
                        if (sTelefono == "" && sFax == "" && sEmail == "" && sPec == "")
                            bErrore = true;
                    }
                    else
                    {
                        if (sTelefono == "" && sEmail == "" && sPec == "")
                            bErrore = true;
                    }
                }
            }

            // One call can record both the M99 warning and this error. The blocking state set here
            // overrides the warning state.
            if (bErrore == true)
            {
                AggiungiErrore(chiave, errore, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                stato = Utility.StatoValidazione.ErroriBloccanti;
            }
        }

        /// <summary>
        /// Only lists of more than three courses are checked; three or fewer pass without error
        /// whatever their TipoCorso. Every course needs a TipoCorso element, otherwise
        /// NullReferenceException is thrown.
        /// </summary>
        public static void VerificaCorsi(string chiave, IEnumerable<XElement> corsi, ref StatoValidazione stato)
        {
            string sPrecedente = "";
            bool bErrore = false;
            bool bZero = false;
            bool bUno = false;
            bool bDue = false;
            bool bTre = false;
            bool bPrimo = false;

            if (corsi.Count() > 3)
            {
                foreach (XElement corso in corsi)
                {
                    switch (corso.Element("TipoCorso").Value.Trim())
                    {
                        case "0":
                            bZero = true;
                            break;
                        case "1":
                            bUno = true;
                            break;
                        case "2":
                            bDue = true;
                            break;
                        case "3":
                            bTre = true;
                            break;
                        // Every TipoCorso outside "0" to "3" must equal the first such value seen,
                        // compared after Trim and case-sensitively. For example, "4","4","4","4"
                        // passes, while "4","5","4","4" fails.
                        default:
                            if (bPrimo == false)
                            {
                                sPrecedente = corso.Element("TipoCorso").Value.Trim();
                                bPrimo = true;
                            }
                            else
                            {
                                if (sPrecedente != corso.Element("TipoCorso").Value.Trim())
                                {
                                    bErrore = true;
                                }
                            }
                            break;
                    }
                }

                // "0" may not appear together with any other type. Without "0", a type outside "0"
                // to "3" may appear with "3" but not with "1" or "2". "1", "2" and "3" combine
                // freely. For example, "3","3","4","4" passes and "1","4","4","4" fails.
                if (bZero == true)
                {
                    if (bUno == true || bDue == true || bTre == true || bPrimo == true)
                    {
                        bErrore = true;
                    }
                }
                else
                {
                    if (bPrimo == true && (bUno == true || bDue == true))
                    {
                        bErrore = true;
                    }
                }

                // Only stato carries the failure; this method has no separate flag for blocking
                // errors.
                if (bErrore == true)
                {
                    AggiungiErrore(chiave, M91_ERR_CORSO, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato = Utility.StatoValidazione.ErroriBloccanti;
                }
            }
        }

        /// <summary>
        /// Metodo che verifica la valorizzazione obbligatoria dei campi del legittimato e che il soggetto legittimato abbia un codice fiscale valido
        /// </summary>
        /// <param name="anagrafica"></param>
        /// <param name="chiave_dichiarazione"></param>
        /// <param name="stato_validazione"></param>
        /// <param name="flag_presenza_errori_bloccanti"></param>
        public static void VerificaLegittimato(XElement anagrafica, DateTime DataPresentazione, string chiave_dichiarazione, ref StatoValidazione stato_validazione, ref bool flag_presenza_errori_bloccanti)
        {
            // Only a TipoDichiarante of exactly "L" runs the checks on the legitimated subject.
            // Any other non-empty value instead checks that none of those fields are filled. A
            // missing or empty TipoDichiarante skips both. Every failure is blocking and the
            // checks do not stop at the first one, so one declaration can collect several of A54,
            // A55, A56, A58, A70 and A71.
            string tipoSoggetto = "";
            //PRESENZA del soggetto legittimato
            if (anagrafica.Element("TipoDichiarante") != null &&
                !string.IsNullOrEmpty(anagrafica.Element("TipoDichiarante").Value) &&
                anagrafica.Element("TipoDichiarante").Value == "L")
            {
                //controllo Tipo soggetto legittimato
                if (anagrafica.Element("TipoSoggLegittimato") != null &&
                    !string.IsNullOrEmpty(anagrafica.Element("TipoSoggLegittimato").Value))
                {
                    tipoSoggetto = anagrafica.Element("TipoSoggLegittimato").Value;
                    // The comparison ignores case, so "a", "f" and "c" are accepted, and "a" also
                    // requires DsTipoSoggLegittimato. A missing or empty TipoSoggLegittimato is
                    // reported with the same A55 as a wrong value.
                    if (new string[] { "A", "F", "C" }.Contains(tipoSoggetto, StringComparer.OrdinalIgnoreCase))
                    {
                        //controllo Campo: DsTipoSoggLegittimato
                        if (tipoSoggetto.ToUpper() == "A")
                        {
                            if (anagrafica.Element("DsTipoSoggLegittimato") == null ||
                                string.IsNullOrEmpty(anagrafica.Element("DsTipoSoggLegittimato").Value))
                            {
                                AggiungiErrore(chiave_dichiarazione, A54_ERR_LEGITTIMATO_DESCR_MANCANTE, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                                stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                                flag_presenza_errori_bloccanti = true;
                            }
                        }
                    }
                    else
                    {
                        AggiungiErrore(chiave_dichiarazione, A55_ERR_LEGITTIMATO_TIPOSOGG_ERRATO, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                        stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                        flag_presenza_errori_bloccanti = true;
                    }
                }
                else
                {
                    AggiungiErrore(chiave_dichiarazione, A55_ERR_LEGITTIMATO_TIPOSOGG_ERRATO, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }

                //controllo presenza data decesso
                if (anagrafica.Element("DataDecesso") == null ||
                    (string.IsNullOrEmpty(anagrafica.Element("DataDecesso").Value) ||
                    Utility.StringToDateTime(anagrafica.Element("DataDecesso").Value) == null))
                {
                    // Covers a missing element, an empty value, and a value whose first eight
                    // characters are not a valid yyyyMMdd date. The direct parse in the else
                    // branch relies on this guard to not throw.
                    AggiungiErrore(chiave_dichiarazione, A56_ERR_LEGITTIMATO_DATA_DECESSO, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }
                else
                {
                    //la data deve essere compresa nell'anno di riferimento della campagna di comunicazione 
                    //in pratica : se l'anno corrente del modello è 0 occorre controllare mettendolo in OR con l'anno precedente
                    DateTime DataDecessoTemp = new DateTime(Int32.Parse(anagrafica.Element("DataDecesso").Value.Substring(0, 4)), Int32.Parse(anagrafica.Element("DataDecesso").Value.Substring(4, 2)), Int32.Parse(anagrafica.Element("DataDecesso").Value.Substring(6, 2)));

                    // A death date after DataPresentazione records A56 here and then A70 in the
                    // next check, whose second condition is the same.
                    if (DataDecessoTemp > DataPresentazione)
                    {
                        AggiungiErrore(chiave_dichiarazione, A56_ERR_LEGITTIMATO_DATA_DECESSO, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                        stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                        flag_presenza_errori_bloccanti = true;
                    }

                    // Reads the seventeenth character of Stringa as a digit. "0" selects
                    // ANNO_IN_CORSO and any other digit selects ANNO_PRECEDENTE. A Stringa shorter
                    // than seventeen characters, or a non-digit in that position, throws instead
                    // of recording an error.
                    Int32 Anno = Convert.ToInt32(anagrafica.Element("Stringa").Value.Substring(16, 1));
                    Int32 AnnoDaControllare = 0;

                    if (Anno == 0)
                        AnnoDaControllare = ANNO_IN_CORSO;
                    else
                        AnnoDaControllare = ANNO_PRECEDENTE;

                    // The earliest accepted death is 1 January of the year before
                    // AnnoDaControllare, and the latest is DataPresentazione. Both years come from
                    // the clock, not ANNO_CAMPAGNA. For example, run in 2025, "0" accepts deaths
                    // from 01/01/2024, while any other digit accepts them from 01/01/2023.
                    if (DataDecessoTemp.Year < AnnoDaControllare - 1 || DataDecessoTemp > DataPresentazione)
                    {
                        AggiungiErrore(chiave_dichiarazione, string.Format(A70_ERR_LEGITTIMATO_DATA_DECESSO, DataDecessoTemp.ToShortDateString(), "01/01/" + (AnnoDaControllare - 1).ToString(), DataPresentazione.ToShortDateString()), Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                        stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                        flag_presenza_errori_bloccanti = true;
                    }

                }

                //controllo PRESENZA CAMPI DATI ANAGRAFICI RL
                if (anagrafica.Element("DatiAnagrafici_RL") == null ||
                    string.IsNullOrEmpty(anagrafica.Element("DatiAnagrafici_RL").Element("CF_rientrato").Value) ||
                    string.IsNullOrEmpty(anagrafica.Element("DatiAnagrafici_RL").Element("Cognome").Value) ||
                    string.IsNullOrEmpty(anagrafica.Element("DatiAnagrafici_RL").Element("Nome").Value) ||
                    string.IsNullOrEmpty(anagrafica.Element("DatiAnagrafici_RL").Element("DataNascita").Value))
                {
                    // Reached when DatiAnagrafici_RL is missing or one of its four fields is
                    // empty. An existing DatiAnagrafici_RL must contain CF_rientrato, Cognome,
                    // Nome and DataNascita; a missing child throws NullReferenceException instead
                    // of reaching this line.
                    AggiungiErrore(chiave_dichiarazione, A71_ERR_LEGITTIMATO_DATI_ANAGRAFICI_RL, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }

                //controllo codice fiscale: se questo non è una persona fisica allora il dato è errato in quanto il legittimato deve essere per forza una persona fisica
                if (anagrafica.Element("DatiAnagrafici_RL") != null && !Verificatore.CodiceFiscaleValido(anagrafica.Element("DatiAnagrafici_RL").Element("CF_rientrato").Value))
                {
                    // This check is independent of the A71 check, so it still runs on an RL node
                    // that already recorded A71. It is skipped only when DatiAnagrafici_RL is
                    // absent.
                    AggiungiErrore(chiave_dichiarazione, A58_ERR_LEGITTIMATO_PERS_GIURIDICA, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }
            }
            else if (anagrafica.Element("TipoDichiarante") != null &&
                     !string.IsNullOrEmpty(anagrafica.Element("TipoDichiarante").Value) &&
                     anagrafica.Element("TipoDichiarante").Value != "L")
            {
                // Any non-empty TipoSoggLegittimato or DataDecesso is enough to trigger the error;
                // the values are not parsed here. The error is recorded with
                // A57_ERR_CORRISP_DICH_DECESSO, not with the formatted A57 message that shares the
                // same code.
                bool _ert = false;
                //è l'esatto opposto, cioè la mancanza del soggetto legittimato, ma con altri campi valorizzati
                if (anagrafica.Element("TipoSoggLegittimato") != null &&
                    !string.IsNullOrEmpty(anagrafica.Element("TipoSoggLegittimato").Value))
                    _ert = true;
                if (anagrafica.Element("DataDecesso") != null &&
                    !string.IsNullOrEmpty(anagrafica.Element("DataDecesso").Value))
                    _ert = true;

                if (_ert)
                {
                    AggiungiErrore(chiave_dichiarazione, A57_ERR_CORRISP_DICH_DECESSO, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }
            }
        }

        /// <summary>
        /// Metodo che verifica che il PRESENTATORE non coincida con il TITOLARE della dichiarazione
        /// </summary>
        /// <param name="anagrafica"></param>
        /// <param name="chiave_dichiarazione"></param>
        /// <param name="stato_validazione"></param>
        /// <param name="flag_presenza_errori_bloccanti"></param>
        public static void VerificaPresentatore_Titolare(XElement anagrafica, string chiave_dichiarazione, ref StatoValidazione stato_validazione, ref bool flag_presenza_errori_bloccanti)
        {
            // Applies only to TipoDichiarante "L" or "R". PresentataDa and DatiAnagrafici_Tit with
            // its CF_rientrato must exist, otherwise NullReferenceException is thrown. The
            // comparison is exact, with no trimming or case folding.
            if (anagrafica.Element("TipoDichiarante") != null &&
                !string.IsNullOrEmpty(anagrafica.Element("TipoDichiarante").Value) &&
                (anagrafica.Element("TipoDichiarante").Value == "L" ||
                 anagrafica.Element("TipoDichiarante").Value == "R"))
            {
                if (anagrafica.Element("PresentataDa").Value ==
                    anagrafica.Element("DatiAnagrafici_Tit").Element("CF_rientrato").Value
                )
                {
                    AggiungiErrore(chiave_dichiarazione, A59_ERR_PRESENTATORE_COINCIDE_TITOLARE, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato_validazione = Utility.StatoValidazione.ErroriBloccanti;
                    flag_presenza_errori_bloccanti = true;
                }
            }
        }

        /// <summary>
        /// All five fields are required after Trim, and any one missing records errore as blocking.
        /// When bNoEstero is true, CodRecapito must also be exactly "I", compared case-sensitively.
        /// An empty code therefore records both errore and M98, and "i" records M98.
        /// </summary>
        public static void VerificaRecapito(string chiave, string errore, XElement xCodRecapito, XElement xIndirizzo, XElement xLuogo, XElement xProvincia, XElement xCAP, bool bNoEstero, ref StatoValidazione stato)
        {
            string sCodRecapito = "";
            string sIndirizzo = "";
            string sLuogo = "";
            string sProvincia = "";
            string sCAP = "";

            if (xCodRecapito == null)
            {
                sCodRecapito = "";
            }
            else
            {
                sCodRecapito = xCodRecapito.Value.Trim();
            }

            if (xIndirizzo == null)
            {
                sIndirizzo = "";
            }
            else
            {
                sIndirizzo = xIndirizzo.Value.Trim();
            }

            if (xLuogo == null)
            {
                sLuogo = "";
            }
            else
            {
                sLuogo = xLuogo.Value.Trim();
            }

            if (xProvincia == null)
            {
                sProvincia = "";
            }
            else
            {
                sProvincia = xProvincia.Value.Trim();
            }

            if (xCAP == null)
            {
                sCAP = "";
            }
            else
            {
                sCAP = xCAP.Value.Trim();
            }

            if (sCodRecapito == "" || sIndirizzo == "" || sLuogo == "" || sProvincia == "" || sCAP == "")
            {
                AggiungiErrore(chiave, errore, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                stato = Utility.StatoValidazione.ErroriBloccanti;
            }


            if (bNoEstero)
            {
                if (sCodRecapito != "I")
                {
                    AggiungiErrore(chiave, M98_ERR_SEDE_STRUTTURA_ESTERA, Utility.SEPARATORE_ERRORI, Utility.INDICE_ERRORE);
                    stato = Utility.StatoValidazione.ErroriBloccanti;
                }
            }
        }

        #endregion

        /// <summary>
        /// Stores the dates as given. The constructor checks neither their order nor their time of
        /// day; ValidaDatePeriodi reports inverted dates as M49.
        /// </summary>
        public class Periodo
        {
            public Periodo(DateTime dataInizio, DateTime dataFine)
            {
                this.DataInizio = dataInizio;
                this.DataFine = dataFine;
            }

            public DateTime DataFine { get; set; }

            public DateTime DataInizio { get; set; }
        }
    }
}
