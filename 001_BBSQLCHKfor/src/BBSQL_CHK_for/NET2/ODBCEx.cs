/*
 * Wraps one ODBC connection and at most one transaction. Its methods report failure through return
 * values rather than exceptions, leaving the caught message in m_strException and its source in
 * m_strException2. OpenDB must succeed before any query method does anything. Each query builds
 * its command on the shared connection and enlists it in the current transaction, if there is one.
 * Commit and Rollback clear the transaction field so another can begin, and CloseDB disposes the
 * connection so the object is unopened again.
 */
using System;
using System.Data;
using System.Data.Odbc;

namespace BBSQL_CHK_for.NET2
{
	public class ODBCEx
	{
		private string m_strConnection=string.Empty;
		/// <summary>
		/// Null means closed; IsOpen tests only this reference, not the live state of the
		/// connection.
		/// </summary>
		private OdbcConnection m_odbcDB=null;
		private OdbcTransaction m_odbcTransaction=null;

		public string m_strException;
		public string m_strException2;

		public bool OpenDB(string strDSN)
		{
			// An existing connection is kept even if strDSN names a different source.
			if(IsOpen()==true) return true;

			m_odbcDB=new System.Data.Odbc.OdbcConnection(strDSN);

			try
			{
				m_odbcDB.Open();

				m_strException="Connection Success";
				m_strException2="ODBC";

				return true;
			}

			catch(Exception e)
			{
				// Disposes and nulls the connection that failed to open, so IsOpen reports false.
				// The status fields CloseDB sets are then overwritten with the real error.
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
				m_odbcDB.Close();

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
				if(m_odbcDB!=null)
				{
					m_odbcDB.Dispose();
					m_odbcDB=null;
				}
			}
		}

		public bool IsOpen()
		{
			if(m_odbcDB==null) return false;
			return true;
		}

		public bool IsTransaction()
		{
			if(m_odbcTransaction==null) return false;
			return true;
		}

		public bool BeginTransaction()
		{
			if(IsOpen()==false) return false;
			if(IsTransaction()==true) return false;

			if(IsOpen()==false) return false;
			if(IsTransaction()==true) return false;

			try
			{
				m_odbcTransaction = m_odbcDB.BeginTransaction();

				m_strException="Transaction Success";
				m_strException2="ODBC";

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
		/// Returns 1 when committed and 2 when the commit failed but the rollback succeeded; the
		/// transaction field is cleared in both cases. Returns 0 when nothing is open, no
		/// transaction exists, or the rollback also failed.
		/// </summary>
		public int Commit()
		{
			m_strException="Commit...";
			m_strException2="ODBC";

			if(IsOpen()==false) return 0;
			if(IsTransaction()==false) return 0;

			try
			{
				m_odbcTransaction.Commit();
				m_odbcTransaction=null;

				m_strException="Commit:Success";
				m_strException2="ODBC";

				return 1;
			}
			catch(Exception e)
			{
				m_strException="Commit:" + e.Message;
				m_strException2="ODBC";

				try
				{
					m_odbcTransaction.Rollback();
					m_odbcTransaction=null;

					m_strException+="Rollback::Success";
					m_strException2="ODBC";

					return 2;
				}
				catch(Exception e2)
				{
					m_strException=m_strException + "Rollback:" + e2.Message;
					m_strException2=e2.Source;

					return 0;
				}
			}
		}

		public bool Rollback()
		{
			m_strException="Rollback...";
			m_strException2="ODBC";

			if(IsOpen()==false) return false;
			if(IsTransaction()==false) return false;

			try
			{
				m_odbcTransaction.Rollback();
				m_odbcTransaction=null;

				m_strException="Rollback:Success";
				m_strException2="ODBC";

				return true;
			}
			catch(Exception e)
			{
				m_strException=m_strException + "Rollback:" + e.Message;
				m_strException2=e.Source;
			}

			return false;
		}

		public System.Data.Odbc.OdbcDataReader sqlExecuteReader(string strSQL)
		{
			if(IsOpen()==false) return null;

			try
			{
				System.Data.Odbc.OdbcCommand odbcCmd;

				// Passing the transaction field enlists the command in the open transaction; when
				// it is null the command runs outside one. The caller owns the returned reader and
				// must close it.
				odbcCmd=new System.Data.Odbc.OdbcCommand(strSQL,m_odbcDB,m_odbcTransaction);
				return odbcCmd.ExecuteReader();
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return null;
		}

		public object sqlExecuteScalar(string strSQL)
		{
			if(IsOpen()==false)	return null;

			try
			{
				System.Data.Odbc.OdbcCommand odbcCmd;

				odbcCmd=new System.Data.Odbc.OdbcCommand(strSQL,m_odbcDB,m_odbcTransaction);
				using(odbcCmd)
					return odbcCmd.ExecuteScalar();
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
				System.Data.Odbc.OdbcCommand odbcCmd;

				odbcCmd=new System.Data.Odbc.OdbcCommand(strSQL,m_odbcDB,m_odbcTransaction);
				using(odbcCmd)
					return odbcCmd.ExecuteNonQuery();
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return -1;
		}

		public System.Data.Odbc.OdbcDataAdapter GetDataAdapter(string queryString)
		{
			if(IsOpen()==false) return null;

			try
			{
				System.Data.Odbc.OdbcDataAdapter adapter;
				adapter=new System.Data.Odbc.OdbcDataAdapter(queryString,m_odbcDB);
				// Set explicitly because the adapter constructor takes no transaction, so the
				// select would otherwise run outside the open one.
				adapter.SelectCommand.Transaction=m_odbcTransaction;

				return adapter;
			}
			catch(Exception e)
			{
				m_strException=e.Message;
				m_strException2=e.Source;
			}

			return null;
		}

		/// <summary>
		/// Returns null when the adapter could not be built, either because the connection is
		/// closed or because construction threw. An error from Fill is not caught and reaches the
		/// caller.
		/// </summary>
		public DataSet GetDataSet(string strSQL)
		{
			DataSet ds=new DataSet();

			OdbcDataAdapter adapter=GetDataAdapter(strSQL);

			if(adapter!=null)
			{
				// Both the adapter and its select command are disposed once Fill has loaded the
				// data set.
				using(adapter)
				using(adapter.SelectCommand)
					adapter.Fill(ds);
				return ds;
			}

			return null;
		}
	}
}
