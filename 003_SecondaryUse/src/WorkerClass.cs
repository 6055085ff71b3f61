/*
 * Reads the local printer list through PrinterInfo and replaces this host's rows in T_PRINTERINFO
 * by deleting them, then inserting one row per printer. Completion is reported by raising
 * ThreadEnd, and GetData returns the list only after Worker has finished.
 */
using System;
using System.Data;
using System.Windows.Forms;
using UseDBAccess;
using SysKobo.DBService;
using System.Net;
using System.Diagnostics.Eventing.Reader;
using System.Linq;

namespace SecondaryUse
{
	public class WorkerClass
	{
		/// <summary>
		/// Printer list from the last run; it is kept even when the database write fails.
		/// </summary>
		private DataSet dSet;
		private bool brun;
		public string errMsg = string.Empty;
		/// <summary>
		/// Raised with a null argument from Worker's finally block, so it must have a subscriber
		/// before Worker runs.
		/// </summary>
		public event AsyncCallback ThreadEnd;
		public WorkerClass()
		{
			brun = false;
		}
		/// <summary>
		/// Returns null while Worker runs or before any run has loaded data.
		/// </summary>
		public DataSet GetData()
		{
			if (!brun && dSet != null)
			{
				return dSet;
			}
			return null;
		}
		private static string SqlEscape(string value)
		{
			return value == null ? string.Empty : value.Replace("'", "''");
		}
		/// <summary>
		/// A failed delete skips all inserts, and a failed insert stops the rest. Only exceptions
		/// set errMsg; service errors leave it empty.
		/// </summary>
		public void Worker()
		{
			string[] stSql = new string[2];
			brun = true;
			errMsg = string.Empty;
			try
			{
				UseDBAccess.PrinterInfo printerInfo = new UseDBAccess.PrinterInfo();
				dSet = printerInfo.GetPrinterInfoList();
				using (websqlcmd wSrv = dbsvex.SetDataServer(this, "orcl_rentanex", ""))
				{
					if (!dbsvex.IsServiceError(wSrv))
					{
						stSql[0] = "delete from T_PRINTERINFO where TERMNAME = '" + SqlEscape(Dns.GetHostName()) + "'";
						wSrv.ExecuteNonQuery(stSql);
						if (!dbsvex.IsServiceError(wSrv))
						{
							// Each row is one printer, read by column name; TERMIP comes from the
							// service connection's IPAddress.
							foreach (DataRow row in dSet.Tables[0].Rows)
							{
								stSql[0] = "insert INTO T_PRINTERINFO (TERMNAME,TERMIP,PNAME,SOURCENAME,PAPERNAME,LANDSCAPE,CJOBS,";
								stSql[0] += "SERVERNAME,PORTNAME,DUPLEX,DRIVERNAME,DEFPRINT,printeripaddress,STATUS) VALUES (";
								stSql[0] += "'" + SqlEscape(Dns.GetHostName()) + "',";
								stSql[0] += "'" + SqlEscape(wSrv.IPAddress) + "',";
								stSql[0] += "'" + SqlEscape(row["プリンタ名称"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["用紙トレイ"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["用紙サイズ"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["原稿の向き"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["ドキュメント"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["共有"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["ポート"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["両面"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["モデル"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["通常使うプリンタ"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["printeripaddress"].ToString()) + "',";
								stSql[0] += "'" + SqlEscape(row["状態"].ToString()) + "')";
								wSrv.ExecuteNonQuery(stSql);
								if (dbsvex.IsServiceError(wSrv))
								{
									break;
								}
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				errMsg = ex.Message;
			}
			finally
			{
				brun = false;
				ThreadEnd(null);
			}
		}
	}
}
