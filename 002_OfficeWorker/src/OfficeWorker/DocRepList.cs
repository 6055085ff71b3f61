/*
 * Collects name/text pairs from form controls, control tags and a patient data row into one list,
 * then writes them into Office documents. In Excel ranges the bare name is what gets searched; in
 * Word documents the search text is the name wrapped in ## marks. WordOut2 builds a Word document
 * from a template, replaces its placeholders, exports a PDF into the folder named by an app
 * setting and leaves Word showing it. Fill the list with SetRowData, AddList or GetControlData
 * before replacing; Clear empties it together with pc.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Office.Interop.Word;
using Microsoft.VisualBasic;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SysKobo;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;

namespace OfficeWorker
{
	public class DocRepList
	{
		public struct hoge
		{
			public string Name;

			public string Text;

			public int nParam;
		}

		public PrintInfo _printInfo;

		public WordControl _wordControl;

		public ExcelControl _excelControl;

		public ProcessControl pc;

		private string _strPName = string.Empty;

		public bool bBlankPrint;

		/// <summary>
		/// Placeholder entries shared by the AddList overloads and both replace methods, applied in
		/// list order; each AddList first removes an earlier entry of the same name, so the newest
		/// value wins and sits at the end of the list.
		/// </summary>
		protected List<hoge> hL_ = new List<hoge>();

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

		/// <summary>
		/// Leaves _printInfo, the Word and Excel helpers and pc null, so methods that use them fail
		/// after this constructor.
		/// </summary>
		public DocRepList()
		{
		}

		/// <summary>
		/// Builds the PrintInfo from the form first, because both helpers receive it by ref.
		/// </summary>
		public DocRepList(formBase f)
		{
			_printInfo = new PrintInfo(f);
			_wordControl = new WordControl(ref _printInfo);
			_excelControl = new ExcelControl(ref _printInfo);
			pc = new ProcessControl();
			pc.InitList();
		}

		public void Add(nint Hwnd)
		{
			pc.Add(Hwnd);
		}

		public void KillExcel()
		{
			pc.KillExcel();
		}

		public void Clear()
		{
			pc.Clear();
			hL_.Clear();
		}

		/// <summary>
		/// Walks the control tree depth-first, adding each control before its children; a negative
		/// nGroup keys entries by control name alone, any other value by "nGroup_Name", e.g. group
		/// 2 and textBox1 give "2_textBox1".
		/// </summary>
		public void GetControlData(int nGroup, Control c)
		{
			if (nGroup < 0)
			{
				foreach (Control control in c.Controls)
				{
					AddList(control);
					GetControlData(nGroup, control);
				}
				return;
			}
			foreach (Control control in c.Controls)
			{
				AddList(nGroup, control);
				GetControlData(nGroup, control);
			}
		}

		public string GetPDFFileName(string stFileName, string stOutPath, bool bType = false)
		{
			if (bType)
			{
				return _excelControl.GetPDFFileName(stFileName, stOutPath);
			}
			string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(stFileName);
			// The timestamp carries five fractional-second digits, and the patient number and user
			// name follow it, e.g. template "letter.docx" gives
			// "letter_<timestamp>_<patientno>_<user>.pdf".
			string strPdfName = string.Format("{0}_{1}_{2}_{3}.pdf", fileNameWithoutExtension, DateTime.Now.ToString("yyyyMMddHHmmssfffff"), Public.ps_patientno, Public.ps_user_name);
			return Path.Combine(Tool.PathReplace(stOutPath), strPdfName);
		}

		/// <summary>
		/// Resolves the printer name once and caches it in strPName: an existing own value first,
		/// then the PrintInfo value, then the system default printer.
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
			// CreateSubKey opens the per-user Devices key, creating it if absent; each value there
			// is named after a printer and holds comma-separated fields, the second being the
			// port.
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows NT\\CurrentVersion\\Devices\\"))
			{
				value = key.GetValue(strPName);
			}
			if (value != null)
			{
				string[] strDevice = ((string)value).Split(',');
				// E.g. a value "winspool,Ne01:" yields "<printer> on Ne01:"; with no value or no
				// second field, defPrinter comes back unchanged.
				if (strDevice.Length > 1)
				{
					result = strPName + " on " + strDevice[1];
				}
			}
			return result;
		}

		protected void WordToPDF(ref _Document tDoc, object oTemplate, string strAppSet)
		{
			object value = Type.Missing;
			// The PDF goes to the folder named by the strAppSet setting, with its file name built
			// from the template path.
			string strPdfFile = GetPDFFileName(oTemplate.ToString(), Tool.GetAppSettings(strAppSet, "", false));
			// Exports the whole document optimized for print, with markup, document properties,
			// IRM and bookmarks taken from Word bookmarks; the two zeros are the page range,
			// unused for a whole-document export.
			tDoc.ExportAsFixedFormat(strPdfFile, WdExportFormat.wdExportFormatPDF, false, WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange.wdExportAllDocument, 0, 0, WdExportItem.wdExportDocumentWithMarkup, true, true, WdExportCreateBookmarks.wdExportCreateWordBookmarks, true, true, false, ref value);
		}

		public void ReleaseComObject(Microsoft.Office.Interop.Excel.Application objApp, _Workbook objBook, _Worksheet objSheet)
		{
			_excelControl.ReleaseComObject(objApp, objBook, objSheet);
		}

		/// <summary>
		/// Entries with nParam 1 replace their name verbatim; others are wrapped in strHed and
		/// strFut, and bBlank empties every replacement so the placeholders vanish. An exception
		/// ends the loop silently, leaving later entries unreplaced.
		/// </summary>
		public void RangeReplace(ref Microsoft.Office.Interop.Excel.Range range, bool bBlank, string strHed = "", string strFut = "")
		{
			object oOldValue = "";
			object oNewValue = "";
			try
			{
				foreach (hoge item in hL_)
				{
					oOldValue = item.Name;
					if (item.nParam == 1)
					{
						oNewValue = item.Text;
					}
					else
					{
						oNewValue = strHed + item.Text + strFut;
					}
					if (bBlank)
					{
						oNewValue = string.Empty;
					}
					_excelControl.SearchReplace(ref range, oOldValue, oNewValue);
				}
			}
			catch
			{
			}
		}

		public void RangeReplace2(ref Microsoft.Office.Interop.Excel.Range range, string strName, string strText)
		{
			_excelControl.SearchReplace(ref range, strName, strText);
		}

		/// <summary>
		/// Same value rules as RangeReplace, but the search text is ##Name## and each section's
		/// range is searched on its own.
		/// </summary>
		public void SearchReplace(ref _Document oWord, bool bBlank, string strHed = "", string strFut = "")
		{
			object oOldValue = "";
			object oNewValue = "";
			object oMissing = Type.Missing;
			object oReplaceAll = WdReplace.wdReplaceAll;
			try
			{
				foreach (Section section in oWord.Sections)
				{
					Find find = section.Range.Find;
					foreach (hoge item in hL_)
					{
						oOldValue = string.Format("##{0}##", item.Name);
						if (item.nParam == 1)
						{
							oNewValue = item.Text;
						}
						else
						{
							oNewValue = strHed + item.Text + strFut;
						}
						if (bBlank)
						{
							oNewValue = string.Empty;
						}
						find.ClearFormatting();
						find.Text = oOldValue.ToString();
						find.Replacement.ClearFormatting();
						find.Replacement.Text = oNewValue.ToString();
						// The eleventh argument is the Replace parameter, set to replace every
						// match; all other arguments take Word's defaults.
						find.Execute(ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oMissing, ref oReplaceAll, ref oMissing, ref oMissing, ref oMissing, ref oMissing);
						Console.WriteLine("{0} {1}", oOldValue.ToString(), oNewValue.ToString());
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// An eight-character input is read as yyyyMMdd, any other as a general date, and empty
		/// input means today; unparsable input throws. The date is written in the Japanese
		/// calendar, and the era name (gg) is then swapped for its initial, e.g. 昭和 becomes S. kani
		/// chooses the slash form over the 年月日 form.
		/// </summary>
		public static string GetBirthday(string strDate, bool kani = false)
		{
			string[] strEraNames = new string[5] { "明治", "大正", "昭和", "平成", "令和" };
			string[] strEraMarks = new string[5] { "M", "T", "S", "H", "R" };
			CultureInfo cultureInfo = new CultureInfo("ja-JP", true);
			cultureInfo.DateTimeFormat.Calendar = new JapaneseCalendar();
			string text = strDate;
			if (string.IsNullOrEmpty(text))
			{
				text = ((!kani) ? $"{DateTime.Today.ToString("ggyy年MM月dd日", cultureInfo)}" : $"{DateTime.Today.ToString("ggyy/MM/dd", cultureInfo)}");
			}
			else
			{
				DateTime dateTime = ((text.Length != 8) ? DateTime.Parse(text) : DateTime.ParseExact(text, "yyyyMMdd", null));
				text = ((!kani) ? $"{dateTime.ToString("ggyy年MM月dd日", cultureInfo)}" : $"{dateTime.ToString("ggyy/MM/dd", cultureInfo)}");
			}
			for (int i = 0; i < strEraNames.Length; i++)
			{
				if (text.Contains(strEraNames[i]))
				{
					text = text.Replace(strEraNames[i], strEraMarks[i]);
					break;
				}
			}
			Console.WriteLine(text);
			return text;
		}

		/// <summary>
		/// Unlike GetBirthday, empty input returns empty rather than today, only general parsing is
		/// used, and the era initial replaces the era name only when bShort is set.
		/// </summary>
		protected string Wareki(string s, bool bShort = false)
		{
			string[] strEraNames = new string[5] { "明治", "大正", "昭和", "平成", "令和" };
			string[] strEraMarks = new string[5] { "M", "T", "S", "H", "R" };
			CultureInfo cultureInfo = new CultureInfo("ja-JP", true)
			{
				DateTimeFormat = 
				{
					Calendar = new JapaneseCalendar()
				}
			};
			string text = s;
			if (string.IsNullOrEmpty(text))
			{
				return string.Empty;
			}
			else
			{
				DateTime dateTime = DateTime.Parse(text);
				text = $"{dateTime.ToString("ggyy年MM月dd日", cultureInfo)}";
			}
			if (bShort)
			{
				for (int i = 0; i < strEraNames.Length; i++)
				{
					if (text.Contains(strEraNames[i]))
					{
						text = text.Replace(strEraNames[i], strEraMarks[i]);
						break;
					}
				}
			}
			Console.WriteLine(text);
			return text;
		}

		/// <summary>
		/// Age in whole years is the year difference, reduced by one when this year's birthday is
		/// still ahead; e.g. born in October with today in May gives the difference minus one.
		/// fType adds the 歳 suffix.
		/// </summary>
		private string CalBirthDay(string strbirthDay, bool fType)
		{
            if (strbirthDay == string.Empty)
            {
				return string.Empty;
            }
			DateTime dateTime = DateTime.Parse(strbirthDay);
			DateTime today = DateTime.Today;
			int nAge = today.Year - dateTime.Year;
			if (dateTime > today.AddYears(-nAge))
			{
				nAge--;
			}
			if (fType)
			{
				return string.Format("{0}歳", nAge);
			}
			return nAge.ToString();
		}

		public string ToHiragan(string strKana)
		{
			// 1041 is the Japanese locale; widening first turns half-width katakana into
			// full-width so the hiragana conversion can apply.
			string str = Strings.StrConv(strKana, VbStrConv.Wide, 1041);
			return Strings.StrConv(str, VbStrConv.Hiragana, 1041);
		}

		/// <summary>
		/// Adds every non-empty column under its upper-cased caption, then fixed keys for today's
		/// date and the patient fields; being added last, the fixed keys replace any column caption
		/// of the same name.
		/// </summary>
		public void SetRowData(DataRow dr)
		{
			if (dr == null)
			{
				return;
			}
			for (int i = 0; i < dr.Table.Columns.Count; i++)
			{
				if (Tool.IsNoEmpty(dr[i].ToString()))
				{
					AddList(dr.Table.Columns[i].Caption.ToUpper(), dr[i].ToString());
				}
			}
			AddList("日付", DateTime.Today.ToShortDateString());
			AddList("和暦日付", Wareki(DateTime.Today.ToShortDateString()));
			AddList("記号日付", Wareki(DateTime.Today.ToShortDateString(), bShort: true));
			// These lookups need the named columns in the row's table, and a missing column
			// throws.
			AddList("患者番号", dr["kanjyaid"].ToString());
			AddList("患者氏名", dr["name"].ToString());
			AddList("患者かな", ToHiragan(dr["kana"].ToString()));
			AddList("患者カナ", dr["kana"].ToString());
			AddList("性別", dr["sex"].ToString());
			AddList("生年月日", dr["birthday"].ToString());
			AddList("和暦生年月日", Wareki(dr["birthday"].ToString()));
			AddList("記号生年月日", Wareki(dr["birthday"].ToString(), bShort: true));
			AddList("年齢", CalBirthDay(dr["birthday"].ToString(), fType: false));
			AddList("年歳", CalBirthDay(dr["birthday"].ToString(), fType: true));
			AddList("電話番号", dr["tel"].ToString());
			AddList("携帯番号", dr["keitai"].ToString());
			AddList("職業", dr["profession"].ToString());
			AddList("郵便番号", dr["yubin"].ToString());
			AddList("〒", dr["yubin"].ToString());
			AddList("住所１", dr["adddate1"].ToString());
			AddList("住所２", dr["adddate2"].ToString());
			AddList("備考", dr["info"].ToString());
		}

		public void AddList(string nm, string s, int p = 1)
		{
			hL_.Remove(hL_.Find((hoge x) => x.Name == nm));
			hL_.Add(new hoge
			{
				Name = nm,
				Text = s,
				nParam = p
			});
			Console.WriteLine($"AddList {nm} {s} {p}");
		}

		public void AddList(int n, string nm, string s, int p = 1)
		{
			string strName = n + "_" + nm;
			hL_.Remove(hL_.Find((hoge x) => x.Name == strName));
			hL_.Add(new hoge
			{
				Name = strName,
				Text = s,
				nParam = p
			});
			Console.WriteLine($"AddList {strName} {s} {p}");
		}

		public void AddList(int n, Control c)
		{
			string strName = n + "_" + c.Name;
			hL_.Remove(hL_.Find((hoge x) => x.Name == strName));
			hL_.Add(new hoge
			{
				Name = strName,
				Text = c.Text,
				nParam = 1
			});
			Console.WriteLine($"AddList {strName} {c.Text} 1");
			AddTagList(c);
		}

		public void AddList(Control c)
		{
			hL_.Remove(hL_.Find((hoge x) => x.Name == c.Name));
			hL_.Add(new hoge
			{
				Name = c.Name,
				Text = c.Text,
				nParam = 1
			});
			Console.WriteLine($"AddList {c.Name} {c.Text} 1");
			AddTagList(c);
		}

		/// <summary>
		/// Each ';'-separated tag name becomes an extra key carrying the control's text, so one
		/// control can fill several placeholders.
		/// </summary>
		private void AddTagList(Control c)
		{
			if (c.Tag == null)
			{
				return;
			}
			string[] strTags = c.Tag.ToString().Split(';');
			foreach (string stK in strTags)
			{
				hL_.Remove(hL_.Find((hoge x) => x.Name == stK));
				hL_.Add(new hoge
				{
					Name = stK,
					Text = c.Text,
					nParam = 1
				});
				Console.WriteLine($"AddList {stK} {c.Text} 1");
			}
		}

		/// <summary>
		/// Stops with a message when the setting names no output folder, and creates the folder
		/// when it is missing.
		/// </summary>
		public void WordOut2(object sender, string strFile, bool bPrint, string strAppSet)
		{
			object oTemplate = strFile;
			string strOutPath = Tool.PathReplace(Tool.GetAppSettings(strAppSet));
			if (string.IsNullOrEmpty(strOutPath))
			{
				errinfo.MsgShow(sender as formBase, $"{strAppSet} が未設定です");
				return;
			}
			if (!Directory.Exists(strOutPath))
			{
				Directory.CreateDirectory(strOutPath);
			}
			object missing = Missing.Value;
			object oNewTemplate = false;
			try
			{
				Microsoft.Office.Interop.Word.Application application = null;
				_Document doc = null;
				application = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));
				application.Visible = false;
				// Creates a new document based on the template file rather than opening the
				// template itself, since NewTemplate is false.
				doc = application.Documents.Add(ref oTemplate, ref oNewTemplate, ref missing, ref missing);
				doc.ActiveWindow.DisplayRulers = false;
                // Replacement runs while Word is hidden; the ★★ markers wrap only entries whose
                // nParam is not 1.
                SearchReplace(ref doc, bBlankPrint, "★★", "★★");
				// Marking the document saved keeps Word from asking to save the filled-in copy
				// when it is closed.
				doc.Saved = true;
				application.Visible = true;
				WordToPDF(ref doc, oTemplate, strAppSet);
				// Brings the window of class OpusApp to the front; the document stays open for the
				// user.
				Win32Api.SetActiveWindow(Win32Api.FindWindow("OpusApp", null), true);
			}
			catch (Exception ex)
			{
				// Any failure in the Word steps is logged with the file and method name and then
				// shown to the user.
				errinfo.WarningLog(sender, strFile, MethodBase.GetCurrentMethod().Name);
				errinfo.MsgShow(sender as formBase, ex);
			}
		}
	}
}
