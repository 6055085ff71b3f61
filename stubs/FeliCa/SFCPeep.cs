// SFCPeep.exe (カードリーダーに置いた FeliCa カードを読むプログラム) の代わり。
// SecondaryUse の FeliCa ログイン (FeliCa.cs, FeliCaPolling2) は "@ExecutablePath@\Contents\FeliCa\SFCPeep.exe -i"
// を繰り返し実行し、出力の 1 行目 "<種類>:<id>\r\n" を読む。種類 "ERR" はカードなし。
// ここにリーダーはない: このプログラムの隣のファイル "card" (bin/Contents/FeliCa/card) がある間、
// カードが置かれている。その 1 行目がカードの IDm (16 桁の 16 進数)。テストや実行では、このファイルを
// 書いてカードを置き、消してカードを外す。出力は "IDm:<IDm>"。
// カードがなければ、リーダーと同じく 1 回のポーリング間隔 (1 秒) 待ってから "ERR:no card" と答える。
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
            // FeliCa.cs は '\' で書いたパスでこのプログラムを起動する。Mono は Location にもそのまま残す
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

        // FeliCa.cs は "\r" で行を切る
        static int Answer(string kind, string text)
        {
            Console.Write(kind + ":" + text + "\r\n");
            return kind == "ERR" ? 1 : 0;
        }
    }
}
