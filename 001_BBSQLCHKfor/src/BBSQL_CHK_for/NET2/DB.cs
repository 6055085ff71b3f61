/*
 * Sends every monitoring database call to one of two connection objects, picked by the type number
 * given to OpenDB: 0 uses m_oraDB and any other number uses m_odbcDB. Both objects are created
 * once and held statically, and every other method reads m_intDBType, so OpenDB must run first.
 */
using System.Data;

namespace BBSQL_CHK_for.NET2
{
	/// <summary>
	/// 監視先DB（DB_CONNECT 0:ODP → OracleDB、1以上:ODBC → ODBCEx。intDBType は 0:ODP、0以外:ODBC）
	/// </summary>
	public static class DB
	{
		private static OracleDB	m_oraDB		= new OracleDB();
		private static ODBCEx	m_odbcDB	= new ODBCEx();
		private static int		m_intDBType	= 0;

		private static bool IsODP
		{
			get { return m_intDBType == 0; }
		}

		public static bool OpenDB(string strConnectionString, int intDBType)
		{
			// The type is stored before opening, so later calls go to the same object; for
			// example, type 2 sends everything to m_odbcDB.
			m_intDBType = intDBType;

			return IsODP ? m_oraDB.OpenDB(strConnectionString) : m_odbcDB.OpenDB(strConnectionString);
		}

		public static bool IsOpen()
		{
			return IsODP ? m_oraDB.IsOpen() : m_odbcDB.IsOpen();
		}

		public static void CloseDB()
		{
			if (IsODP)
				m_oraDB.CloseDB();
			else
				m_odbcDB.CloseDB();
		}

		public static DataSet GetDataSet(string strSQL)
		{
			return IsODP ? m_oraDB.GetDataSet(strSQL) : m_odbcDB.GetDataSet(strSQL);
		}

		public static string GetException()
		{
			return IsODP ? m_oraDB.m_strException : m_odbcDB.m_strException;
		}

		public static string GetException2()
		{
			return IsODP ? m_oraDB.m_strException2 : m_odbcDB.m_strException2;
		}
	}
}
