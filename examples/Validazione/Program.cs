using System;
using System.IO;
using ValidazioneDichRespInvCiv;

namespace Validazione
{
    /// <summary>
    /// Validazione &lt;folder&gt;: validates every .xml package of the folder, as the program did,
    /// then prints each report written under Controllo\Esito.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Uso: Validazione <cartella>");
                return 1;
            }

            new ValidatoreDichiarazioni(Path.GetFullPath(args[0])).Valida();

            foreach (string esito in Directory.GetFiles(Path.Combine(args[0], "Controllo", "Esito"), "*.txt"))
            {
                Console.WriteLine("== " + Path.GetFileName(esito));
                Console.WriteLine(File.ReadAllText(esito));
            }
            return 0;
        }
    }
}
