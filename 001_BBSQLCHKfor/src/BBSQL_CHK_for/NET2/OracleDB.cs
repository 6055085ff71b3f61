/*
 * Offers the same open, close, transaction and query methods as the ODBC wrapper, but routes
 * statements through a websqlcmd service object instead of a direct database connection.
 * SetDataServer builds that object from the connection string, choosing credentials, database name
 * and service address by a marker substring. OpenDB stores the object so IsOpen, the query methods
 * and CloseDB can use it. Results and errors follow the wrapper's convention: success or failure
 * is returned, and any caught message and source are left in m_strException and m_strException2.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.OracleClient;

using SysKobo.DBService;
using SysKobo.Stdlib;

namespace BBSQL_CHK_for.NET2
{
	public class OracleDB
    {
		private websqlcmd		m_oraConn = null;
		private object			m_oraTrans = null;

		public string m_strException;
		public string m_strException2;
		/// <summary>
		/// Created on first use in SetDataServer and reused for later connections.
		/// </summary>
		private IniFileHandler iniFile = null;
		/// <summary>
		/// A connection string carrying either of two marker substrings gets a fixed user and
		/// database, with the password read from app settings. Any other string keeps the empty
		/// credentials and only gets an address. Each address comes from the bbsql section of the
		/// ini file, with the literal as the default. It is turned into the data URL with argument
		/// 1 and the error-log URL with argument 0, and every connection uses a timeout of 15.
		/// </summary>
		private websqlcmd SetDataServer(string strConnectionString) 
		{
			errinfo.Clear();

			if ( iniFile == null )
				iniFile = new IniFileHandler( Tool.GetIniFile( UseDBAccess.Sta.strIniUser));

			DBparam dbPar = new DBparam(
				(int)DBparam.DBT.ORACLE,
				string.Empty ,string.Empty ,string.Empty ,string.Empty ,string.Empty);
			DBparam errlogPar = dbsvex.SetDBParam(this, "errorlog");
			
			string sUrl = string.Empty;
			dbPar.DBtype = (int)DBparam.DBT.ORACLE;
			dbPar.TimeOut = 15;
			dbPar.Connection = strConnectionString;
			if (strConnectionString.IndexOf("syskobo") > 0)
			{
				dbPar.Uid = "system";
				dbPar.Pwd = Tool.GetAppSettings("SyskoboPwd");
				dbPar.Database = "orcl";
				sUrl = iniFile.GetIniString("bbsql", "syskobo", "https://vps.dataservice-a.example");
				dbPar.Url = webservice.SetDefaultUrlFile(sUrl, 1);
				errlogPar.Url = webservice.SetDefaultUrlFile(sUrl, 0);
			}
			else if (strConnectionString.IndexOf("mellefen") > 0)
			{
				dbPar.Uid = "mpsys";
				dbPar.Pwd = Tool.GetAppSettings("MellefenPwd");
				dbPar.Database = "mpsys";
				sUrl = iniFile.GetIniString("bbsql", "mellefen", "https://www.dataservice-b.example");
				dbPar.Url = webservice.SetDefaultUrlFile(sUrl, 1);
				errlogPar.Url = webservice.SetDefaultUrlFile(sUrl, 0);
			}
			else
			{
				sUrl = iniFile.GetIniString("bbsql", "cyberen", "http://appserver.example");
				dbPar.Url = webservice.SetDefaultUrlFile(sUrl, 1);
				errlogPar.Url = webservice.SetDefaultUrlFile(sUrl, 0);
			}
			return new websqlcmd(this, dbPar, errlogPar);
		}

		public bool OpenDB(string strConnectionString)
		{
			if(IsOpen()==true) return true;

			// Called outside the try, so an exception while building the service object reaches
			// the caller instead of the status fields. No connection is made here; success only
			// means the service object was built.
			m_oraConn = SetDataServer(strConnectionString);

			try
			{
				m_strException="Connection Success";
				m_strException2="Oracle Data Provider for .NET";

				return true;
			}

			catch(Exception e)
			{
				CloseDB();

				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return false;
		}

		public void CloseDB()
		{
			try
			{
				m_oraConn.Dispose();
				m_oraConn = null;
				m_strException="Close Success";
				m_strException2="Oracle Data Provider for .NET";
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}
			finally
			{
				// Disposes again in the case where the try block threw before the field was
				// nulled.
				if(m_oraConn!=null)
				{
					m_oraConn.Dispose();
					m_oraConn=null;
				}
			}
		}

		public bool IsOpen()
		{
			if(m_oraConn==null)
				return false;
			return true;
		}

		public bool IsTransaction()
		{
			if(m_oraTrans==null)
				return false;
			return true;
		}

		public bool BeginTransaction()
		{
			if(IsOpen()==false) return false;
			if(IsTransaction()==true) return false;

			try
			{
				m_strException="Transaction Success";
				m_strException2="Oracle Data Provider for .NET";

				return true;
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return false;
		}

		/// <summary>
		/// Return codes match the ODBC wrapper: 1 means committed, 2 means rolled back after a
		/// failed commit, and 0 means closed, no transaction, or a failure.
		/// </summary>
		public int Commit()
		{
			m_strException="Commit...";
			m_strException2="Oracle Data Provider for .NET";

			if(IsOpen()==false) return 0;
			if(IsTransaction()==false) return 0;

			try
			{
				m_oraTrans=null;

				m_strException="Commit:Success";
				m_strException2="Oracle Data Provider for .NET";

				return 1;
			}
			catch(Exception e)
			{
				m_strException="Commit:" + e.Message;
				m_strException2="Oracle Data Provider for .NET";

				try
				{
					m_oraTrans=null;

					m_strException+="Rollback::Success";
					m_strException2="Oracle Data Provider for .NET";

					return 2;
				}
				catch
				{
					m_strException=m_strException + "Rollback:" + e.Message;
					m_strException2=e.Source;

					return 0;
				}
			}
		}

		public bool Rollback()
		{
			m_strException="Rollback...";
			m_strException2="Oracle Data Provider for .NET";

			if(IsOpen()==false) return false;
			if(IsTransaction()==false) return false;

			try
			{
				m_oraTrans=null;

				m_strException="Rollback:Success";
				m_strException2="Oracle Data Provider for .NET";

				return true;
			}
			catch(Exception e)
			{
				m_strException=m_strException + "Rollback:" + e.Message;
				m_strException2=e.Source;
			}

			return false;
		}

		public object sqlExecuteScalar(string strSQL)
		{
			if(IsOpen()==false)
				return null;

			try
			{
				// Returns null both when closed and when the call throws; the two cases differ
				// only in whether the status fields changed.
				return m_oraConn.ExecuteScalar(strSQL) ;
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return null;
		}
        
		public int sqlExecuteNonQuery(string strSQL)
		{
			if(IsOpen()==false) return -1;

			try
			{
				// The service call's result is not used, so success is reported as 0, never as a
				// row count, and failure as -1.
				m_oraConn.ExecuteNonQuery1(strSQL);
				return 0;
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return -1;
		}
		public DataSet GetDataSet(string strSQL)
		{
			// Unlike the other query methods, this one relies on OpenDB having already run,
			// because it calls the service object directly.
			return m_oraConn.fill1(strSQL);
		}
	}
}
