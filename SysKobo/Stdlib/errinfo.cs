/*
 * Handles errors for the whole application with static state: a pending message set by MsgSet or
 * MsgShow and read back by Get, log lines added to files in the log folder under the personal
 * path, message boxes titled with the application name, and a list of controls checked for
 * required input. The MsgShow overloads for Exception and websqlcmd write a warning log entry
 * first, then show the message. SetError records each control it checks, so GetError can later
 * tell whether any of them still shows an error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using SysKobo.DBService;

namespace SysKobo.Stdlib
{
    /// <summary>
    /// エラー情報、ログ、メッセージ
    /// </summary>
    public static class errinfo
    {
        static string strMessage = string.Empty;
        /// <summary>
        /// Grows with each new control passed to SetError and loses disposed controls only when
        /// GetError runs.
        /// </summary>
        static readonly List<Control> errControls = new List<Control>();

        public static void Clear()
        {
            strMessage = string.Empty;
        }
        public static void Clear(Form owner)
        {
            Clear();
        }

        #region 保留メッセージ
        public static void MsgSet(string msg)
        {
            // Null is stored as an empty string; MsgShow, by contrast, stores msg as given.
            strMessage = msg ?? string.Empty;
        }
        public static void MsgSet(Exception ex)
        {
            MsgSet(ex.Message);
        }
        public static string Get()
        {
            return strMessage;
        }
        #endregion

        #region ログ
        /// <summary>
        /// 警告ログ（個人用フォルダの log\warning.log）
        /// </summary>
        public static void WarningLog(object sender, string msg, string method)
        {
            // Tab-separated fields: the sender's type name (empty for null), the method, then the
            // message; WriteLog adds the timestamp in front.
            WriteLog("warning.log", string.Format("{0}\t{1}\t{2}", sender == null ? string.Empty : sender.GetType().Name, method, msg));
        }
        public static void WarningLog(object sender, Exception ex, string method)
        {
            WarningLog(sender, ex.ToString(), method);
        }
        public static void WarningLog(object sender, websqlcmd cmd, string method)
        {
            WarningLog(sender, cmd == null ? "websqlcmd is null" : cmd.ws_errorMsg, method);
        }

        /// <summary>
        /// syslog（個人用フォルダの log\syslog.log）
        /// </summary>
        public static void SendSyslog(object sender, string tag, string msg)
        {
            // sender is not written; the fields are the application name, the current user id, tag
            // and message.
            WriteLog("syslog.log", string.Format("{0}\t{1}\t{2}\t{3}", Tool.AppName, Public.ps_user_id, tag, msg));
        }
        public static void SendSyslogFormat(object sender, string tag, params string[] msgs)
        {
            // The parts are joined with single spaces, so "a" and "b" become "a b".
            SendSyslog(sender, tag, string.Join(" ", msgs));
        }

        static void WriteLog(string name, string line)
        {
            try
            {
                string dir = Path.Combine(Tool.GetPersonalPath(), "log");
                // CreateDirectory does nothing if the folder exists, and AppendAllText creates the
                // file on first use.
                Directory.CreateDirectory(dir);
                // Each line starts with the local time in yyyy/MM/dd HH:mm:ss format.
                File.AppendAllText(Path.Combine(dir, name), string.Format("{0:yyyy/MM/dd HH:mm:ss}\t{1}{2}", DateTime.Now, line, Environment.NewLine));
            }
            catch (IOException)
            {
            }
        }
        #endregion

        #region メッセージ表示
        public static void MsgShow(Form owner, string msg)
        {
            // Stored before the blocking dialog, so Get returns this text afterward.
            strMessage = msg;
            if (owner == null)
                MessageBox.Show(msg, Tool.AppName);
            else
                MessageBox.Show(owner, msg, Tool.AppName);
        }
        public static void MsgShow(Form owner, Exception ex)
        {
            // The log entry is written before the dialog opens, so it is saved even while the user
            // has not closed the box.
            WarningLog(owner, ex, string.Empty);
            MsgShow(owner, ex.Message);
        }
        public static void MsgShow(Form owner, websqlcmd cmd)
        {
            WarningLog(owner, cmd, string.Empty);
            MsgShow(owner, cmd == null ? "websqlcmd is null" : cmd.ws_errorMsg);
        }
        #endregion

        #region 入力エラー
        /// <summary>
        /// 必須入力のチェック（空ならエラーを表示）
        /// </summary>
        public static void SetError(ErrorProvider ep, Control ctl)
        {
            // Each control is added once, however often it is checked.
            if (!errControls.Contains(ctl))
                errControls.Add(ctl);
            // Text of only spaces counts as empty, and any other text clears the control's error.
            ep.SetError(ctl, ctl.Text.Trim().Length == 0 ? "入力してください。" : string.Empty);
        }

        /// <summary>
        /// エラーが表示されているか
        /// </summary>
        public static bool GetError(ErrorProvider ep)
        {
            // Disposed controls are removed before the check, which also keeps the list from
            // growing as forms close.
            errControls.RemoveAll(c => c.IsDisposed);
            return errControls.Any(c => ep.GetError(c).Length > 0);
        }
        #endregion
    }
}
