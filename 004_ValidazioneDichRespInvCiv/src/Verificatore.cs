/*
 * Checks Italian tax identifiers and related declaration fields through static methods that return
 * true or false. Codice fiscale checks come in layers: CodiceFiscaleValido tests shape and check
 * letter alone, CodiceFiscaleCongruo rebuilds the surname and name letters through
 * CalcolaNumeroConsonanti and the birth date through DataNascitaSessoDaCodiceFiscale, and
 * LuogoNascitaCongruo looks the birthplace code up in a caller-supplied XML list. StringaValida
 * checks a 32-character control string by running CodiceFiscaleValido on its first 16 characters
 * and VerificaControCodiceAfter2015 on its check letter. The UtentePeriferico methods test office
 * code and supplier type fields, and CodiceFiscalePartitaIvaValida combines them with the
 * identifier checks. No state is kept between calls, and methods taking coderrore by ref write to
 * it only when they return false.
 */
using System;
using System.Collections;
using System.Xml.Linq;
using System.Text.RegularExpressions;

namespace ValidazioneDichRespInvCiv
{
    /// <summary>
    /// Has no fields, so each method works only from its arguments and the methods can be called in
    /// any order.
    /// </summary>
    class Verificatore
    {
        /// <summary>
        /// Verifica se il codice fiscale è congruo per dichiarante rispettivamente nome e cognome
        /// </summary>
        /// <param name="codicefiscale"></param>
        /// <param name="cognome"></param>
        /// <param name="nome"></param>
        /// <param name="datanascita"></param>
        /// <param name="tipodichiarante">T o R rispettivamente titolare o rappresentante legale</param>
        /// <returns></returns>
        public static bool CodiceFiscaleCongruo(string codicefiscale, string cognome, string nome, string datanascita, string tipodichiarante, ref string coderrore)
        {
            // CalcolaNumeroConsonanti clears and refills both tables, first for the surname and
            // then for the name, keyed 0, 1, 2… in the order the letters appear in the text.
            Hashtable elencoConsonanti = new Hashtable();
            Hashtable elencoVocali = new Hashtable();

            DateTime datanascita_ = DateTime.MinValue;

            // A blank code, surname or name returns false without writing coderrore; a null one
            // throws at Trim.
            if (codicefiscale.Trim() == String.Empty)
                return false;

            if (cognome.Trim() == String.Empty)
                return false;

            if (nome.Trim() == String.Empty)
                return false;

            // The code is cut up before the try block, so a code shorter than 15 characters makes
            // Substring throw straight to the caller. Positions 0–2 hold the surname letters and
            // positions 3–5 the name letters.
            string cons_Cod = codicefiscale.Substring(0, 3).ToUpper();
            string cons_nom = codicefiscale.Substring(3, 3).ToUpper();
            string data_nas = codicefiscale.Substring(6, 2);
            string sesso = codicefiscale.Substring(8, 1);
            string codcom = codicefiscale.Substring(9, 2); //non ci serve
            string codbel = codicefiscale.Substring(11, 4); //non ci serve

            string consol = string.Empty;
            string consolNome = string.Empty;
            DateTime[] datanasciata = { DateTime.MinValue, DateTime.MinValue };
            string sesso_nasc = "";

            // The checks run in a fixed order: surname, then name, then birth date. The first
            // mismatch writes coderrore and returns false, so the later checks never run.
            try
            {
                // With spaces and apostrophes removed, "D'ANGELO" becomes "DANGELO" before its
                // letters are counted.
                cognome = cognome.Replace(" ", "");
                cognome = cognome.Replace("'", "");
                int n1 = CalcolaNumeroConsonanti(cognome, ref elencoConsonanti, ref elencoVocali);
                // Surname letters are the first three consonants; if there are fewer, vowels
                // follow in order, and X pads what is still missing. "ROSSI" has R,S,S and gives
                // "RSS"; "FO" has one consonant and one vowel and gives "FOX".
                switch (n1)
                {
                    case 3:
                        consol = elencoConsonanti[0].ToString() + elencoConsonanti[1].ToString() + elencoConsonanti[2].ToString();
                        break;
                    case 2:
                        consol = elencoConsonanti[0].ToString() + elencoConsonanti[1].ToString();
                        if (elencoVocali.Count > 0)
                        {
                            consol += elencoVocali[0].ToString();
                        }
                        else
                        {
                            consol += "X";
                        }
                        break;
                    // With one consonant, up to two vowels follow it; any vowels beyond the second
                    // are ignored, and a missing vowel becomes X.
                    case 1:
                        switch (elencoVocali.Count)
                        {
                            case 0:
                                consol = elencoConsonanti[0].ToString() + "XX";
                                break;
                            case 1:
                                consol = elencoConsonanti[0].ToString() + elencoVocali[0].ToString() + "X";
                                break;
                            case 2:
                                consol = elencoConsonanti[0].ToString() + elencoVocali[0].ToString() + elencoVocali[1].ToString();
                                break;
                            default:
                                consol = elencoConsonanti[0].ToString() + elencoVocali[0].ToString() + elencoVocali[1].ToString();
                                break;
                        };
                        break;
                    // With no consonants at all, up to three vowels are used and X pads the rest,
                    // so "EO" gives "EOX".
                    case 0:
                        switch (elencoVocali.Count)
                        {
                            case 0:
                                consol = "XXX";
                                break;
                            case 1:
                                consol = elencoVocali[0].ToString() + "XX";
                                break;
                            case 2:
                                consol = elencoVocali[0].ToString() + elencoVocali[1].ToString() + "X";
                                break;
                            case 3:
                                consol = elencoVocali[0].ToString() + elencoVocali[1].ToString() + elencoVocali[2].ToString();
                                break;
                            default:
                                consol = elencoVocali[0].ToString() + elencoVocali[1].ToString() + elencoVocali[2].ToString();
                                break;
                        };
                        break;
                    // With four or more consonants only the first three count: "DANGELO" has
                    // D,N,G,L and gives "DNG".
                    default:
                        consol = elencoConsonanti[0].ToString() + elencoConsonanti[1].ToString() + elencoConsonanti[2].ToString();
                        break;
                }

                // The built letters and the code's letters are both uppercase, so the comparison
                // holds for a code given in lowercase too.
                if (cons_Cod.Replace("'", "") != consol)
                {
                    // The message depends on tipodichiarante: "T" and "R" get their own codes, "P"
                    // gets one shared code for any personal data mismatch, and any other value
                    // gets the M-series message. The name and date checks below follow the same
                    // pattern.
                    if (tipodichiarante == "T")
                    {
                        coderrore = "A35  | Codice fiscale rientrato titolare non coerente rispetto a cognome";
                    }
                    else
                    {
                        if (tipodichiarante == "R")
                        {
                            coderrore = "A39  | Codice fiscale rientrato rappresentante legale non coerente rispetto a cognome";
                        }
                        else if (tipodichiarante == "P")
                        {
                            coderrore = "A51  | Codice fiscale del soggetto che presenta la dichiarazione non coerente rispetto ai dati anagrafici dello stesso";
                        }
                        else
                        {
                            coderrore = "M79  | Codice fiscale del rappresentante legale non coerente rispetto al cognome";
                        }
                    }

                    return false;
                }

                nome = nome.Replace(" ", "");
                nome = nome.Replace("'", "");
                int n2 = CalcolaNumeroConsonanti(nome, ref elencoConsonanti, ref elencoVocali);
                // The name rule differs from the surname rule only when there are four or more
                // consonants: then the second is skipped and the first, third and fourth are
                // taken. "GIANFRANCO" has G,N,F,R,N,C and gives "GFR", while "MARCO" has exactly
                // three, M,R,C, and gives "MRC".
                switch (n2)
                {
                    case 4:
                        consolNome = elencoConsonanti[0].ToString() + elencoConsonanti[2].ToString() + elencoConsonanti[3].ToString();
                        break;
                    case 3:
                        consolNome = elencoConsonanti[0].ToString() + elencoConsonanti[1].ToString() + elencoConsonanti[2].ToString();
                        break;
                    case 2:
                        consolNome = elencoConsonanti[0].ToString() + elencoConsonanti[1].ToString();
                        if (elencoVocali.Count > 0)
                        {
                            consolNome += elencoVocali[0].ToString();
                        }
                        else
                        {
                            consolNome += "X";
                        }
                        break;
                    case 1:
                        switch (elencoVocali.Count)
                        {
                            case 0:
                                consolNome = elencoConsonanti[0].ToString() + "XX";
                                break;
                            case 1:
                                consolNome = elencoConsonanti[0].ToString() + elencoVocali[0].ToString() + "X";
                                break;
                            case 2:
                                consolNome = elencoConsonanti[0].ToString() + elencoVocali[0].ToString() + elencoVocali[1].ToString();
                                break;
                            default:
                                consolNome = elencoConsonanti[0].ToString() + elencoVocali[0].ToString() + elencoVocali[1].ToString();
                                break;
                        };
                        break;
                    case 0:
                        switch (elencoVocali.Count)
                        {
                            case 0:
                                consolNome = "XXX";
                                break;
                            case 1:
                                consolNome = elencoVocali[0].ToString() + "XX";
                                break;
                            case 2:
                                consolNome = elencoVocali[0].ToString() + elencoVocali[1].ToString() + "X";
                                break;
                            case 3:
                                consolNome = elencoVocali[0].ToString() + elencoVocali[1].ToString() + elencoVocali[2].ToString();
                                break;
                            default:
                                consolNome = elencoVocali[0].ToString() + elencoVocali[1].ToString() + elencoVocali[2].ToString();
                                break;
                        };
                        break;
                    default:
                        consolNome = elencoConsonanti[0].ToString() + elencoConsonanti[2].ToString() + elencoConsonanti[3].ToString();
                        break;
                }

                // Reaching this comparison means the surname letters already matched.
                if (cons_nom != consolNome)
                {
                    if (tipodichiarante == "T")
                    {
                        coderrore = "A36  | Codice fiscale rientrato titolare non coerente rispetto a nome";
                    }
                    else
                    {
                        if (tipodichiarante == "R")
                        {
                            coderrore = "A40  | Codice fiscale rientrato rappresentante legale non coerente rispetto a nome";
                        }
                        else if (tipodichiarante == "P")
                        {
                            coderrore = "A51  | Codice fiscale del soggetto che presenta la dichiarazione non coerente rispetto ai dati anagrafici dello stesso";
                        }
                        else
                        {
                            coderrore = "M80  | Codice fiscale del rappresentante legale non coerente rispetto a nome";
                        }
                    }

                    return false;
                }

                // Fills datanasciata with two candidate dates, one for each century the two-digit
                // year could belong to.
                DataNascitaSessoDaCodiceFiscale(codicefiscale, ref datanasciata, ref sesso_nasc);

                // The declared date is read as yyyyMMdd, so "19800512" becomes 12 May 1980.
                // Non-digit text or a date that does not exist throws, and the catch passes it on.
                datanascita_ = new DateTime(Convert.ToInt32(datanascita.Substring(0, 4)), Convert.ToInt32(datanascita.Substring(4, 2)), Convert.ToInt32(datanascita.Substring(6, 2)));
                // The declared date only has to equal one candidate. A code year of "80" yields
                // 1880 and 1980, so "19800512" passes when the month and day also agree.
                if (datanascita_ != datanasciata[0] && datanascita_ != datanasciata[1])
                {
                    if (tipodichiarante == "T")
                    {
                        coderrore = "A37  | Codice fiscale rientrato titolare non coerente rispetto a data di nascita";
                    }
                    else
                    {
                        if (tipodichiarante == "R")
                        {
                            coderrore = "A41  | Codice fiscale rientrato rappresentante legale non coerente rispetto a data di nascita";
                        }
                        else if (tipodichiarante == "P")
                        {
                            coderrore = "A51  | Codice fiscale del soggetto che presenta la dichiarazione non coerente rispetto ai dati anagrafici dello stesso";
                        }
                        else
                        {
                            coderrore = "M81  | Codice fiscale del rappresentante legale non coerente rispetto a data di nascita";
                        }
                    }

                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are rethrown rather than turned into false, so a caller sees parse
                // failures as exceptions.
                throw ex;
            }
            // Reached only when surname, name and birth date all agree with the code.
            return true;
        }

        /// <summary>
        /// Verifica la validità del codice fiscale o partita iva in base alla sua composizione e all'utente periferico
        /// </summary>
        /// <param name="codiceFiscalePartitaIva"></param>
        /// <param name="codUffForn"></param>
        /// <param name="tipoForn"></param>
        /// <param name="domiciliazione"></param>
        /// <returns></returns>
        public static bool CodiceFiscalePartitaIvaValida(string codiceFiscalePartitaIva, string codUffForn, string tipoForn, string domiciliazione)
        {
            // The unanchored pattern matches if any one of the first three characters is a digit;
            // such input takes the partita IVA path with isPiva true, and all other input takes
            // the codice fiscale path. Input shorter than three characters makes Substring throw.
            string regx = "[0-9]";
            Regex r = new Regex(regx);
            if (r.IsMatch(codiceFiscalePartitaIva.Substring(0, 3)))
            {
                // The identifier and the office code must both pass; the office rules depend on
                // which kind of identifier was found.
                return PartitaIvaValida(codiceFiscalePartitaIva) && UtentePerifericoValido(codUffForn, true, tipoForn, domiciliazione);
            }
            else
            {
                return CodiceFiscaleValido(codiceFiscalePartitaIva) && UtentePerifericoValido(codUffForn, false, tipoForn, domiciliazione);
            }
        }

        /// <summary>
        /// Verifica la validità del codice fiscale o partita iva in base alla sua composizione
        /// </summary>
        /// <param name="codiceFiscalePartitaIva"></param>
        /// <returns></returns>
        public static bool CodiceFiscalePartitaIvaValida(string codiceFiscalePartitaIva)
        {
            // Applied to a three-character piece, "[0-9]{3}" matches only when all three are
            // digits. So "AB1…" goes to the codice fiscale path here, but to the partita IVA path
            // in the four-argument overload.
            string regx = "[0-9]{3}";
            Regex r = new Regex(regx);
            if (r.IsMatch(codiceFiscalePartitaIva.Substring(0, 3)))
            {
                return PartitaIvaValida(codiceFiscalePartitaIva);
            }
            else
            {
                return CodiceFiscaleValido(codiceFiscalePartitaIva);
            }
        }

        public static bool CodiceFiscalePartitaIvaValida2(string codiceFiscalePartitaIva, string utentePeriferico)
        {
            // The office code check here does not depend on which kind of identifier the first
            // argument turned out to be.
            if (CodiceFiscalePartitaIvaValida(codiceFiscalePartitaIva) && UtentePerifericoValido2(utentePeriferico))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Metodo per controllare la validità di un codice fiscale
        /// </summary>
        /// <param name="codiceFiscale"></param>
        /// <returns></returns>
        public static bool CodiceFiscaleValido(string codiceFiscale)
        {
            // The lowercased copy is used for the shape checks; the checksum below works on an
            // uppercased copy of the original text instead.
            string codiceFiscale_ = "";
            string codiceFiscaleLow = codiceFiscale.ToLower();

            // A null code has already thrown at ToLower above, outside the try; a blank one
            // returns false here.
            if (codiceFiscale.Trim() == String.Empty)
                return false;

            // The length is tested without trimming, so a code with padding spaces fails.
            if (codiceFiscaleLow.Length != 16)
                return false;

            try
            {
                // In an omocodic code these letters replace digits, and each letter stands for its
                // index in the array: 'l' for 0 up to 'v' for 9. Positions 8 (month letter) and 11
                // are skipped, so 6, 7, 9, 10, 12, 13 and 14 are rewritten.
                char[] canOmocodiaChar = new char[] { 'l', 'm', 'n', 'p', 'q', 'r', 's', 't', 'u', 'v' };
                for (int i = 6; i < 15; i++)
                {
                    if (i == 8 || i == 11)
                        continue;
                    for (int j = 0; j < 10; j++)
                    {
                        if (codiceFiscaleLow[i] == canOmocodiaChar[j])
                        {
                            // j is an int, so concatenation writes it as its digit: 'l' at
                            // position 6 becomes "0".
                            codiceFiscaleLow = codiceFiscaleLow.Substring(0, i) + j + codiceFiscaleLow.Substring(i + 1, codiceFiscaleLow.Length - i - 1);
                        }
                    }
                }

                // cod gathers the positions that must be letters (0–5, 8, 11, 15) and num those
                // that must be digits after substitution (6–7, 9–10, 12–13).
                string cod = codiceFiscaleLow.Substring(0, 6) + codiceFiscaleLow.Substring(8, 1) + codiceFiscaleLow.Substring(11, 1) + codiceFiscaleLow.Substring(15);
                string num = codiceFiscaleLow.Substring(6, 2) + codiceFiscaleLow.Substring(9, 2) + codiceFiscaleLow.Substring(12, 2);

                for (int i = 0; i < cod.Length; i++)
                {
                    if (cod[i] < 'a' || cod[i] > 'z')
                        return false;
                }

                for (int i = 0; i < num.Length; i++)
                {
                    if (num[i] < '0' || num[i] > '9')
                        return false;
                }

                int somma1 = 0;
                int[] vett1 = { 1, 0, 5, 7, 9, 13, 15, 17, 19, 21, 2, 4, 18, 20, 11, 3, 6, 8, 12, 14, 16, 10, 22, 25, 24, 23 };
                int ind1 = 0;
                // The check letter is computed on the original characters, so omocodic letters
                // count as letters here, not as the digits they replaced.
                codiceFiscale_ = codiceFiscale.ToUpper();

                // Indices 0, 2, … 14, eight characters, are looked up in vett1. A letter indexes
                // from 'A' = 0 and a digit from '0' = 0, so '3' and 'D' read the same entry.
                for (int i = 0; i < 15; i += 2)
                {
                    ind1 = codiceFiscale_[i];
                    if (ind1 >= 65)
                        ind1 -= 65;
                    else
                        ind1 -= 48;
                    somma1 += vett1[ind1];
                }

                // Indices 1, 3 and 5 are letters by the shape check above and add their place in
                // the alphabet, 'A' = 0 to 'Z' = 25.
                for (int i = 1; i < 6; i += 2)
                {
                    somma1 += codiceFiscale_[i] - 65;
                }

                // Indices 7, 9 and 13 may hold a letter or a digit: a letter adds its alphabet
                // place and a digit adds its own value. Index 11 is always a letter.
                somma1 += codiceFiscale_[7] >= 'A' ? codiceFiscale_[7] - 65 : int.Parse(codiceFiscale_[7].ToString());
                somma1 += codiceFiscale_[9] >= 'A' ? codiceFiscale_[9] - 65 : int.Parse(codiceFiscale_[9].ToString());
                somma1 += codiceFiscale_[11] - 65;
                if (codiceFiscale_[13] >= 'A')
                {
                    somma1 += codiceFiscale_[13] - 65;
                }
                else
                {
                    somma1 += int.Parse(codiceFiscale_[13].ToString());
                }
                // The remainder names the expected check letter: a sum of 53 gives 53 % 26 = 1, so
                // index 15 must be 'B'.
                somma1 %= 26;

                if (somma1 == codiceFiscale_[15] - 65)
                    return true;

                return false;
            }
            catch
            {
                // Any exception inside the checks, such as a character outside the table range,
                // turns into false.
                return false;
            }
        }

        /// <summary>
        /// Metodo che ricava la data di nascita e sesso da codice fiscale
        /// </summary>
        /// <param name="codicefiscale"></param>
        /// <param name="datanascita"></param>
        /// <param name="sesso"></param>
        public static void DataNascitaSessoDaCodiceFiscale(string codicefiscale, ref DateTime[] datanascita, ref string sesso)
        {
            // Uppercasing first lets a lowercase code decode the same way.
            codicefiscale = codicefiscale.ToUpper();
            // In an omocodic code the letters L to V stand for the digits 0 to 9 of the date.
            foreach (int i in new int[] { 6, 7, 9, 10 })
            {
                // Only the year and day positions are rewritten, so "8L" at positions 6–7 becomes
                // "80".
                int cifra = "LMNPQRSTUV".IndexOf(codicefiscale[i]);
                if (cifra >= 0)
                    codicefiscale = codicefiscale.Substring(0, i) + cifra + codicefiscale.Substring(i + 1);
            }

            string consCod = codicefiscale.Substring(0, 3);
            string consNom = codicefiscale.Substring(3, 3);
            DateTime data = DateTime.MinValue;
            DateTime data1 = DateTime.MinValue;

            // Positions 6–7 must be two digits here, once substituted; int.Parse throws otherwise.
            int aa = int.Parse(codicefiscale.Substring(6, 2));
            string annoN = string.Empty;
            string annoN1 = string.Empty;
            // Each two-digit year yields two candidate centuries: 00–23 gives 19xx and 20xx, and
            // 24–99 gives 18xx and 19xx. "80" gives 1880 and 1980; "05" gives 1905 and 2005.
            if (aa >= 0 && aa <= 23)
            { annoN = "19" + codicefiscale.Substring(6, 2); annoN1 = "20" + codicefiscale.Substring(6, 2); }
            else
            { annoN = "18" + codicefiscale.Substring(6, 2); annoN1 = "19" + codicefiscale.Substring(6, 2); }
            // The month is the letter at position 8 and the day is positions 9–10; the comune part
            // at 11–14 is not decoded here.
            string mm = codicefiscale.Substring(8, 1);
            string gg = codicefiscale.Substring(9, 2);
            string bb = codicefiscale.Substring(11, 4);

            // The twelve listed letters map to months 1–12. Any other letter stays as it is, and
            // the int.Parse of mm below then throws out of the method, since the catch blocks
            // parse it too.
            if (mm == "A") mm = "1";
            if (mm == "B") mm = "2";
            if (mm == "C") mm = "3";
            if (mm == "D") mm = "4";
            if (mm == "E") mm = "5";
            if (mm == "H") mm = "6";
            if (mm == "L") mm = "7";
            if (mm == "M") mm = "8";
            if (mm == "P") mm = "9";
            if (mm == "R") mm = "10";
            if (mm == "S") mm = "11";
            if (mm == "T") mm = "12";

            // A day above 40 marks a female code and has 40 taken off, so "52" means female, day
            // 12. A non-numeric day makes int.Parse throw.
            sesso = "M";
            if (int.Parse(gg) > 40)
            {
                sesso = "F";
                // Each candidate tries its own year first and falls back to the other year if that
                // date does not exist. With year "00" and 29 February, 1900 fails, so both
                // candidates become 29 February 2000. A date that is invalid in both years throws
                // from the catch.
                try { data = new DateTime(int.Parse(annoN), int.Parse(mm), int.Parse(gg) - 40); } catch { data = new DateTime(int.Parse(annoN1), int.Parse(mm), int.Parse(gg) - 40); }
                try { data1 = new DateTime(int.Parse(annoN1), int.Parse(mm), int.Parse(gg) - 40); } catch { data1 = new DateTime(int.Parse(annoN), int.Parse(mm), int.Parse(gg) - 40); }
            }
            else
            {
                try { data = new DateTime(int.Parse(annoN), int.Parse(mm), int.Parse(gg)); } catch { data = new DateTime(int.Parse(annoN1), int.Parse(mm), int.Parse(gg)); }
                try { data1 = new DateTime(int.Parse(annoN1), int.Parse(mm), int.Parse(gg)); } catch { data1 = new DateTime(int.Parse(annoN), int.Parse(mm), int.Parse(gg)); }
            }
            // The dates are written into the caller's array, which must have at least two
            // elements; CodiceFiscaleCongruo passes one with exactly two.
            datanascita[0] = data;
            datanascita[1] = data1;
        }

        /// <summary>
        /// Metodo per la verifica che il luogo di nascita sia congruo rispetto ai dati di nascita nel codice fiscale
        /// </summary>
        /// <param name="codicefiscale"></param>
        /// <param name="comunenascitaBelf"></param>
        /// <param name="provincianascita"></param>
        /// <returns></returns>
        public static bool LuogoNascitaCongruo(string codicefiscale, string comunenascitaBelf, string provincianascita, string statonascita, ref XDocument xmlComuni, ref string coderrore)
        {
            string codice = "";
            try
            {
                // Only "ITALIA", after trimming and uppercasing, leads to the lookup; any other
                // country returns true without checking the code. A null country throws, and the
                // catch rethrows it.
                if (statonascita.Trim().ToUpper() != "ITALIA")
                {
                    return true;
                }
                // Positions 11–14 of the code hold the comune code that is looked up.
                codice = codicefiscale.Substring(11, 4).ToUpper();
                // The document must have a COMUNI root whose COMUNE children each hold CODCOMUNE
                // and CODPROVINCIA. A missing element throws NullReferenceException, which is
                // rethrown.
                foreach (var el in xmlComuni.Element("COMUNI").Elements("COMUNE"))
                {
                    // If no entry matches, the loop ends and the method returns true.
                    if (el.Element("CODCOMUNE").Value.Trim().ToUpper() == codice)
                    {
                        // The declared comune is compared with the matched entry's code, which
                        // equals the code taken from positions 11–14. The province is checked only
                        // after the comune agrees.
                        if (comunenascitaBelf.Trim().ToUpper() != el.Element("CODCOMUNE").Value.Trim().ToUpper())
                        {
                            coderrore = "M102 | WARNING - Comune di Nascita del rappresentante legale non coerente rispetto al Codice Fiscale";
                            return false;
                        }
                        if (provincianascita.Trim().ToUpper() != el.Element("CODPROVINCIA").Value.Trim().ToUpper())
                        {
                            coderrore = "M103 | WARNING - Provincia di Nascita del rappresentante legale non coerente rispetto al Codice Fiscale";
                            return false;
                        }
                        // Only the first entry with a matching code is checked.
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return true;
        }

        /// <summary>
        /// Verifica la validità di una partita IVA
        /// </summary>
        /// <param name="partitaIva"></param>
        /// <returns></returns>
        public static bool PartitaIvaValida(string partitaIva)
        {
            long partitaIvaLong;
            // After trimming, the text must be exactly 11 characters and parse as a long. Only
            // length and numeric form are tested, so "01234567890" passes.
            if ((partitaIva.Trim().Length != 11) || !long.TryParse(partitaIva.Trim(), out partitaIvaLong))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Verifica la validità di una stringa di controllo
        /// </summary>
        /// <param name="stringa"></param>
        /// <returns></returns>
        public static bool StringaValida(string stringa)
        {
            // A failed check clears retVal but does not stop the method, so every field is checked
            // and the result is false if any check fails.
            bool retVal = true;
            int startLength = 32;
            int endLength = 32;
            int startPos = 0;
            string cf = String.Empty;
            string year = string.Empty;
            string month1 = string.Empty;
            string flag = string.Empty;
            string dich = string.Empty;
            string tipod = string.Empty;
            int n;
            // Only the keys 1, 2 and 4 are used, as the allowed values of the character at
            // position 18.
            Hashtable tipoDichiarazioni = new Hashtable();
            tipoDichiarazioni.Add(1, "ICRIC");
            tipoDichiarazioni.Add(2, "ICLAV");
            tipoDichiarazioni.Add(4, "ACCAPS");

            // Both lengths are 32, so the string must be exactly 32 characters; a null string
            // throws here.
            if (stringa.Length != startLength && stringa.Length != endLength)
                return false;

            int ele3prec = int.TryParse(stringa.Substring(16, 1), out n) ? n : 0;

            bool AA_Data2014 = false;
            // Characters 0–15 must form a valid codice fiscale.
            cf = stringa.Substring(startPos, 16);
            if (!CodiceFiscaleValido(cf))
            {
                retVal = false;
            }
            startPos += 16;

            // The character at 28 followed by the one at 16 is read as a two-digit number, and
            // 2000 plus that number must equal the year fixed in the code.
            year = stringa.Substring(startPos, 1);
            {
                int diff = 0;
                if (AA_Data2014)
                    diff--;
                string year2 = stringa.Substring(28, 1);
                if ((!int.TryParse(year, out n)) || ((int.Parse(year2 + year) + 2000) != 2025))
                {
                    retVal = false;
                }
            }

            startPos += 1;

            // The character at position 17 must be a digit from 1 to 3.
            month1 = stringa.Substring(startPos, 1);
            if ((!int.TryParse(month1, out n)) || (int.Parse(month1) < 1 | int.Parse(month1) > 3))
            {
                retVal = false;
            }
            startPos += 1;

            // The character at position 18 must be 1, 2 or 4, the keys of tipoDichiarazioni.
            flag = stringa.Substring(startPos, 1);
            if ((!int.TryParse(flag, out n)) || (!tipoDichiarazioni.Contains(int.Parse(flag))))
            {
                retVal = false;
            }
            startPos += 1;

            // The character at position 19 must be 0, 1 or 2.
            dich = stringa.Substring(startPos, 1);
            if ((!int.TryParse(dich, out n)) || (int.Parse(dich) < 0 | int.Parse(dich) > 2))
            {
                retVal = false;
            }
            startPos += 1;

            // The character at position 20 must be a digit from 0 to 4.
            tipod = stringa.Substring(startPos, 1);
            if ((!int.TryParse(tipod, out n)) || (int.Parse(tipod) < 0 | int.Parse(tipod) > 4))
            {
                retVal = false;
            }
            startPos += 1;

            // Position 29 holds the check letter, which is computed over characters 15–28.
            // Characters 21–27 are tested only through that step, where each of them must be a
            // digit.
            startPos = 29;
            // The check character must be right as well as every check above.
            retVal = retVal && VerificaControCodiceAfter2015(startPos, stringa);
            return retVal;
        }

        public static bool StringaValidaCampagnaDichResp(string stringa)
        {
            // The default is true. Only a 32-character string whose last two characters parse to
            // 1, such as "01", returns false; null, empty or other-length input returns true.
            bool retVal = true;
            int startLength = 32;
            if (!String.IsNullOrEmpty(stringa) && stringa.Length == startLength)
            {
                int index = -1;
                if (int.TryParse(stringa.Substring(30, 2), out index))
                {
                    if (index == 1)
                    {
                        return false;
                    }
                }
            }
            return retVal;
        }

        public static bool UtentePerifericoValido(string codUffForn, bool isPiva, string tipoForn, string domiciliazione)
        {
            // The supplier type is compared after trimming and uppercasing, so " caf" counts as
            // CAF; a null value throws.
            if (tipoForn.ToUpper().Trim() != "CAF" && tipoForn.ToUpper().Trim() != "LPR")
                return false;

            // The domicile flag must be exactly "1" or "2", with no trimming.
            if (domiciliazione != "1" && domiciliazione != "2")
                return false;

            string regx;
            Regex r;
            Match match;
            switch (tipoForn.ToUpper().Trim())
            {
                case "CAF":
                    // The pattern is not anchored, so any three consecutive digits anywhere pass:
                    // both "123" and "A0001" match.
                    regx = "[0-9]{3}";
                    r = new Regex(regx);
                    match = r.Match(codUffForn);
                    if (!match.Success)
                        return false;
                    // For a partita IVA, flag "1" requires exactly "000" and flag "2" requires
                    // anything else. ("123", "2") passes and ("000", "2") fails.
                    if (isPiva)
                    {
                        if (domiciliazione == "1" && codUffForn != "000")
                            return false;
                        if (domiciliazione == "2" && codUffForn == "000")
                            return false;
                    }
                    else
                    {
                        // For a codice fiscale, flag "2" requires exactly "000", and flag "1"
                        // accepts any code that passed the pattern.
                        if (domiciliazione != "1" && codUffForn != "000")
                            return false;
                    }
                    break;

                case "LPR":
                    // Passes if any digit from 1 to 8 appears anywhere in the code, so "3" passes
                    // and "09" fails.
                    regx = "[1-8]{1}";
                    r = new Regex(regx);
                    match = r.Match(codUffForn);
                    if (!match.Success)
                        return false;
                    // The LPR type is allowed only with domicile flag "1".
                    if (domiciliazione != "1")
                        return false;
                    break;
            }

            return true;
        }

        public static bool UtentePerifericoValido_old(string utentePeriferico, bool lpr)
        {
            // When lpr is false, the trimmed code must have at most three characters and parse as
            // a long; "12" passes and an empty code fails because TryParse rejects it.
            if (!lpr)
            {
                long ctrlUtentePeriferico = 0;
                if (utentePeriferico.Trim().Length > 3 || !long.TryParse(utentePeriferico.Trim(), out ctrlUtentePeriferico))
                {
                    return false;
                }
            }
            else
            {
                // When lpr is true, the code itself must read "LPR", ignoring case and surrounding
                // spaces.
                if (utentePeriferico.Trim().ToUpper() != "LPR")
                {
                    return false;
                }
            }
            return true;
        }

        public static bool UtentePerifericoValido2(string utentePeriferico)
        {
            // The trimmed code must be exactly three characters and be either "LPR" in any case or
            // a number: "007" and "lpr" pass, "AB1" fails.
            if (utentePeriferico.Trim().Length != 3)
            {
                return false;
            }
            else
            {
                long ctrlUtentePeriferico;
                if (utentePeriferico.Trim().ToUpper() != "LPR" && !long.TryParse(utentePeriferico.Trim(), out ctrlUtentePeriferico))
                {
                    return false;
                }
                return true;
            }
        }

        public static bool VerificaControCodiceAfter2015(int posizione, string stringa)
        {
            bool retVal = true;
            try
            {
                string appoCarattereControllo = string.Empty;

                // The two tables convert between the values 0–25 and the letters A–Z in both
                // directions.
                Hashtable tabCaratteri = new Hashtable();
                Hashtable tabCaratteriMapping = new Hashtable();
                tabCaratteri.Add(0, "A");
                tabCaratteri.Add(1, "B");
                tabCaratteri.Add(2, "C");
                tabCaratteri.Add(3, "D");
                tabCaratteri.Add(4, "E");
                tabCaratteri.Add(5, "F");
                tabCaratteri.Add(6, "G");
                tabCaratteri.Add(7, "H");
                tabCaratteri.Add(8, "I");
                tabCaratteri.Add(9, "J");
                tabCaratteri.Add(10, "K");
                tabCaratteri.Add(11, "L");
                tabCaratteri.Add(12, "M");
                tabCaratteri.Add(13, "N");
                tabCaratteri.Add(14, "O");
                tabCaratteri.Add(15, "P");
                tabCaratteri.Add(16, "Q");
                tabCaratteri.Add(17, "R");
                tabCaratteri.Add(18, "S");
                tabCaratteri.Add(19, "T");
                tabCaratteri.Add(20, "U");
                tabCaratteri.Add(21, "V");
                tabCaratteri.Add(22, "W");
                tabCaratteri.Add(23, "X");
                tabCaratteri.Add(24, "Y");
                tabCaratteri.Add(25, "Z");
                tabCaratteriMapping.Add('A', 0);
                tabCaratteriMapping.Add('B', 1);
                tabCaratteriMapping.Add('C', 2);
                tabCaratteriMapping.Add('D', 3);
                tabCaratteriMapping.Add('E', 4);
                tabCaratteriMapping.Add('F', 5);
                tabCaratteriMapping.Add('G', 6);
                tabCaratteriMapping.Add('H', 7);
                tabCaratteriMapping.Add('I', 8);
                tabCaratteriMapping.Add('J', 9);
                tabCaratteriMapping.Add('K', 10);
                tabCaratteriMapping.Add('L', 11);
                tabCaratteriMapping.Add('M', 12);
                tabCaratteriMapping.Add('N', 13);
                tabCaratteriMapping.Add('O', 14);
                tabCaratteriMapping.Add('P', 15);
                tabCaratteriMapping.Add('Q', 16);
                tabCaratteriMapping.Add('R', 17);
                tabCaratteriMapping.Add('S', 18);
                tabCaratteriMapping.Add('T', 19);
                tabCaratteriMapping.Add('U', 20);
                tabCaratteriMapping.Add('V', 21);
                tabCaratteriMapping.Add('W', 22);
                tabCaratteriMapping.Add('X', 23);
                tabCaratteriMapping.Add('Y', 24);
                tabCaratteriMapping.Add('Z', 25);

                // The letter at position 15 becomes 0–25. A character outside uppercase A–Z finds
                // no entry, and ToString on the null result throws, so the catch returns false.
                int carattereControlloInt = int.Parse(tabCaratteriMapping[stringa[15]].ToString());

                // Characters 16–28 must each be a single digit, or int.Parse throws and the catch
                // returns false.
                int carattere0 = int.Parse(stringa[16].ToString());
                int carattere1 = int.Parse(stringa[17].ToString());
                int carattere2 = int.Parse(stringa[18].ToString());
                int carattere3 = int.Parse(stringa[19].ToString());
                int carattere4 = int.Parse(stringa[20].ToString());
                int carattere5 = int.Parse(stringa[21].ToString());
                int carattere6 = int.Parse(stringa[22].ToString());
                int carattere7 = int.Parse(stringa[23].ToString());
                int carattere8 = int.Parse(stringa[24].ToString());
                int carattere9 = int.Parse(stringa[25].ToString());
                int carattere10 = int.Parse(stringa[26].ToString());
                int carattere11 = int.Parse(stringa[27].ToString());
                int carattere12 = int.Parse(stringa[28].ToString());

                // Each character is weighted by its position plus one: 16 for position 15 up to 29
                // for position 28.
                carattereControlloInt *= 16;
                carattere0 *= 17;
                carattere1 *= 18;
                carattere2 *= 19;
                carattere3 *= 20;
                carattere4 *= 21;
                carattere5 *= 22;
                carattere6 *= 23;
                carattere7 *= 24;
                carattere8 *= 25;
                carattere9 *= 26;
                carattere10 *= 27;
                carattere11 *= 28;
                carattere12 *= 29;

                // For 'B' at position 15 and "1" at positions 16–28, the sum is 16 + (17 + … + 29)
                // = 16 + 299 = 315. Since 315 % 26 = 3, the expected letter is "D".
                int resto = (carattereControlloInt + carattere0 + carattere1 + carattere2 + carattere3 + carattere4 + carattere5 + carattere6 + carattere7 + carattere8 + carattere9 + carattere10 + carattere11 + carattere12) % 26;

                string carattereCalcolato = tabCaratteri[resto].ToString();
                // posizione picks which character must equal the computed letter; StringaValida
                // passes 29. A string too short for the indexes throws, and the catch returns
                // false.
                appoCarattereControllo = stringa.Substring(posizione, 1);
                if (appoCarattereControllo != carattereCalcolato)
                    retVal = false;
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }

        public static bool VerificaControCodiceBefore2015(int posizione, string stringa)
        {
            // Works like VerificaControCodiceAfter2015 but covers only positions 15–20, weighted
            // 16–21.
            bool retVal = true;
            try
            {
                string appoCarattereControllo = string.Empty;

                Hashtable tabCaratteri = new Hashtable();
                Hashtable tabCaratteriMapping = new Hashtable();
                tabCaratteri.Add(0, "A");
                tabCaratteri.Add(1, "B");
                tabCaratteri.Add(2, "C");
                tabCaratteri.Add(3, "D");
                tabCaratteri.Add(4, "E");
                tabCaratteri.Add(5, "F");
                tabCaratteri.Add(6, "G");
                tabCaratteri.Add(7, "H");
                tabCaratteri.Add(8, "I");
                tabCaratteri.Add(9, "J");
                tabCaratteri.Add(10, "K");
                tabCaratteri.Add(11, "L");
                tabCaratteri.Add(12, "M");
                tabCaratteri.Add(13, "N");
                tabCaratteri.Add(14, "O");
                tabCaratteri.Add(15, "P");
                tabCaratteri.Add(16, "Q");
                tabCaratteri.Add(17, "R");
                tabCaratteri.Add(18, "S");
                tabCaratteri.Add(19, "T");
                tabCaratteri.Add(20, "U");
                tabCaratteri.Add(21, "V");
                tabCaratteri.Add(22, "W");
                tabCaratteri.Add(23, "X");
                tabCaratteri.Add(24, "Y");
                tabCaratteri.Add(25, "Z");
                tabCaratteriMapping.Add('A', 0);
                tabCaratteriMapping.Add('B', 1);
                tabCaratteriMapping.Add('C', 2);
                tabCaratteriMapping.Add('D', 3);
                tabCaratteriMapping.Add('E', 4);
                tabCaratteriMapping.Add('F', 5);
                tabCaratteriMapping.Add('G', 6);
                tabCaratteriMapping.Add('H', 7);
                tabCaratteriMapping.Add('I', 8);
                tabCaratteriMapping.Add('J', 9);
                tabCaratteriMapping.Add('K', 10);
                tabCaratteriMapping.Add('L', 11);
                tabCaratteriMapping.Add('M', 12);
                tabCaratteriMapping.Add('N', 13);
                tabCaratteriMapping.Add('O', 14);
                tabCaratteriMapping.Add('P', 15);
                tabCaratteriMapping.Add('Q', 16);
                tabCaratteriMapping.Add('R', 17);
                tabCaratteriMapping.Add('S', 18);
                tabCaratteriMapping.Add('T', 19);
                tabCaratteriMapping.Add('U', 20);
                tabCaratteriMapping.Add('V', 21);
                tabCaratteriMapping.Add('W', 22);
                tabCaratteriMapping.Add('X', 23);
                tabCaratteriMapping.Add('Y', 24);
                tabCaratteriMapping.Add('Z', 25);

                int carattereControlloInt = int.Parse(tabCaratteriMapping[stringa[15]].ToString());

                int carattere0 = int.Parse(stringa[16].ToString());
                int carattere1 = int.Parse(stringa[17].ToString());
                int carattere2 = int.Parse(stringa[18].ToString());
                int carattere3 = int.Parse(stringa[19].ToString());
                int carattere4 = int.Parse(stringa[20].ToString());

                carattereControlloInt *= 16;
                carattere0 *= 17;
                carattere1 *= 18;
                carattere2 *= 19;
                carattere3 *= 20;
                carattere4 *= 21;

                // For 'A' at position 15 and "1" at positions 16–20, the sum is 17 + 18 + 19 + 20
                // + 21 = 95. Since 95 % 26 = 17, the expected letter is "R".
                int resto = (carattereControlloInt + carattere0 + carattere1 + carattere2 + carattere3 + carattere4) % 26;

                string carattereCalcolato = tabCaratteri[resto].ToString();
                appoCarattereControllo = stringa.Substring(posizione, 1);
                if (appoCarattereControllo != carattereCalcolato)
                    retVal = false;
            }
            catch
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Metodo per il calcolo delle consonanti
        /// </summary>
        /// <param name="stringa"></param>
        /// <param name="elencoConsonanti"></param>
        /// <param name="elencoVocali"></param>
        /// <returns></returns>
        private static int CalcolaNumeroConsonanti(string stringa, ref Hashtable elencoConsonanti, ref Hashtable elencoVocali)
        {
            // The vowel table is keyed by char, so Contains below tests each character directly.
            Hashtable elencoVocaliControllo = new Hashtable();

            // Clearing both tables lets CodiceFiscaleCongruo reuse them for the name after the
            // surname, with no surname letters left over.
            elencoConsonanti.Clear();
            elencoVocali.Clear();

            elencoVocaliControllo.Add('A', "A");
            elencoVocaliControllo.Add('E', "E");
            elencoVocaliControllo.Add('I', "I");
            elencoVocaliControllo.Add('O', "O");
            elencoVocaliControllo.Add('U', "U");

            int contaConsonanti = 0;
            int contaVocali = 0;

            // Decomposed, an accented letter is its plain letter followed by the accent mark.
            stringa = stringa.ToUpper().Normalize(System.Text.NormalizationForm.FormD);
            // The letter order is kept: each letter gets the next index in its own table, which
            // the callers rely on when picking first, second or third.
            for (int i = 0; i < stringa.Length; i++)
            {
                // Only letters count: accent marks, hyphens and digits are skipped. Any letter not
                // in A,E,I,O,U counts as a consonant.
                if (!char.IsLetter(stringa[i]))
                    continue;
                if (!elencoVocaliControllo.Contains(stringa[i]))
                {
                    elencoConsonanti.Add(contaConsonanti, Convert.ToString(stringa[i]));
                    contaConsonanti++;
                }
                else
                {
                    elencoVocali.Add(contaVocali, Convert.ToString(stringa[i]));
                    contaVocali++;
                }
            }
            // Returns only the consonant count; callers read the number of vowels from
            // elencoVocali.Count.
            return contaConsonanti;
        }
    }
}
