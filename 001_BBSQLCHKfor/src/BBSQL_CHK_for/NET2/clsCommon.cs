/*
 * Static helpers for the monitoring form. BindConnectionList reads Oracle target rows through the
 * data service and turns each into a CElement whose connection string is in either ODP or ODBC
 * form. AddList shows log rows in a capped list view and can also append them to a daily text
 * file, with a private lock serializing the file writes. The remaining helpers check numeric text,
 * build the active-session SQL query, and format thread-pool availability with a timestamp.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.Odbc;
using System.Net;                  //IPアドレス使用
using System.Net.NetworkInformation;//ネットワークー使用
using System.IO;                    //FileInfo使用
using System.Windows.Forms;
using System.Threading;
using System.Management;            // ManagementBaseObject
using SysKobo.Stdlib;               // IniFile
using SysKobo.DBService;            // webservice
using CryptographyConversion;       // des/md5

namespace BBSQL_CHK_for.NET2
{
    internal class clsCommon
    {
		//数値 チェック
		public static bool IsNumeric(string strTarget)
		{
			// Uses any number style with the current culture (null provider), so thousands
			// separators, currency symbols and exponents also count as numeric.
			double d;
			return double.TryParse(strTarget,System.Globalization.NumberStyles.Any, null, out d);
		}
		
		//接続先リスト取込み
		public static void BindConnectionList(object sender, ToolStripComboBox objTarget)
		{
			websqlcmd sql = dbsvex.SetDataServer(sender, "orcl_rentanex", "");

			// A service error returns before the combo box is touched.
			if ( dbsvex.IsServiceError(sql) ) return;
			
			string[] strSQL = new string[1];

			strSQL[0]=string.Format(" select * from DBB_DBMS{0} ",dbsvex.GetDBKbn());
			strSQL[0] = strSQL[0] + " where DB_TYPE = " + (int)DBparam.DBT.ORACLE + " ";		// OracleType
			strSQL[0] = strSQL[0] + "   and DB_APP is not null ";
			
			// Oracle stores an empty string as null, so this extra test is needed only when the
			// directory database is of another type.
			if ( sql.DBType != DBparam.DBT.ORACLE ) strSQL[0] = strSQL[0] + " and DB_APP <> '' ";
			
			strSQL[0] = strSQL[0] + " order by DB_NO ";

			DataSet ds = sql.fill(strSQL);

			if ( dbsvex.IsServiceError(sql) ) return;

			int intRows=ds.Tables[0].Rows.Count;

			objTarget.Items.Clear();

			// The list was already cleared, so if the key import fails the combo box stays empty.
			if(DES.KeyImport()==true)
			{
				for (int i = 0; i < intRows; i++)
				{
					try
					{
						DataRow row = ds.Tables[0].Rows[i];

						CElement element = new CElement();

						// A DB_CONNECT value below 1 selects the ODP form; for example, 0 gives
						// the key "[ODP] " plus DB_APP. A value of 1 or more selects the ODBC form
						// built with DB_DRIVER.
						if ( Tool.atoi(row["DB_CONNECT"].ToString()) < 1 )
						{
							element.strKey = "[ODP] " + row["DB_APP"].ToString();
							element.strType = "ODP";

							element.strConnection  = string.Format("User Id={0}; Password={1}; Data Source={2};" ,row["DB_UID"].ToString()
																											, row["DB_PWD"].ToString()
																											, row["DB_NAME"].ToString()
																											);
						} else {
							element.strKey = "[ODBC] " + row["DB_APP"].ToString();
							element.strType = "ODBC";
							
							element.strConnection = string.Format("Driver={0}; Uid={1}; Pwd={2}; DBQ={3};",row["DB_DRIVER"].ToString()
																									  ,row["DB_UID"].ToString()
																									  ,row["DB_PWD"].ToString()
																									  ,row["DB_NAME"].ToString()
																									  );
						}
						
						objTarget.Items.Add(element);
					}
					catch(Exception e)
					{
						// A bad row stops the loop; rows added before it stay in the list.
						MessageBox.Show(e.Message,"WARNING",MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
						break;
					}
				}

				if(objTarget.Items.Count > 0)
				{
					objTarget.SelectedIndex = 0;
				}
			}
		}
		
		//ログ出力
        private static readonly Object objSyncOutput = new Object();
		public static void AddList(System.Windows.Forms.ListView objTarget,
									string strDateTime,
									string strSysDate,
									string strMachine,
									string strElapsedTime,
									string strProcess,
									string strSQL,
								    int imgKey,
									int output)
		{
			// The item's own text stays empty, so the six values fill the columns after the first.
			ListViewItem item=new ListViewItem();

			item.SubItems.Add(strDateTime);
			item.SubItems.Add(strSysDate);
			item.SubItems.Add(strMachine);
			item.SubItems.Add(strElapsedTime);
			item.SubItems.Add(strProcess);
			item.SubItems.Add(strSQL);

			item.ImageIndex=imgKey;

			// Removing the oldest row before adding keeps the view at no more than 1000 rows.
			if(objTarget.Items.Count >= 1000)
			{
				objTarget.Items.RemoveAt(0);
			}
			
			ListViewItem lvItem = objTarget.Items.Add(item);
			
			objTarget.EnsureVisible(lvItem.Index);
			
			objTarget.Update();

			// With file output off, only the screen is updated.
			if(output==(int)frmMain.LISTOUT.OFF) return;

			lock(objSyncOutput)
			{
				try
				{
					// One file per day, appended to in the current directory and named from the
					// date plus ".LST".
					string str = DateTime.Now.ToString("yyyMMdd");

					using (StreamWriter fs = new StreamWriter(str + ".LST",true))
					{
						string strWork = strDateTime + " " + strSysDate + " " + strMachine + " " + strElapsedTime + " " +  strProcess;
						
						// Rows without a time get a marker prefix in the file.
						if(strDateTime.Length==0)strWork="◆" + strWork;
						
						fs.WriteLine( strWork );
						
						if(strSQL.Length>0) fs.WriteLine( strSQL );
					}
				}
				catch(Exception e)
				{
					MessageBox.Show(e.Message,e.Source,MessageBoxButtons.OK,MessageBoxIcon.Hand);
				}
			}
		}

		//get SQL
		public static string GetSQL(int intElapsedTime)
		{
			// 1.日付
			// 2.端末
			// 3.経過時間
			// 4.プロセス
			// 5.SQL
			string str="select to_char(sysdate,'yyyy/mm/dd hh24:mi:ss'),terminal,last_call_et,program,";
			// v$sqltext holds long statements in pieces, so ordering by sid then piece keeps each
			// session's text in sequence. The threshold compares against last_call_et in seconds;
			// for example, 30 yields "last_call_et>30".
			str += "sql_text, sid from v$sqltext,v$session Where schemaname<>'SYS' and last_call_et>";
			str += intElapsedTime.ToString() + " and status='ACTIVE' and address=sql_address and HASH_VALUE=SQL_HASH_VALUE";
			str += " order by sid,piece";

			return str;
		}

		//スレッド状態取得
		public static string GetPoolThreadCount() 
		{
			int maxThreads;
			int maxCompletionPortThreads;
			int availableThreads;
			int availableCompletionPortThreads;

			DateTime dt=DateTime.Now;

			string str = dt.ToString("yyyy/MM/dd HH:mm:ss");

			// Only worker threads are reported; the completion-port counts are read but not used.
			// For example, 1020 of 1023 available gives the timestamp followed by " [1020/1023]".
			ThreadPool.GetMaxThreads(out maxThreads, out maxCompletionPortThreads);
			ThreadPool.GetAvailableThreads(out availableThreads, out availableCompletionPortThreads);

			str = str + " [" + availableThreads.ToString() + "/" + maxThreads.ToString() + "]";

			return str;
		}
	}
}
