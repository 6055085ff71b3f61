/*
 * Reads an SQL text by number from DBB_SQL through one service, fills its numbered placeholders
 * with quoted keys, and runs the result through a second service. Errors are not thrown but
 * recorded in pDBAError and pDBErrorMsg, which each call overwrites, so callers check the flag
 * after every call. hidecolumes is replaced on each successful lookup.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Stdlib;

namespace UseDBAccess
{
    /// <summary>
    /// データ照会：DBB_SQL（wBrowser）の SQL 番号の SQL をキーで組み立て、対象の接続（wTarget）で実行する
    /// </summary>
    public class DBAccess
    {
        private readonly websqlcmd wBrowser;
        private readonly websqlcmd wTarget;

        /// <summary>エラーがあった</summary>
        public bool pDBAError;
        public string pDBErrorMsg = string.Empty;
        /// <summary>隠す列（DBB_SQL.SQL_HIDE、, 区切り）</summary>
        public string hidecolumes = string.Empty;

        public DBAccess(Form owner, websqlcmd wBrowser, websqlcmd wTarget)
        {
            this.wBrowser = wBrowser;
            this.wTarget = wTarget;
        }

        /// <summary>
        /// SQL 番号の SQL（{0} {1} … がキー）を対象の接続で実行する
        /// </summary>
        public DataSet GetTargetDataParam2(Form owner, int sqlNo, string[] keys)
        {
            string sql = wBrowserSQLData2(owner, sqlNo, keys);
            // The target is not touched when the lookup or key insertion failed, and the error
            // fields still describe that failure.
            if (pDBAError)
                return null;
            var ds = wTarget.fill(new[] { sql });
            SetError(wTarget);
            return ds;
        }

        /// <summary>
        /// SQL 番号の SQL にキーを入れる（エラーは pDBAError）
        /// </summary>
        public string wBrowserSQLData2(Form owner, int sqlNo, string[] keys)
        {
            // Only rows with SQL_DEL = 0 count, and the first matching row is used; sqlNo is an
            // int, so it goes into the text unquoted.
            var ds = wBrowser.fill(new[] { " select SQL_TEXT, SQL_HIDE from DBB_SQL where SQL_NO = " + sqlNo.ToString() + " and SQL_DEL = 0 " });
            if (SetError(wBrowser))
                return string.Empty;
            if (ds.Tables[0].Rows.Count < 1)
            {
                pDBAError = true;
                pDBErrorMsg = string.Format("SQL番号 {0} のSQLがありません。", sqlNo);
                return string.Empty;
            }
            hidecolumes = ds.Tables[0].Rows[0]["SQL_HIDE"].ToString();
            try
            {
                // Each key has its single quotes doubled and null becomes empty. For example, the
                // key a'b in "where C = '{0}'" gives where C = 'a''b'. A placeholder index past
                // the key count throws the FormatException caught below.
                return string.Format(ds.Tables[0].Rows[0]["SQL_TEXT"].ToString(), keys.Select(k => (object)(k ?? string.Empty).Replace("'", "''")).ToArray());
            }
            catch (FormatException ex)
            {
                pDBAError = true;
                pDBErrorMsg = string.Format("SQL番号 {0} のSQLにキーを入れられません。{1}", sqlNo, ex.Message);
                return string.Empty;
            }
        }

        private bool SetError(websqlcmd wSrv)
        {
            // Both fields are overwritten on every call, so a successful call clears an earlier
            // error.
            pDBAError = dbsvex.IsServiceError(wSrv);
            pDBErrorMsg = pDBAError ? wSrv.ws_errorMsg : string.Empty;
            if (pDBAError)
                errinfo.WarningLog(this, wSrv, "DBAccess");
            return pDBAError;
        }
    }
}
