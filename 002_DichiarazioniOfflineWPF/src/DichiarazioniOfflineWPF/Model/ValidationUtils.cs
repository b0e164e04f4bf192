/*
 * Checks whether a string parses as a 64-bit integer, returning false instead of throwing on any
 * parse failure.
 */
using System;

namespace DichiarazioniOfflineWPF.Model
{
    public class ValidationUtils
    {
        public static bool IsNumeric(string number)
        {
            try
            {
                long i = Int64.Parse(number);
                return true;
            }
            catch
            {
                return false;
            }            
        }
    }
}
