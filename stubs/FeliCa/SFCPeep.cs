// Stand-in for SFCPeep.exe, the program that reads a FeliCa card on the card reader.
// SecondaryUse's FeliCa login (FeliCa.cs, FeliCaPolling2) runs "@ExecutablePath@\Contents\FeliCa\SFCPeep.exe -i"
// in a loop and reads the first line of its output, "<kind>:<id>\r\n"; kind "ERR" means no card.
// There is no reader here: the card on it is the environment variable FELICA_IDM (the card's IDm,
// 16 hex digits), set by the test or run that starts SecondaryUse. The output is "IDm:<IDm>".
// Without a card it waits one polling period (1 s), as a reader does, then answers "ERR:no card".
using System;
using System.Linq;
using System.Threading;

namespace SFCPeep
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (!args.Contains("-i"))
                return Answer("ERR", "usage: SFCPeep -i");
            string idm = (Environment.GetEnvironmentVariable("FELICA_IDM") ?? string.Empty).Trim().ToUpperInvariant();
            if (idm.Length == 0)
            {
                Thread.Sleep(1000);
                return Answer("ERR", "no card");
            }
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
