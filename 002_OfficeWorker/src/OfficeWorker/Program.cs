using System;
using System.Windows.Forms;
using SysKobo.Stdlib;

namespace OfficeWorker
{
	static class Program
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// OfficeWorker.exe 製品名 ファイル [パラメータ(;区切り)]（引数はフォームが読む）
		/// </summary>
		[STAThread]
		static void Main()
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			if (!Tool.IsConfig())
				return;
			Tool.InitializeSysKobo();
			Application.Run(new OfficeWorker());
		}
	}
}
