/*
 * Checks configuration, sets up the shared library and the main database connection, copies
 * personal files and removes the listed other applications, then picks the top-level form from the
 * command line. A DBBROWSER argument opens the MDI browser window. Too few arguments, or a zero
 * result from UsePublic.IsCommandLineArgs, go through FeliCa or password login and then the main
 * form. Any other arguments open the HR form directly.
 */
using DBBrowser.UForm;
using SecondaryUse.UForm;
using SysKobo;
using SysKobo.DBService;
using SysKobo.Stdlib;
using System;
using System.IO;
using System.Windows.Forms;
using UseDBAccess;
using Microsoft.Win32;

namespace SecondaryUse
{
    static class Program
    {
        /// <summary>
        /// Compared against the uppercased first argument, so an argument that contains this text
        /// in any case selects the browser window.
        /// </summary>
        const string strDBBROWSER = "DBBROWSER";

        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            if (!Tool.IsConfig())
                return;
            Tool.InitializeSysKobo();
            //DB_ARRAYプロパティのロードとMain_DATABASEへの接続の初期化
            bool bIsSQLite = bool.Parse(Tool.GetAppSettings("SQLite", "True", false));
            // The SQLite setting defaults to True; bool.Parse throws on any text other than true
            // or false, which ends startup here.
            dbsvex.InitMainDBMS(null, bIsSQLite, "", "");
            //個人ファイルへコピー
            UsePublic.PersonalCopy(true, true);
            //使わないアプリを消去 
            string[] taskKill = { "SimpleUse", "CustomUse", "MedicalUse", "MedicalOra", "VariousUse", "PatientReport", "DrugSearch", "SpecimenReagent" };
            UsePublic.UnInstrApp(taskKill);

            //プログラムからメニュー画面を呼び出す
            string[] cmd = System.Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the executable path at index 0, so cmd[1] is the first real
            // argument; "app.exe DbBrowser" gives length 2 and matches after ToUpper.
            if (cmd.Length > 1 && cmd[1].ToString().ToUpper().Contains(strDBBROWSER))
            {
                Sta.g_ACTION = cmd[1].ToString();
                Application.Run(new MDIParent1());
                return;
            }
            // Fewer than two real arguments (cmd.Length below 3) leads to login even when
            // IsCommandLineArgs returns nonzero.
            if (UsePublic.IsCommandLineArgs(cmd) == 0 || cmd.Length < 3)
            {
                // Cleared first so MainForm opens only if RunGo is set to true while the login
                // form runs.
                Sta.RunGo = false;
                bool isFeliCa = bool.Parse(Tool.GetAppSettings("FeliCa", "False", false));
                if (isFeliCa)
                    Application.Run(new FeliCa());
                else
                    Application.Run(new Login());
                // Runs after the login form's message loop ends, whether login succeeded or not.
                UsePublic.CreateLocalSQLIni();
                if (Sta.RunGo)
                    Application.Run(new MainForm());
            }
            else
                Application.Run(new MainHRForm());
        }

        static void Association()
        {
            string extension = ".zip2";
            // The executable path is quoted so a path with spaces stays one token; the shell
            // replaces %1 with the opened file.
            string shellOpenCmd = "\"" + Application.ExecutablePath + "\" %1";

            string progId = Application.ProductName;
            string fileTypeDesc = "MyApplication File";
        
            string shellVerb = "open";
            string shellVerbLabel = "MyApplicationで開く(&O)";

            string appIconPath = Application.ExecutablePath;
            int appIconResourceNumber = 0; //アイコンが一つのときのリソース番号

            // Any registry failure, such as no write access to HKEY_CLASSES_ROOT, is swallowed and
            // may leave a partial registration.
            try
            {
                //拡張子にプログラムIDを関連付け
                RegistryKey key = Registry.ClassesRoot.CreateSubKey(extension);
                key.SetValue(string.Empty, progId);
                key.Close();

                //プログラムID、ファイルタイプを設定
                key = Registry.ClassesRoot.CreateSubKey(progId);
                key.SetValue(string.Empty, fileTypeDesc);

                //右クリックメニューの動詞と表示名を設定
                key = key.CreateSubKey(@"shell\" + shellVerb);
                key.SetValue(string.Empty, shellVerbLabel);

                //右クリックメニュー実行時に起動するリンク先を設定
                key = key.CreateSubKey(@"command");
                key.SetValue(string.Empty, shellOpenCmd);
                key.Close();

                //アイコンの設定
                key = Registry.ClassesRoot.CreateSubKey(progId + @"\DefaultIcon");
                // The value takes the form path,index; index 0 is the first icon resource in the
                // executable.
                key.SetValue(string.Empty, appIconPath + @"," + appIconResourceNumber);
                key.Close();
            }
            catch { }
        }

        static void OpenInfoPath(string TargetPath)
        {
            string executablePath = TargetPath + @"\data.xml";
            try
            {
                // Opens the XML file with whatever program Windows associates with it and blocks
                // this thread until that program exits; any failure is ignored.
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(executablePath);
                // プロセスが終了するまで待機する
                p.WaitForExit();
            }
            catch { }
        }
    }
}
