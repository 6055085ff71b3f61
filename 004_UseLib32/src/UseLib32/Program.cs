/*
 * Initializes SysKobo, then runs Form32 while holding a named mutex, so only one instance runs per
 * set of non-file arguments.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.IO;

namespace UseLib32
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            SysKobo.Stdlib.Tool.InitializeSysKobo();
            string[] args = Environment.GetCommandLineArgs();
            string txt = string.Empty;
            for (int ii=0; ii<args.Length; ii++)
            {
                // The executable's own path normally exists and is skipped, so argument -a gives
                // the name UseLib32_-a.
                if (!File.Exists(args[ii]))
                {
                    txt += "_" + args[ii];
                }
            }
            {
                Mutex myMutex = new Mutex(false, "UseLib32" + txt);

                // A zero timeout means the call does not wait: if another instance holds this
                // name, exit at once.
                if (!myMutex.WaitOne(0, false))
                {
                    return; /* 2重起動を終了 */
                }
                Application.Run(new Form32());

                // Reached only after the form closes.
                myMutex.ReleaseMutex(); /* ミューテックスを解放された事を通知 */
            }
        }
    }
}
