/*
 * Shows one folder's subfolders and files in a ListView subclass, with a context menu for view
 * mode, going up, refreshing and deleting, plus double-click to open a file or enter a folder and
 * drag-and-drop copying into the shown folder. SetRootForder must run first: it wires the events,
 * builds the menu and creates the image lists, and PopulateFiles returns at once while RootForder
 * is still empty. PopulateFiles resets the columns, adds folders and then files (skipping hidden
 * ones), and starts a background thread that uses BeginInvoke to run SetItemIcons on the UI
 * thread, which loads shell icons keyed by item name. CurrentForder is the shared state: every
 * item path is built by appending an item's text to it, so it is expected to end with a backslash.
 * ListViewItemComparer sorts by the text of a clicked column.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Globalization;
using System.Diagnostics;
using System.Threading;
using SysKobo.Stdlib;

namespace System.Windows.Forms
{
    /// <summary>
    /// リストビューの項目を指定列の文字列で比較するクラス
    /// </summary>
    public class ListViewItemComparer : IComparer
    {

        /// <summary>
        /// Index into SubItems, where index 0 is the item's own text; it is not checked, so a
        /// column past an item's subitem count makes Compare throw.
        /// </summary>
        private int _column;

        /// <summary>
        /// 列番号を指定して初期化
        /// </summary>
        /// <param name="col">
        /// 比較する列番号
        /// </param>
        public ListViewItemComparer(int col)
        {
            _column = col;
        }

        // Xのコントロールの文字列と、Yのコントロールの文字列を
        // 文字列として比較し、その結果を返す
        public int Compare(Object x, Object y)
        {
            ListViewItem itemX = (ListViewItem)x;
            ListViewItem itemY = (ListViewItem)y;

            // The comparison is on text only, so sizes and dates sort as strings: "10 KB" comes
            // before "9 KB" because '1' sorts before '9'.
            return String.Compare(itemX.SubItems[_column].Text,
                                  itemY.SubItems[_column].Text);
        }
    }

    public class ListViewEx : ListView
    {
        /// <summary>
        /// Passed to CCursor and errinfo.MsgShow by the navigation, icon and menu handlers.
        /// </summary>
        public Form Owner;
        /// <summary>
        /// Set by SetRootForder; while it is empty PopulateFiles does nothing, and
        /// ContextMenu_Opening compares it with CurrentForder to decide whether to show the up
        /// item.
        /// </summary>
        private string RootForder = string.Empty;
        /// <summary>
        /// Folder now shown, including a trailing backslash; double-click, delete, drag-drop and
        /// icon loading all build full paths as CurrentForder + item text.
        /// </summary>
        private string CurrentForder = string.Empty;
        /// <summary>
        /// Full path of the last double-clicked item; a repeat double-click on the same path is
        /// ignored until a MouseMove clears this field.
        /// </summary>
        private string ClickFullName = string.Empty;
        /// <summary>
        /// Titles double as the menu items' Name values so they can be looked up by string; index 0
        /// is the view submenu, 2 refresh, 3 up and 4 delete.
        /// </summary>
        private string[] strMenuTitle = { "表示", "アイコンの整列", "最新の情報に更新", "上へ", "削除" };
        /// <summary>
        /// Order matches SmallIcon, Tile, LargeIcon, List and Details, both in the click handlers
        /// wired in SetContextMenuStrip and in the switch in ContextMenu_Opening.
        /// </summary>
        private string[] strSubMenuTitle1 = { "縮小版", "並べて表示", "アイコン", "一覧", "詳細" };

        /// <summary>
        /// Flags for SHGetFileInfo's uFlags; since SHGFI_LARGEICON is zero, passing SHGFI_ICON
        /// alone returns the large icon.
        /// </summary>
        private const uint SHGFI_ICON = 0x000000100;        // get icon
        private const uint SHGFI_LARGEICON = 0x000000000;   // get large icon
        private const uint SHGFI_SMALLICON = 0x000000001;   // get small icon
        private const uint SHGFI_TYPENAME = 0x000000400;   // get type name
        private const uint SHGFI_USEFILEATTRIBUTES = 0x00000010;  // use passed dwFileAttribute

        private const uint SHGFI_SYSICONINDEX = 0x000004000;        // get system icon index.
        private const uint SHGFI_ICONLOCATION = 0x000001000;        // get icon location


        private delegate void GetIconDelegate(string path, string FileName);

        /// <summary>
        /// Managed layout of the shell's file-info structure; the ByValTStr sizes of 260 and 80 fix
        /// the marshalled buffer lengths, and Marshal.SizeOf of this struct is passed as
        /// cbSizeFileInfo.
        /// </summary>
        private struct SHFILEINFO
        {
            public IntPtr hIcon;
            public IntPtr iIcon;
            public uint dwAttributes;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string szDisplayName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
            public string szTypeName;
        }

        /// <summary>
        /// Returns nonzero on success; with SHGFI_ICON the hIcon it fills in is owned by the caller
        /// and must be released with DestroyIcon.
        /// </summary>
        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbSizeFileInfo, uint uFlags);

        [DllImport("user32.dll")]
        private static extern bool DestroyIcon(IntPtr hIcon);


        private ImageList imageList;
        private ImageList LargeImage;
        private ImageList SmallImage;

        /// <summary>
        /// Used only to build NUL-filled strings that preset the struct's text buffers.
        /// </summary>
        protected char Chr(int i)
        {
            return Convert.ToChar(i);
        }

        /// <summary>
        /// Returns the shell's type description shown in the 種類 column, or an empty string when the
        /// call throws.
        /// </summary>
        protected string GetTypeName(string name)
        {
            SHFILEINFO shfi = new SHFILEINFO();

            shfi.szDisplayName = new string(Chr(0), 260);
            shfi.szTypeName    = new string(Chr(0), 80);

            try
            {
                SHGetFileInfo(name, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_TYPENAME);
            }
            catch
            {
                return string.Empty;
            }

            return shfi.szTypeName;
        }

        /// <summary>
        /// Returns 1 after adding a new icon, 0 when the key is already cached or the shell returns
        /// zero, and -1 on an exception, which makes SetItemIcons stop. The image lists are never
        /// cleared, so a file name seen in an earlier folder keeps the icon it got first.
        /// </summary>
        protected int GetIcon(string path, string FileName)
        {
            try
            {
                // Only LargeImage is checked because both lists always receive each key together.
                if (LargeImage.Images.ContainsKey(FileName))
                {
                    return 0;
                }

                SHFILEINFO shfi = new SHFILEINFO();

                IntPtr ret = SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_ICON);

                if (ret != IntPtr.Zero)
                {
                    Icon icon = Icon.FromHandle(shfi.hIcon);

                    // The key equals the image key ItemAdd gave the item, so the ListView shows
                    // the icon as soon as it is added.
                    LargeImage.Images.Add(FileName, icon);
                    SmallImage.Images.Add(FileName, icon);
                    icon.Dispose();
                    DestroyIcon(shfi.hIcon);   // FromHandle のアイコンは Dispose で解放されない
                    return 1;
                }
            }
            catch
            {
                return -1;
            }

            return 0;
        }
      
        /// <summary>
        /// 処理が重たくなる。
        /// </summary>

        protected void GetIconLocation(string path, string FileName)
        {
            try
            {
                if (LargeImage.Images.ContainsKey(FileName))
                {
                    return;
                }

                SHFILEINFO shfi = new SHFILEINFO();

                shfi.szDisplayName = new string(Chr(0), 260);
                shfi.szTypeName = new string(Chr(0), 80);

                SHGetFileInfo(path, 0, ref shfi, (uint)Marshal.SizeOf(shfi), SHGFI_ICONLOCATION);
            }
            catch
            {

            }

        }


        /// <summary>
        /// Each call subscribes the handlers again, appends another set of menu items and replaces
        /// the image lists, so it is meant to be called once before the first PopulateFiles.
        /// </summary>
        public void SetRootForder(string rf)
        {
            ColumnClick       += new ColumnClickEventHandler(this.ListViewEx_ColumnClick);

            DoubleClick       += new EventHandler(ListViewEx_DoubleClick);
            MouseMove         += new MouseEventHandler(ListViewEx_MouseMove);

            AllowDrop         = true;
            ItemDrag          += new ItemDragEventHandler(ListViewEx_ItemDrag);
            DragEnter         += new DragEventHandler(ListViewEx_DragEnter);
            DragDrop          += new DragEventHandler(ListViewEx_DragDrop);

            RootForder        = rf;

            SetContextMenuStrip();

            // With single selection, SelectedItems holds at most one item, which the double-click
            // check for exactly one item relies on.
            MultiSelect       = false;

            LargeImage        = new ImageList();
            SmallImage        = new ImageList();

            // Sizes follow the system icon metrics; 32-bit depth keeps the alpha channel of shell
            // icons.
            LargeImage.ImageSize = System.Windows.Forms.SystemInformation.IconSize;
            SmallImage.ImageSize = System.Windows.Forms.SystemInformation.SmallIconSize;

            LargeImage.ColorDepth = ColorDepth.Depth32Bit;
            SmallImage.ColorDepth = ColorDepth.Depth32Bit;

            LargeImageList    = LargeImage;
            SmallImageList    = SmallImage;
        }

        protected void InitListView()
        {
            // Clear removes columns as well as items, so the four columns are added again on every
            // populate.
            Clear();
            Columns.Add("名前",     150, HorizontalAlignment.Left);
            Columns.Add("サイズ",    75, HorizontalAlignment.Right);
            Columns.Add("種類",    140, HorizontalAlignment.Left);
            Columns.Add("更新日時", 140, HorizontalAlignment.Left);
        }

        /// <summary>
        /// Trims trailing backslashes and cuts after the last one left: "C:\a\b\" becomes "C:\a\b",
        /// the last '\' is at index 4, and Substring(0, 5) gives "C:\a\". A path with no backslash
        /// gives LastIndexOf of -1 and an empty result.
        /// </summary>
        protected string GetUpFolder(string stringPath)
        {
            string stringUpPath = string.Empty;

            int intCt = stringPath.TrimEnd(new char[] { '\\' }).LastIndexOf('\\');

            stringUpPath = stringPath.Substring(0, intCt + 1);

            return stringUpPath;
        }

        /// <summary>
        /// Directory.GetFiles returns full paths; any exception propagates to PopulateFiles' catch
        /// blocks.
        /// </summary>
        private void GetFiles(string FullPath)
        {
            string[] strPath = Directory.GetFiles(FullPath);

            foreach (string strTmp in strPath)
            {
                ItemAdd(strTmp);
            }
        }

        /// <summary>
        /// Called before GetFiles, so folders are listed ahead of files until a column is clicked
        /// to sort.
        /// </summary>
        private void GetDirectories(string FullPath)
        {
            string[] fulldir = Directory.GetDirectories(FullPath);

            foreach (string s in fulldir)
            {
                ItemAdd(s);
            }
        }

        /// <summary>
        /// Builds one row for a file or folder path. FileInfo works for folders too: Attributes and
        /// LastWriteTime are still read, while Exists is false, which is how folders get an empty
        /// size.
        /// </summary>
        private void ItemAdd(string stringFileName)
        {
            long   flen = 0;
            string[] sitems = new string[4];

            FileInfo fi = new FileInfo(stringFileName);

            // Hidden entries are skipped, so they never appear in the list and never get an icon.
            if ((fi.Attributes & System.IO.FileAttributes.Hidden) == System.IO.FileAttributes.Hidden)
            {
                return;
            }

            string fname    = Path.GetFileName(stringFileName);
            // This shell call runs on the UI thread once per item, while icons are loaded
            // afterwards by the background path.
            string ftype    = GetTypeName(stringFileName);
            DateTime ftm    = fi.LastWriteTime;

            sitems[0]       = fname;

            if (fi.Exists)
            {
                //flenはファイルのサイズ(バイト)
                flen        = fi.Length;
                sitems[1]   = formatSize(flen);
            }
            else
            {
                // フォルダの場合は文字なし
                sitems[1]   = string.Empty;
            }

            sitems[2]       = ftype;

            sitems[3]       = formatDate(ftm);   // LastWriteTime は現地時刻

            // The second argument is the image key; it matches the key GetIcon stores under.
            ListViewItem tm = new ListViewItem(sitems, fname);

            Items.Add(tm);
        }

        /// <summary>
        /// Assigning a new sorter sorts right away, always ascending, so clicking the same column
        /// again gives the same order.
        /// </summary>
        void ListViewEx_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            // 並び替え用IComparerを作成する
            ListViewItemSorter = new ListViewItemComparer(e.Column);
        }

        /// <summary>
        /// ダブルクリックで選択したファイルを開く
        /// </summary>

        void ListViewEx_DoubleClick(object sender, EventArgs e)
        {
            ListView.SelectedListViewItemCollection SelectedFile = SelectedItems;

            if (SelectedFile.Count == 1)
            {
                // For a folder FileInfo.Exists is false, so the else branch navigates into it,
                // adding a trailing backslash to keep CurrentForder's format.
                FileInfo fi = new FileInfo(CurrentForder + SelectedFile[0].Text);

                // Blocks a second open of the same item until the mouse moves.
                if (ClickFullName != fi.FullName)
                {

                    ClickFullName = fi.FullName;

                    if (fi.Exists == true)
                    {
                        // Opens the file through the shell, for example a document in its
                        // associated program.
                        Process.Start(fi.FullName);

                    }
                    else
                    {
                        using (CCursor cr = new CCursor(Owner as Control))
                        {
                            PopulateFiles(fi.FullName + "\\");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Any mouse movement re-arms the double-click guard.
        /// </summary>
        private void ListViewEx_MouseMove(object sender, MouseEventArgs e)
        {
            ClickFullName = string.Empty;
        }

        /// <summary>
        /// FullPathで指定したフォルダを表示し、配下のフォルダとファイルを表示する
        /// </summary>
        /// <param name="FullPath"></param>

        public void PopulateFiles(string FullPath)
        {
            if (RootForder == string.Empty)
            {
                return;
            }

            // Set before the existence check, so after a missing path the list is empty and
            // CurrentForder still holds that path.
            CurrentForder = FullPath;

            InitListView();

            if (!Directory.Exists(FullPath))
            {
                MessageBox.Show("Directory or path " + FullPath + " does not exist.");
                return;
            }

            try
            {
                // If enumeration throws, the rows added before the exception stay in the list and
                // the message is shown.
                GetDirectories(FullPath);
                GetFiles(FullPath);

                // Started only after every row exists, because SetItemIcons walks the current
                // Items.
                IconViewThreadStart();
            }
            catch (System.IO.IOException e)
            {
                MessageBox.Show(e.Message);
            }
            catch (UnauthorizedAccessException e)
            {
                MessageBox.Show(e.Message);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }
        }

        /// <summary>
        /// Names the calling thread if it has no name; ThreadTask passes its own thread name to
        /// SetItemIcons, which prints it.
        /// </summary>
        private void IconViewThreadStart()
        {
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "MainThreadTask";
            }

            // アイコンの読み込みタスク・スレッドを開始
            Thread ts = new Thread(ThreadTask);

            // Background, so the thread does not keep the process alive on exit.
            ts.IsBackground = true;

            ts.Name = "SetItemIconsThreadTask";

            ts.Start();
            Console.WriteLine(Thread.CurrentThread.Name);
        }

        private delegate void SetItemIconsDelegate(string str);

        /// <summary>
        /// Runs on the UI thread because ThreadTask reaches it through BeginInvoke, so ListView and
        /// ImageList access stays on the thread that owns them. For each row it loads the icon by
        /// full path and item text, and stops at the first -1 result.
        /// </summary>
        private void SetItemIcons(string str)
        {
            errinfo.Clear();

            try
            {
                Console.WriteLine(str);

                foreach (ListViewItem lv in Items)
                {
                    Console.Write("1");

                    string stringFileName = CurrentForder + lv.Text;

                    int ret = GetIcon(stringFileName, lv.Text);

                    if (ret < 0)
                    {
                        //アイコンの取得に失敗した
                        break;
                    }

                    // Short spin and DoEvents between icons let queued UI messages be handled
                    // while a large folder loads.
                    Thread.SpinWait(1000);

                    // 他のスレッドの処理を優先させる。
                    Application.DoEvents();
                }
            }
            catch (Exception exp)
            {
                // errinfo.Clear at the start and MsgShow here report any exception from the loop
                // against Owner.
                errinfo.MsgShow(Owner, exp.Message);
            }
        }

        /// <summary>
        /// Background-thread body: queues SetItemIcons on the control's thread and polls once a
        /// second until that call completes, then prints "Done.".
        /// </summary>
        private void ThreadTask()
        {
            string str = Thread.CurrentThread.Name;

            SetItemIconsDelegate setItemIcons = new SetItemIconsDelegate(this.SetItemIcons);

            IAsyncResult iar = BeginInvoke(setItemIcons, new object[] { str });

            while (!iar.IsCompleted)
            {
                Application.DoEvents();
                Thread.Sleep(1000);
                Console.Write(".");
            }

            Console.WriteLine("Done.");
        }

        protected string formatDate(DateTime dtDate)
        {
            string fstr = string.Empty;

            // Uses the current culture's short date and short time formats.
            fstr = dtDate.ToShortDateString().ToString() + " " + dtDate.ToShortTimeString().ToString();

            return fstr;
        }

        /// <summary>
        /// Sizes below 1024 bytes show as "0 KB" only when empty and "1 KB" otherwise; larger sizes
        /// are floored to whole KB and formatted with a culture-independent NumberFormatInfo.
        /// Example: 1,536,000 bytes gives 1500, "n" gives "1,500.00", and removing ".00" gives
        /// "1,500 KB".
        /// </summary>
        protected string formatSize(long lSize)
        {
            string fstr = string.Empty;
            NumberFormatInfo ni = new NumberFormatInfo();
            long tmpSize = 0;

            if (lSize < 1024)
            {
                if (lSize == 0)
                {
                    fstr = "0";
                }
                else
                {
                    fstr = "1";
                }
            }
            else
            {
                tmpSize = (lSize / 1024);
                fstr = tmpSize.ToString("n", ni);
                fstr = fstr.Replace(".00", string.Empty);
            }

            return fstr + " KB";
        }

        /// <summary>
        /// Radio-style check: unchecks every item in the sender's drop-down and checks the sender.
        /// Every sibling is cast to ToolStripMenuItem, which the view submenu satisfies because it
        /// holds only menu items.
        /// </summary>
        private Control toolStripMenuItemChecked(object sender)
        {
            ToolStripMenuItem item = sender as ToolStripMenuItem;

            ToolStripDropDownMenu ownerItem = item.Owner as ToolStripDropDownMenu;

            foreach (ToolStripMenuItem Mi in ownerItem.Items)
            {
                Mi.Checked = false;
            }

            item.Checked = true;

            Control nwform = (Control)ownerItem.OwnerItem.Tag;

            return nwform;
        }

        /// <summary>
        /// Updates the menu to the current state each time it opens: up is hidden at the root, the
        /// view submenu checks the current View, and delete is shown only when something is
        /// selected.
        /// </summary>
        private void ContextMenu_Opening(object sender, CancelEventArgs e)
        {
            errinfo.Clear();

            ContextMenuStrip ctm = sender as ContextMenuStrip;

            if (ctm == null)
            {
                e.Cancel = true;

                return;
            }

            try
            {
                // Items[string] looks up by Name, which is why SetContextMenuStrip sets each Name
                // to its title.
                ToolStripMenuItem t = ctm.Items[strMenuTitle[3]] as ToolStripMenuItem;

                if (t != null)
                {
                    // Exact string comparison, so the root only matches when both paths are
                    // spelled the same way, including the trailing backslash.
                    t.Visible = (RootForder != CurrentForder);
                }

                ToolStripMenuItem ParentItem = ctm.Items[strMenuTitle[0]] as ToolStripMenuItem;

                if (ParentItem != null)
                {
                    switch (this.View)
                    {
                        case View.SmallIcon:
                            toolStripMenuItemChecked(ParentItem.DropDownItems[strSubMenuTitle1[0]]);
                            break;

                        case View.Tile:
                            toolStripMenuItemChecked(ParentItem.DropDownItems[strSubMenuTitle1[1]]);
                            break;

                        case View.List:
                            toolStripMenuItemChecked(ParentItem.DropDownItems[strSubMenuTitle1[3]]);
                            break;

                        case View.Details:
                            toolStripMenuItemChecked(ParentItem.DropDownItems[strSubMenuTitle1[4]]);
                            break;

                        // LargeIcon, the only View without its own case, lands here and checks
                        // アイコン.
                        default:
                            toolStripMenuItemChecked(ParentItem.DropDownItems[strSubMenuTitle1[2]]);
                            break;
                    }
                }

                ToolStripMenuItem item = ctm.Items[strMenuTitle[4]] as ToolStripMenuItem;

                if (item != null)
                {
                    ListView.SelectedListViewItemCollection SelectedFile = SelectedItems;
                    item.Visible = (SelectedFile.Count > 0 ? true : false);
                }
            }
            catch (Exception exp)
            {
                errinfo.MsgShow(Owner, exp.Message);
            }
        }

        /// <summary>
        /// 一つ上のフォルダを表示する
        /// </summary>
        private void ListViewEx_UpFolder_ColumnClick(object sender, EventArgs e)
        {
            using (CCursor cr = new CCursor(Owner as Control))
            {
                // At the root the up item is hidden, so GetUpFolder is not reached from the menu
                // there.
                PopulateFiles(GetUpFolder(CurrentForder));
            }
        }

        /// <summary>
        /// アイコン形式で縮小版で表示する。
        /// </summary>

        private void ListViewEx_ViewSmallIcon_ColumnClick(object sender, EventArgs e)
        {
            this.View = System.Windows.Forms.View.SmallIcon;
        }

        /// <summary>
        ///　アイコン形式で並べて表示する
        /// </summary>

        private void ListViewEx_ViewTile_ColumnClick(object sender, EventArgs e)
        {
            this.View = System.Windows.Forms.View.Tile;
        }

        /// <summary>
        /// アイコン形式でアイコン表示する
        /// </summary>

        private void ListViewEx_ViewLargeIcon_ColumnClick(object sender, EventArgs e)
        {
            this.View = System.Windows.Forms.View.LargeIcon;
        }

        /// <summary>
        /// アイコン形式で一覧表示する
        /// </summary>

        private void ListViewEx_ViewList_ColumnClick(object sender, EventArgs e)
        {
            this.View = System.Windows.Forms.View.List;
        }

        /// <summary>
        ///　アイコン形式で詳細表示する
        /// </summary>

        private void ListViewEx_ViewDetails_ColumnClick(object sender, EventArgs e)
        {
            this.View = System.Windows.Forms.View.Details;
        }

        /// <summary>
        /// 現在のフォルダを再表示する
        /// </summary>

        private void ListViewEx_latestinformation_ColumnClick(object sender, EventArgs e)
        {
            using (CCursor cr = new CCursor(Owner as Control))
            {
                PopulateFiles(CurrentForder);
            }
        }

        /// <summary>
        /// 選択されているファイルを削除する
        /// </summary>

        private void ListViewEx_DeleteFiles_ColumnClick(object sender, EventArgs e)
        {
            string strDelPath = string.Empty;

            // With single selection this holds one item when the menu is used, since the delete
            // item is hidden when nothing is selected.
            ListView.SelectedListViewItemCollection SelectedFile = SelectedItems;

            if (SelectedFile.Count == 1)
            {
                strDelPath = "'" + SelectedFile[0].Text + "' を削除しますか？";
            }
            else
            {
               strDelPath = "これらの " + SelectedFile.Count.ToString() + " の項目を削除しますか？";
            }

            // 確認ダイアログを表示する
            if (MessageBox.Show(
                this,
                strDelPath,
                "ファイルの削除の確認",
                System.Windows.Forms.MessageBoxButtons.YesNo,
                System.Windows.Forms.MessageBoxIcon.Question)
                    == System.Windows.Forms.DialogResult.Yes)
            {
                foreach (ListViewItem item in SelectedFile)
                {
                    string strDeleteFileName = CurrentForder + item.Text;

                    // File.Delete does not remove folders, so folders are detected first and
                    // deleted recursively.
                    if (Directory.Exists(strDeleteFileName))
                        Directory.Delete(strDeleteFileName, true);   // フォルダは中身ごと
                    else
                        File.Delete(strDeleteFileName);

                    // The row is removed only after its path was deleted on disk.
                    item.Remove();
                }
            }
        }


        /// <summary>
        /// Builds the up, view, refresh and delete items; if a ContextMenuStrip is already
        /// assigned, they are appended after a separator and its existing items are kept, otherwise
        /// a new strip is created.
        /// </summary>
        protected void SetContextMenuStrip()
        {
            // 上へ戻るを追加
            ToolStripMenuItem tmi0 = new ToolStripMenuItem(strMenuTitle[3]);
            // imageList is read before SetRootForder creates LargeImage and SmallImage, and each
            // menu image uses index 1 only when imageList is set.
            tmi0.Image = ((imageList != null) ? imageList.Images[1] : null);
            tmi0.Name = strMenuTitle[3];
            tmi0.Click += new System.EventHandler(this.ListViewEx_UpFolder_ColumnClick);

            // アイコン表示形式
            ToolStripMenuItem tmi1 = new ToolStripMenuItem(strMenuTitle[0]);
            tmi1.Name = strMenuTitle[0];
            tmi1.Image = ((imageList != null) ? imageList.Images[1] : null);

            ToolStripMenuItem vmi1 = new ToolStripMenuItem(strSubMenuTitle1[0]);
            vmi1.Image = ((imageList != null) ? imageList.Images[1] : null);
            vmi1.Name = strSubMenuTitle1[0];
            vmi1.Click += new System.EventHandler(this.ListViewEx_ViewSmallIcon_ColumnClick);

            ToolStripMenuItem vmi2 = new ToolStripMenuItem(strSubMenuTitle1[1]);
            vmi2.Image = ((imageList != null) ? imageList.Images[1] : null);
            vmi2.Name = strSubMenuTitle1[1];
            vmi2.Click += new System.EventHandler(this.ListViewEx_ViewTile_ColumnClick);

            ToolStripMenuItem vmi3 = new ToolStripMenuItem(strSubMenuTitle1[2]);
            vmi3.Image = ((imageList != null) ? imageList.Images[1] : null);
            vmi3.Name = strSubMenuTitle1[2];
            vmi3.Click += new System.EventHandler(this.ListViewEx_ViewLargeIcon_ColumnClick);

            ToolStripMenuItem vmi4 = new ToolStripMenuItem(strSubMenuTitle1[3]);
            vmi4.Image = ((imageList != null) ? imageList.Images[1] : null);
            vmi4.Name =  strSubMenuTitle1[3];
            vmi4.Click += new System.EventHandler(this.ListViewEx_ViewList_ColumnClick);

            ToolStripMenuItem vmi5 = new ToolStripMenuItem(strSubMenuTitle1[4]);
            vmi5.Image = ((imageList != null) ? imageList.Images[1] : null);
            vmi5.Name = strSubMenuTitle1[4];
            vmi5.Click += new System.EventHandler(this.ListViewEx_ViewDetails_ColumnClick);

            tmi1.DropDownItems.AddRange(new ToolStripItem[]
            {
                vmi1, vmi2, vmi3, vmi4, vmi5
            });

            // 最新の情報に更新
            ToolStripMenuItem tmi2 = new ToolStripMenuItem(strMenuTitle[2]);
            tmi2.Image = ((imageList != null) ? imageList.Images[1] : null);
            tmi2.Name = strMenuTitle[2];
            tmi2.Click += new System.EventHandler(this.ListViewEx_latestinformation_ColumnClick);

            // 削除
            ToolStripMenuItem tmi3 = new ToolStripMenuItem(strMenuTitle[4]);
            tmi3.Image = ((imageList != null) ? imageList.Images[1] : null);
            tmi3.Name = strMenuTitle[4];
            tmi3.Click += new System.EventHandler(this.ListViewEx_DeleteFiles_ColumnClick);

            if (ContextMenuStrip == null)
            {
                ContextMenuStrip ctm = new ContextMenuStrip();

                ctm.Opening += new CancelEventHandler(ContextMenu_Opening);
                ctm.Items.AddRange(new ToolStripItem[]
                {
                    tmi1, new ToolStripSeparator(), tmi0, tmi2, tmi3
                });
                ContextMenuStrip = ctm;
            }
            else
            {
                ContextMenuStrip ctm = ContextMenuStrip;

                ctm.Opening += new CancelEventHandler(ContextMenu_Opening);
                ctm.Items.AddRange(new ToolStripItem[]
                {
                    new ToolStripSeparator(), tmi1, new ToolStripSeparator(),
                     tmi0, tmi2, tmi3
                });
            }
        }

        private void ListViewEx_ItemDrag(object sender, ItemDragEventArgs e)
        {
        }

        private void ListViewEx_DragEnter(object sender, DragEventArgs e)
        {
            // Always offers Copy; DragDrop then acts only when the data holds a file drop.
            e.Effect = DragDropEffects.Copy;
        }

        private void ListViewEx_DragDrop(object sender, DragEventArgs e)
        {
            // ドラッグアンドドロップされたデータ（ファイル、フォルダ）を取得
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                // 現在のフォルダにコピーする。

                foreach (string path in (string[])e.Data.GetData(DataFormats.FileDrop))
                {
                    // Copies each dropped path into the shown folder under its own name; File.Copy
                    // without overwrite throws if the name exists, and that file's error is
                    // reported while the remaining paths are still tried.
                    string FileName = CurrentForder + Path.GetFileName(path);

                    try
                    {
                        File.Copy(path,  FileName);

                        // ItemAdd adds the copied file as a new row without repopulating the list.
                        ItemAdd(FileName);
                    }
                    catch (Exception exp)
                    {
                        errinfo.MsgShow(Owner, exp.Message);
                    }
                }
            }
        }
    }
}
