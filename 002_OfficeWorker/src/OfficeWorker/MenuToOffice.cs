/*
 * Holds the print settings for a menu entry and applies them to Word. SetGlobalParam copies a
 * settings row into PrintInfo and resolves the printer name, turning placeholder tokens into real
 * printer names given earlier through PrinterRep. SetWordActivePrinter then switches Word to that
 * printer, or back to the default held in strDefaultPrinter. GetActivePrinter builds a
 * name-on-port string from the per-user printer registry entries.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using Microsoft.Office.Interop.Word;
using Microsoft.Win32;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace OfficeWorker
{
	public class MenuToOffice
	{
		/// <summary>
		/// Real printer names for the four placeholder tokens, by position: double-sided, label,
		/// user 1 and user 2.
		/// </summary>
		private string[] strPrinterRep;

		public WordControl _wordControl;

		public ExcelControl _excelControl;

		public PrintInfo _printInfo;

		public static string strNO = "@@NO@@";

		public static string strPrinterRep1 = "@@両面@@";

		public static string strPrinterRep2 = "@@ラベル@@";

		public static string strPrinterRep3 = "@@ユーザー１@@";

		public static string strPrinterRep4 = "@@ユーザー２@@";

		public static string strUNAME = "SuccessionMenu";

		public static string strUserName = "ユーザー名称";

		private string _strPName = string.Empty;

		private string _strDefaultPrinter = string.Empty;

		public string strPName
		{
			get
			{
				return _strPName;
			}
			set
			{
				_strPName = value;
			}
		}

		public string strDefaultPrinter
		{
			get
			{
				return _strDefaultPrinter;
			}
			set
			{
				_strDefaultPrinter = value;
			}
		}

		public MenuToOffice(formBase f)
		{
			_printInfo = new PrintInfo(f);
			_wordControl = new WordControl(ref _printInfo);
			_excelControl = new ExcelControl(ref _printInfo);
		}

		public void SetBlankPrinting(bool b)
		{
			_printInfo.bBlankPrinting = b;
		}

		/// <summary>
		/// Copies the names in order; SetGlobalParam reads positions 0 to 3, so this call must come
		/// first with enough names for each token that can occur.
		/// </summary>
		public void PrinterRep(params string[] values)
		{
			strPrinterRep = new string[values.Length];
			for (int i = 0; i < values.Length; i++)
			{
				strPrinterRep[i] = values[i];
			}
		}

		/// <summary>
		/// Every column read here must exist in the row, or the lookup throws.
		/// </summary>
		public void SetGlobalParam(DataRow dr)
		{
			_printInfo.nPdf = Tool.atoi(dr["TOPDF"].ToString());
			_printInfo.strListRow = dr["LISTROW"].ToString();
			_printInfo.nSList = Tool.atoi(dr["SLIST"].ToString());
			_printInfo.nGList = Tool.atoi(dr["GLIST"].ToString());
			_printInfo.nSheet = Tool.Max(Tool.atoi(dr["SHEET"].ToString()), 1);
			_printInfo.nPrint = Tool.atoi(dr["PRINT"].ToString());
			_printInfo.nOReplace = Tool.atoi(dr["oreplace"].ToString());
			_printInfo.nPreview = Tool.atoi(dr["PREVIEW"].ToString());
			_printInfo.vSheet = Tool.atoi(dr["VSHEET"].ToString());
			_printInfo.nMatome = Tool.atoi(dr["MATOME"].ToString());
			_printInfo.nProtect = Tool.atoi(dr["PROTECT"].ToString());
			_printInfo.nBusu = Tool.Max(Tool.atoi(dr["BUSU"].ToString()), 1);
			_printInfo.strTopAdrs = dr["TOPADRS"].ToString();
			_printInfo.strOptions = dr["OPTIONS"].ToString();
			_printInfo.strPaperSize = dr["psize"].ToString();
			_printInfo.bTopMost = Tool.atoi(dr["topmost"].ToString()) != 0;
			// Only when no printer name is set yet is one read from the INI section
			// SuccessionMenu, with the PNAME value serving as both key and fallback.
			if (string.IsNullOrEmpty(_printInfo.strPName))
			{
				using (IniFileHandler iniFileHandler = new IniFileHandler())
				{
					_printInfo.strPName = iniFileHandler.GetIniString(strUNAME, dr["PNAME"].ToString(), dr["PNAME"].ToString());
				}
			}
			// A name equal to a placeholder token is replaced by the matching PrinterRep entry; a
			// null entry falls through to the default printer below.
			if (_printInfo.strPName == strPrinterRep1)
			{
				_printInfo.strPName = strPrinterRep[0];
			}
			if (_printInfo.strPName == strPrinterRep2)
			{
				_printInfo.strPName = strPrinterRep[1];
			}
			if (_printInfo.strPName == strPrinterRep3)
			{
				_printInfo.strPName = strPrinterRep[2];
			}
			if (_printInfo.strPName == strPrinterRep4)
			{
				_printInfo.strPName = strPrinterRep[3];
			}
			if (string.IsNullOrEmpty(_printInfo.strPName))
			{
				_printInfo.strPName = _printInfo.GtDefPrinterName();
			}
		}

		private bool IsDefaultPrinter(string printerName)
		{
			if (!(strDefaultPrinter == printerName))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// With bDefault, switches Word to strDefaultPrinter unless the configured printer already
		/// is that default; otherwise switches to the configured printer only when it is set and
		/// differs from the default. strDefaultPrinter must be set by the caller for these
		/// comparisons to work.
		/// </summary>
		public void SetWordActivePrinter(object sender, _Application oWord, bool bDefault = false)
		{
			try
			{
				if (bDefault)
				{
					if (!IsDefaultPrinter(_printInfo.strPName))
					{
						oWord.ActivePrinter = _strDefaultPrinter;
					}
				}
				else if (!string.IsNullOrEmpty(_printInfo.strPName) && !IsDefaultPrinter(_printInfo.strPName))
				{
					oWord.ActivePrinter = _printInfo.strPName;
				}
			}
			catch (Exception ex)
			{
				// A printer name that Word rejects is reported together with the exception text
				// rather than thrown.
				errinfo.MsgShow(sender as formBase, $"{_printInfo.strPName} のプリンタが未登録です。{Environment.NewLine}{Environment.NewLine}{ex}");
			}
		}

		/// <summary>
		/// Resolves and caches the printer name from strPName, PrintInfo or the system default,
		/// then returns "name on port" from the Devices registry value, or defPrinter when none is
		/// found.
		/// </summary>
		public string GetActivePrinter(string defPrinter)
		{
			if (string.IsNullOrEmpty(strPName))
			{
				if (string.IsNullOrEmpty(_printInfo.strPName))
				{
					strPName = new PrintDocument().PrinterSettings.PrinterName;
				}
				else
				{
					strPName = _printInfo.strPName;
				}
			}
			string result = defPrinter;
			object value;
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices\\"))
			{
				value = key.GetValue(strPName);
			}
			if (value != null)
			{
				string[] strDevice = ((string)value).Split(',');
				if (strDevice.Length > 1)
				{
					result = strPName + " on " + strDevice[1];
				}
			}
			return result;
		}
	}
}
