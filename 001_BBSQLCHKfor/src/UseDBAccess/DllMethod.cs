/*
 * Provides one shared wait window and a way to run a class method that is named by a database row.
 * CallDllMethod finds the dbb_jump row by ACTION with AKBN = 1 and passes it to CallMethod.
 * CallMethod loads the MODULE and CLASS type, creates an instance and invokes METHOD with a
 * MenuParam. Failures are shown to the user as messages and lead to an early return or null, not
 * an exception.
 */
using System;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SysKobo.Controls.DataGridMenu;
using SysKobo.DBService;
using SysKobo.Stdlib;

namespace UseDBAccess
{
    /// <summary>
    /// 名前で呼び出すメソッドと待ち画面
    /// </summary>
    public static class DllMethod
    {
        static Form waitForm;

        /// <summary>
        /// 「しばらくお待ち下さい」の画面を表示する（t:false で閉じる）
        /// </summary>
        public static void WaitFormShow(bool t, Form owner = null, string title = "")
        {
            // An earlier wait window is closed and disposed first, so at most one exists; calling
            // with t false therefore only closes it.
            if (waitForm != null)
            {
                waitForm.Close();
                waitForm.Dispose();
                waitForm = null;
            }
            if (!t)
                return;
            waitForm = new Form
            {
                Text = Tool.IsString(title, Tool.AppName),
                FormBorderStyle = FormBorderStyle.FixedToolWindow,
                ControlBox = false,
                ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen,
                TopMost = true,
                ClientSize = new Size(320, 80),
            };
            waitForm.Controls.Add(new Label { Text = "しばらくお待ち下さい。", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            // The window is owned only by a visible owner; otherwise it is shown without an owner.
            if (owner != null && owner.Visible)
                waitForm.Show(owner);
            else
                waitForm.Show();
            // Refresh paints the label at once, so it appears even if the UI thread stays busy
            // after this returns.
            waitForm.Refresh();
        }

        /// <summary>
        /// 名前（DBB_JUMP の ACTION）のクラスのメソッドを呼び出す
        /// </summary>
        public static void CallDllMethod(Form owner, string strName, string strParam)
        {
            // Earlier error info is cleared, so any message shown here comes from this call.
            errinfo.Clear();
            using (websqlcmd wSrv = dbsvex.SetDataServer(owner, "orcl_rentanex"))
            {
                // Single quotes in the name are doubled, and if several rows match only the first
                // is used.
                DataSet ds = wSrv.fill(new string[] { " select * from dbb_jump where ACTION = '" + strName.Replace("'", "''") + "' and AKBN = 1 " });
                if (dbsvex.IsServiceError(wSrv))
                {
                    errinfo.MsgShow(owner, wSrv);
                    return;
                }
                if (ds.Tables[0].Rows.Count < 1)
                {
                    errinfo.MsgShow(owner, strName + " が登録されていません。");
                    return;
                }
                DataRow dr = ds.Tables[0].Rows[0];
                // The row's INFO and strParam go into the MenuParam; the other arguments are null
                // or empty.
                CallMethod(owner, dr, new MenuParam(owner, null, null, dr["INFO"].ToString(), strParam, string.Empty));
            }
        }

        /// <summary>
        /// 行（DBB_ACTION・DBB_JUMP）の MODULE・CLASS のクラスを読み込み、METHOD を呼び出す（戻り値：メソッドの戻り値）
        /// </summary>
        public static object CallMethod(Form owner, DataRow dr, MenuParam mp)
        {
            try
            {
                Type t = Tool.LoadClass(owner, dr["MODULE"].ToString(), dr["CLASS"].ToString());
                if (t == null)
                {
                    errinfo.MsgShow(owner, "クラスの読み込みに失敗しました。");
                    return null;
                }
                // The method is looked up by name alone, and it is invoked with exactly one
                // MenuParam argument, so its signature must accept that.
                MethodInfo method = t.GetMethod(dr["METHOD"].ToString());
                if (method == null)
                {
                    errinfo.MsgShow(owner, "メソッドの読み込みに失敗しました。");
                    return null;
                }
                // A new instance is made for each call, so the class needs a parameterless
                // constructor and instance state does not carry over between calls.
                return method.Invoke(Activator.CreateInstance(t), new object[] { mp });
            }
            catch (Exception ex)
            {
                // Invoke wraps an exception thrown inside the method in a
                // TargetInvocationException, so the inner exception is shown when there is one.
                errinfo.MsgShow(owner, ex.InnerException ?? ex);
                return null;
            }
        }
    }
}
