/*
 * Tracks Excel processes so that KillExcel ends only those started after InitList took its
 * snapshot of running Excel process ids and whose main window handle was passed to Add. Clear
 * forgets the handles but keeps the snapshot.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace OfficeWorker
{
	/// <summary>
	/// 帳票出力で起動した Excel の管理（残った Excel を終了させる）
	/// </summary>
	public class ProcessControl
	{
		private const string strExcel = "EXCEL";

		// 出力前から動いている Excel（終了させない）
		private List<int> lInitList = new List<int>();

		// 出力で起動した Excel のウィンドウ
		private List<nint> lHwnd = new List<nint>();

		public void InitList()
		{
			lInitList.Clear();
			foreach (Process p in Process.GetProcessesByName(strExcel))
			{
				lInitList.Add(p.Id);
			}
		}

		public void Add(nint Hwnd)
		{
			lHwnd.Add(Hwnd);
		}

		public void KillExcel()
		{
			foreach (Process p in Process.GetProcessesByName(strExcel))
			{
				// An Excel process is killed only if it was not in the snapshot and its main
				// window is registered.
				if (!lInitList.Contains(p.Id) && lHwnd.Contains(p.MainWindowHandle))
				{
					p.Kill();
				}
			}
		}

		public void Clear()
		{
			lHwnd.Clear();
		}
	}
}
