/*
 * Holds print settings as public fields and comma-separated strings that are split on demand, tied
 * to the owning form passed in at construction.
 */
using SysKobo.Forms;
using System;
using System.Windows.Forms;

namespace OfficeWorker
{
	public class PrintInfo
	{
		public int nPdf;

		public int nSheet = 1;

		public int nSList;

		public int nGList;

		public int nPrint;

		public int nMatome;

		public int nProtect = 1;

		public int nPreview;

		public int vSheet;

		public int nOReplace;

		public int nBusu = 1;

		public string strTopAdrs = string.Empty;

		public string strPName = string.Empty;

		public string strPaperSize = string.Empty;

		public string strOptions = string.Empty;

		public string strListRow = string.Empty;

		public bool bTopMost;

		public bool bBlankPrinting;

		public SysKobo.Forms.formBase Owner;

		private DataGridView dgv;

		public PrintInfo(formBase f)
		{
			Owner = f;
		}

		/// <summary>
		/// Splits on commas without trimming, so an empty strOptions yields one empty entry and
		/// "a,,b" yields three entries.
		/// </summary>
		public string[] OptionsSplit()
		{
			return strOptions.Split(',');
		}

		public string[] ListRowSplit()
		{
			return strListRow.Split(',');
		}

		public void SetDataGridView(DataGridView dataGridView)
		{
			dgv = dataGridView;
		}

		/// <summary>
		/// A newly created PrintDocument starts on the system default printer, so its printer name
		/// is returned.
		/// </summary>
		public string GtDefPrinterName()
		{
			return new System.Drawing.Printing.PrintDocument().PrinterSettings.PrinterName;
		}
	}
}
