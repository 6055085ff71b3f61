/*
 * Shows the wait cursor on a control for the length of a using block: the constructor saves the
 * control's cursor and sets WaitCursor, and Dispose puts the saved cursor back while the control
 * still exists.
 */
using System;
using System.Windows.Forms;

namespace SysKobo.Stdlib
{
    /// <summary>
    /// 処理する間、マウスカーソルを「処理中」にする
    /// </summary>
    public class CCursor : IDisposable
    {
        readonly Control ctl;
        readonly Cursor cursor;

        public CCursor(Control owner)
        {
            ctl = owner;
            // With a null owner, both the constructor and Dispose do nothing.
            if (ctl == null)
                return;
            cursor = ctl.Cursor;
            ctl.Cursor = Cursors.WaitCursor;
        }

        public void Dispose()
        {
            if (ctl != null && !ctl.IsDisposed)
                ctl.Cursor = cursor;
        }
    }
}
