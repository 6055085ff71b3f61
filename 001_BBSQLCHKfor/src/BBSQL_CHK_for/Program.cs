/*
 * Once the configuration check passes and the library is initialized, sets up the main database
 * service with the SQLite flag from app settings (default "True") and runs the monitoring window.
 */
using System;
using System.Windows.Forms;
using BBSQL_CHK_for.NET2;
using SysKobo.DBService;
using SysKobo.Stdlib;

namespace BBSQL_CHK_for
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
			if (!Tool.IsConfig())
				return;
			Tool.InitializeSysKobo();
			//DB_ARRAYプロパティのロードとMain_DATABASEへの接続の初期化
			bool bIsSQLite = bool.Parse(Tool.GetAppSettings("SQLite", "True", false));
			dbsvex.InitMainDBMS(null, bIsSQLite, "", "");
			//Oracleパフォーマンス監視ツール
			Application.Run(new frmMain());
		}
	}
}
