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
		private DataSet dSet;
		private bool brun;
		public string errMsg = string.Empty;
		public event AsyncCallback ThreadEnd;
		public WorkerClass()
		{
			brun = false;
		}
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
		public void Worker()
		{
			string[] sm = new string[2];
			brun = true;
			errMsg = string.Empty;
			try
			{
				UseDBAccess.PrinterInfo printerInfo = new UseDBAccess.PrinterInfo();
				dSet = printerInfo.GetPrinterInfoList();
				using (websqlcmd websqlcmd = dbsvex.SetDataServer(this, "orcl_rentanex", ""))
				{
					if (!dbsvex.IsServiceError(websqlcmd))
					{
						sm[0] = "delete from T_PRINTERINFO where TERMNAME = '" + SqlEscape(Dns.GetHostName()) + "'";
						websqlcmd.ExecuteNonQuery(sm);
						if (!dbsvex.IsServiceError(websqlcmd))
						{
							foreach (DataRow row in dSet.Tables[0].Rows)
							{
								sm[0] = "insert INTO T_PRINTERINFO (TERMNAME,TERMIP,PNAME,SOURCENAME,PAPERNAME,LANDSCAPE,CJOBS,";
								sm[0] += "SERVERNAME,PORTNAME,DUPLEX,DRIVERNAME,DEFPRINT,printeripaddress,STATUS) VALUES (";
								sm[0] += "'" + SqlEscape(Dns.GetHostName()) + "',";
								sm[0] += "'" + SqlEscape(websqlcmd.IPAddress) + "',";
								sm[0] += "'" + SqlEscape(row["プリンタ名称"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["用紙トレイ"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["用紙サイズ"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["原稿の向き"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["ドキュメント"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["共有"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["ポート"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["両面"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["モデル"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["通常使うプリンタ"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["printeripaddress"].ToString()) + "',";
								sm[0] += "'" + SqlEscape(row["状態"].ToString()) + "')";
								websqlcmd.ExecuteNonQuery(sm);
								if (dbsvex.IsServiceError(websqlcmd))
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
