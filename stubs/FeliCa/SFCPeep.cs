// Stand-in for SFCPeep.exe, the program that reads a FeliCa card on the card reader.
// SecondaryUse's FeliCa login (FeliCa.cs, FeliCaPolling2) runs "@ExecutablePath@\Contents\FeliCa\SFCPeep.exe -i"
// in a loop and reads the first line of its output, "<kind>:<id>\r\n"; kind "ERR" means no card.
// There is no reader here: a card is on it while the file "card" beside this program
// (bin/Contents/FeliCa/card) exists; its first line is the card's IDm (16 hex digits). A test or run
// writes the file to place a card and deletes it to take the card off. The output is "IDm:<IDm>".
// Without a card it waits one polling period (1 s), as a reader does, then answers "ERR:no card".
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace SFCPeep
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (!args.Contains("-i"))
                return Answer("ERR", "usage: SFCPeep -i");
            // FeliCa.cs starts this program by a path written with '\'; Mono keeps it so in the location
            string dir = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location.Replace('\\', Path.DirectorySeparatorChar));
            string card = Path.Combine(dir, "card");
            if (!File.Exists(card))
            {
                Thread.Sleep(1000);
                return Answer("ERR", "no card");
            }
            string idm = File.ReadLines(card).FirstOrDefault()?.Trim().ToUpperInvariant() ?? string.Empty;
            if (idm.Length != 16 || !idm.All(Uri.IsHexDigit))
                return Answer("ERR", "bad IDm " + idm);
            return Answer("IDm", idm);
        }

        // FeliCa.cs cuts the line at "\r"
        static int Answer(string kind, string text)
        {
            Console.Write(kind + ":" + text + "\r\n");
            return kind == "ERR" ? 1 : 0;
        }
    }
}
