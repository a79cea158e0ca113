// Stand-in for the phone: starts the real ElnoRa App and reads commands from standard input, so a
// session can be typed or scripted. Options: --directory <address of the gym directory>,
// --settings <file where the app's settings are kept>.
using System;

namespace ElnoRa.Phone
{
    static class Program
    {
        static int Main(string[] args)
        {
            string directory = null, settings = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--directory") directory = args[i + 1];
                else if (args[i] == "--settings") settings = args[i + 1];
                else { Console.Error.WriteLine("Opciones: --directory <dirección> --settings <archivo>"); return 2; }
            }
            using (var phone = Phone.Start(settings, directory))
            {
                Console.WriteLine(phone.Output());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    Console.WriteLine();
                    Console.WriteLine("> " + line.Trim());
                    try
                    {
                        Console.WriteLine(phone.Do(line));
                    }
                    catch (InvalidOperationException e)
                    {
                        Console.WriteLine(e.Message);
                    }
                }
            }
            return 0;
        }
    }
}
