/*
 * Dialog that creates or edits a row in DBB_USER, or in terminal mode edits a DBB_TERM row,
 * including two sets of permission flags. On load it binds the SQL-group and menu-level combos,
 * reads the existing row when sid is set, then lists action titles from dbb_action in two
 * multi-select list boxes, pre-selected from the stored flag strings. On save it checks required
 * fields, turns the list selections back into flag strings by looking up each title's idx in the
 * kept action tables, and runs one INSERT or UPDATE. The connection wSrv, the action DataSet gSet
 * and the flag strings strAction1/strAction2 are shared across these steps, so Init_comboBox1 must
 * run before Load_User and Load_Action.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Forms;
using SysKobo.Stdlib;
using UseDBAccess;

namespace SecondaryUse.UForm
{
    /// <summary>
    /// 利用者ユーザ登録画面
    /// </summary>
    internal class Form09 : formBase
    {
        /// <summary>
        /// Default flag string of '0' characters, one position per action idx. It is the starting
        /// value when no flags are stored. Load_User also appends it as padding so that Substring
        /// at any idx below its length stays in range.
        /// </summary>
        private const string strIniFlg = "0000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000000";
        /// <summary>
        /// Connection used by every query here. Init_comboBox1 assigns it first, and Load_User
        /// assigns it again.
        /// </summary>
        websqlcmd wSrv;
        /// <summary>
        /// Empty means a new entry is inserted. Otherwise it is the key of the row to edit: USER_ID
        /// in user mode, TERM_NAME in terminal mode. Form9_Load reads it, so it must be set before
        /// the form is shown.
        /// </summary>
        public string sid = string.Empty;
        bool bTermUpdate;
        /// <summary>
        /// Per-action flag strings: the character at position idx is '1' when action idx is
        /// granted. strAction1 covers akbn 1 and strAction2 covers akbn 2.
        /// </summary>
        string strAction1 = string.Empty;
        string strAction2 = string.Empty;
        /// <summary>
        /// Action tables from Load_Action, kept so SetAction1/SetAction2 can map list titles back
        /// to idx.
        /// </summary>
        DataSet gSet;
        private IContainer components;
        private Label label1;
        private TextBox textBox1;
        private Label label2;
        private TextBox textBox2;
        private Label label3;
        private TextBox textBox3;
        private Label label4;
        private ComboBox comboBox1;
        private ComboBox comboBox2;
        private Label label5;
        private ComboBox comboBox3;
        private Label label6;
        private Button button41;
        private Button button40;
        private ErrorProvider errorProvider1;
        private CheckBox checkBox9;
        private CheckBox checkBox3;
        private TextBox textBox5;
        private ListBox listBox2;
        private ListBox listBox1;
        private Label label10;
        private Label label9;
        private CheckBox checkBox1;
        /// <summary>
        /// コントローラが初期化される
        /// </summary>
        public Form09(bool tmode)
        {
            InitializeComponent();
            if (DesignMode) return;
            // Chooses between editing DBB_TERM (true) and DBB_USER (false) for the whole form.
            bTermUpdate = tmode;
        }
        /// <summary>
        /// 画面ロード時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form9_Load(object sender, EventArgs e)
        {
            if (DesignMode) return;
            // Terminal rows have no ID, name or priority columns, so those controls are hidden and
            // textBox3 is relabelled to edit TERM_INFO.
            if (bTermUpdate)
            {
                Text = Tool.AppName + "端末更新";
                label1.Visible = false;
                label2.Visible = false;
                label3.Text = "備考";
                textBox1.Visible = false;
                textBox2.Visible = false;
                checkBox9.Visible = false;
            }
            else
            {
                Text = Tool.AppName + "利用者登録・更新";
            }
            // テキストボックスフォーカスをマウスカーソルのあるテキストボックスにする。
            Control_Event_Init(textBox1);
            Control_Event_Init(textBox2);
            Control_Event_Init(textBox3);
            Control_Event_Init(textBox5);
            Control_Event_Init(comboBox1);
            Control_Event_Init(comboBox2);
            Control_Event_Init(comboBox3);
            Control_Event_Init_tab(checkBox3);
            Control_Event_Init_tab(checkBox9);
            // Must come before Load_User: SelectedValue only matches once the combos are bound. It
            // also creates wSrv, which Load_Action uses.
            Init_comboBox1();
            if (sid == string.Empty)
            {
                // New entries default to the third item of comboBox2, which is stored as DATAVIEW
                // 2.
                comboBox2.SelectedIndex = 2;
            }
            else
            {
                Load_User();
            }
            // Runs last so strAction1/strAction2 already hold the loaded flags when list items are
            // pre-selected.
            Load_Action();
        }
        /// <summary>
        /// Doubles single quotes so text can sit inside a quoted SQL literal, e.g. O'Hara becomes
        /// O''Hara. Null becomes empty.
        /// </summary>
        private static string SqlText(string s)
        {
            return s == null ? string.Empty : s.Replace("'", "''");
        }
        /// <summary>
        /// Replaces an empty flag string with the default, then reports whether the character at
        /// the numeric idx is '1'. Example: with "0100…", idx "1" returns true and idx "0" returns
        /// false.
        /// </summary>
        private bool GetAction1(string strIdx)
        {
            if (strAction1 == string.Empty)
                strAction1 = strIniFlg;
            int idx = Tool.atoi(strIdx);
            if (strAction1.Substring(idx, 1) == "1") return true;
            return false;
        }
        private bool GetAction2(string strIdx)
        {
            if (strAction2 == string.Empty)
                strAction2 = strIniFlg;
            int idx = Tool.atoi(strIdx);
            if (strAction2.Substring(idx, 1) == "1") return true;
            return false;
        }
        private void Load_Action()
        {
            // Two queries, one per list: akbn 1 feeds listBox1 and akbn 2 feeds listBox2. Rows are
            // kept only when umuflg > 0 and the dbtype column has '1' at the 1-based position
            // equal to the numeric DBType of the current connection.
            string[] sqlstr = new string[2];
            sqlstr[0] = " select title, idx from dbb_action where akbn = 1 and umuflg > 0 ";
            sqlstr[0] += " and  substr( dbtype, " + ((int)wSrv.DBType).ToString() + ",1) = '1'";
            sqlstr[0] += " order by idx";
            sqlstr[1] = " select title, idx from dbb_action where akbn = 2 and umuflg > 0 ";
            sqlstr[1] += " and  substr( dbtype, " + ((int)wSrv.DBType).ToString() + ",1) = '1'";
            sqlstr[1] += " order by idx";
            int nItem = 0;
            try
            {
                using (var csr = new CCursor(this))
                {
                    // fill returns one table per query, in array order, so Tables[0] and Tables[1]
                    // line up with the two statements.
                    gSet = wSrv.fill(sqlstr);
                    if (dbsvex.IsServiceError(wSrv)) return;
                    listBox1.BeginUpdate();
                    listBox1.Items.Clear();
                    for (int i = 0; i < gSet.Tables[0].Rows.Count; i++)
                    {
                        DataRow row = gSet.Tables[0].Rows[i];
                        nItem = listBox1.Items.Add(row["title"].ToString());
                        // Selection comes from the flag at the row's idx, not from the row's
                        // position in the list.
                        listBox1.SetSelected(nItem, GetAction1(row["idx"].ToString()));
                    }
                    listBox1.EndUpdate();
                    listBox2.BeginUpdate();
                    listBox2.Items.Clear();
                    for (int i = 0; i < gSet.Tables[1].Rows.Count; i++)
                    {
                        DataRow row = gSet.Tables[1].Rows[i];
                        nItem = listBox2.Items.Add(row["title"].ToString());
                        listBox2.SetSelected(nItem, GetAction2(row["idx"].ToString()));
                    }
                    listBox2.EndUpdate();
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(this, err);
            }
        }
        /// <summary>
        /// 利用者ユーザデータを取得する
        /// </summary>
        private void Load_User()
        {
            string[] sqlstr = new string[1];
            if ( bTermUpdate )
            {
                // Terminal mode looks up by TERM_NAME and user mode by USER_ID, both keyed by sid.
                sqlstr[0] = "select * from DBB_TERM where TERM_NAME = '" + SqlText(sid) + "'";
            }
            else
            {
                sqlstr[0] = "select * from DBB_USER where USER_ID = '" + SqlText(sid) + "'";
            }
            try
            {
                using (var csr = new CCursor(this))
                {
                    wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr", "");
                    if (dbsvex.IsServiceError(wSrv)) return;
                    DataSet ds = wSrv.fill(sqlstr);
                    if (dbsvex.IsServiceError(wSrv)) return;
                    // If no row matches, Rows[0] throws and the catch shows the error; the form
                    // stays with default values.
                    DataRow row = ds.Tables[0].Rows[0];
                    // Padding with the default flags keeps short or empty stored values usable.
                    // Example: stored "101" becomes "101000…", so flags past its end read as '0'.
                    strAction1 = row["action1"].ToString() + strIniFlg;
                    strAction2 = row["action2"].ToString() + strIniFlg;
                    comboBox1.SelectedValue = row["SQL_GROUP"].ToString();
                    // DATAVIEW stores the index into comboBox2's fixed item list, not text.
                    comboBox2.SelectedIndex = Tool.atoi(row["DATAVIEW"].ToString());
                    comboBox3.SelectedValue = row["MLEVEL"].ToString();
                    textBox5.Text = row["SQL_GROUPS"].ToString();
                    // Flag columns hold "1" for on; anything else, including null, reads as off.
                    checkBox1.Checked = (row["INPORT"].ToString() == "1" ? true : false);
                    checkBox3.Checked = (row["SQLFREE"].ToString() == "1" ? true : false);
                    if ( bTermUpdate )
                    {
                        textBox3.Text = row["TERM_INFO"].ToString();
                    }
                    else
                    {
                        textBox1.Text = row["USER_ID"].ToString();
                        textBox2.Text = row["USER_NAME"].ToString();
                        textBox3.Text = row["DEPARTMENT"].ToString();
                        checkBox9.Checked = (row["TPRIORITY"].ToString() == "1" ? true : false);
                    }
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(this, err);
            }
        }
        /// <summary>
        /// SQLグループコンボボックスの初期化
        /// </summary>
        private void Init_comboBox1()
        {
            string[] sqlstr = new string[2];
            sqlstr[0] = " select ";
            sqlstr[0] += " SQL_GROUP, ";
            sqlstr[0] += " SQL_GROUP_NAME ";
            sqlstr[0] += " from DBB_GROUP ";
            // Both lists include only entries whose admin level does not exceed Sta.nAdmin, the
            // current level.
            sqlstr[0] += " where admin <= " + Sta.nAdmin.ToString();
            sqlstr[0] += " order by SQL_GROUP ";
            sqlstr[1] = " select SID, txt from DBB_MLEVEL ";
            sqlstr[1] += " where admin <= " + Sta.nAdmin.ToString();
            sqlstr[1] += "  order by SID ";
            try
            {
                using (var csr = new CCursor(this))
                {
                    wSrv = dbsvex.SetDataServer(this, "orcl_okitlhr", "");
                    if (dbsvex.IsServiceError(wSrv)) return;
                    DataSet ds = wSrv.fill(sqlstr);
                    if (dbsvex.IsServiceError(wSrv)) return;
                    // Column 1 (name or text) is shown and column 0 (SQL_GROUP or SID) is the
                    // value written back by the save methods.
                    comboBox1.DisplayMember = ds.Tables[0].Columns[1].ColumnName;
                    comboBox1.ValueMember = ds.Tables[0].Columns[0].ColumnName;
                    comboBox1.DataSource = ds.Tables[0];
                    comboBox3.DisplayMember = ds.Tables[1].Columns[1].ColumnName;
                    comboBox3.ValueMember = ds.Tables[1].Columns[0].ColumnName;
                    comboBox3.DataSource = ds.Tables[1];
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(this, err);
            }
        }
        /// <summary>
        /// Starts from the current flags cut to the default length, so flags for idx values not
        /// shown in listBox1 keep their stored state. Each list item is matched by title in
        /// Tables[0] to find its idx, and that position is set from the item's selection. This
        /// relies on strAction1 already being expanded by Load_User or GetAction1.
        /// </summary>
        private string SetAction1()
        {
            char[] cAction = strAction1.Substring(0, strIniFlg.Length).ToCharArray();
            string strRet = string.Empty;
            int idx = 0;
            string strTitle = string.Empty;
            for (int i = 0; i < listBox1.Items.Count; i++)
            {
                strTitle = listBox1.Items[i].ToString();
                // When several rows share a title, only the first row's idx is updated; titles
                // with no row change nothing.
                DataRow[] rows = gSet.Tables[0].Select("title = '" + strTitle + "'");
                if (rows.Length >= 1)
                {
                    idx = Tool.atoi(rows[0]["idx"].ToString());
                    // Example: an item whose row has idx 3 and is selected sets character 3 to
                    // '1'; deselected sets it to '0'.
                    cAction[idx] = listBox1.GetSelected(i) ? '1' : '0';
                }
            }
            strRet = new string(cAction);
            return strRet;
        }
        /// <summary>
        /// Same as SetAction1, but for listBox2, gSet.Tables[1] and strAction2.
        /// </summary>
        private string SetAction2()
        {
            char[] cAction = strAction2.Substring(0, strIniFlg.Length).ToCharArray();
            string strRet = string.Empty;
            int idx = 0;
            string strTitle = string.Empty;
            for (int i = 0; i < listBox2.Items.Count; i++)
            {
                strTitle = listBox2.Items[i].ToString();
                DataRow[] rows = gSet.Tables[1].Select("title = '" + strTitle + "'");
                if (rows.Length >= 1)
                {
                    idx = Tool.atoi(rows[0]["idx"].ToString());
                    cAction[idx] = listBox2.GetSelected(i) ? '1' : '0';
                }
            }
            strRet = new string(cAction);
            return strRet;
        }
        // 登録・変更
        /// <summary>
        /// 登録・変更button40をクリック時のイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button40_Click(object sender, EventArgs e)
        {
            // Clears earlier error marks before this round of checks.
            errinfo.Clear();
            errorProvider1.Clear();
            // ID and name are checked only in user mode, because they are hidden in terminal mode.
            if ( ! bTermUpdate)
            {
                errinfo.SetError(errorProvider1, textBox1);
                errinfo.SetError(errorProvider1, textBox2);
            }
            errinfo.SetError(errorProvider1, textBox3);
            // Stops the save if any checked field was flagged.
            if (errinfo.GetError(errorProvider1)) return;

            // Chooses insert or update from sid alone.
            if (sid == string.Empty)
            {
                if (user_insert())
                {
                    // Closes with OK only after the write succeeds; on failure the dialog stays
                    // open with its input.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
            else
            {
                if (user_update())
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }
        /// <summary>
        /// 利用者ユーザ新規登録
        /// </summary>
        /// <returns></returns>
        private bool user_insert()
        {
            string[] sqlstr = new string[1];
            try
            {
                using (var csr = new CCursor(this))
                {
                    // The column list and the VALUES list must stay in the same order; each value
                    // is quoted except UPYMD, which takes the server date expression from
                    // sysdate1.
                    sqlstr[0] = "insert into DBB_USER ( ";
                    sqlstr[0] += " action1,action2, ";
                    sqlstr[0] += "USER_ID, USER_NAME, DEPARTMENT, SQL_GROUPS, ";
                    sqlstr[0] += "SQL_GROUP, DATAVIEW, MLEVEL, ";
                    sqlstr[0] += "TPRIORITY, INPORT, ";
                    sqlstr[0] += " SQLFREE, UPYMD ) VALUES ( ";
                    sqlstr[0] += "'" + SetAction1() + "',";
                    sqlstr[0] += "'" + SetAction2() + "',";
                    sqlstr[0] += "'" + SqlText(textBox1.Text) + "',";
                    sqlstr[0] += "'" + SqlText(textBox2.Text) + "',";
                    sqlstr[0] += "'" + SqlText(textBox3.Text) + "',";
                    sqlstr[0] += "'" + SqlText(textBox5.Text) + "',";
                    sqlstr[0] += "'" + comboBox1.SelectedValue.ToString() + "',";
                    sqlstr[0] += "'" + comboBox2.SelectedIndex.ToString() + "',";
                    sqlstr[0] += "'" + comboBox3.SelectedValue.ToString() + "',";
                    // Booleans are written as '1' or '0', matching how Load_User reads them back.
                    sqlstr[0] += "'" + (checkBox9.Checked ? 1 : 0) + "',";
                    sqlstr[0] += "'" + (checkBox1.Checked ? 1 : 0) + "',";
                    sqlstr[0] += "'" + (checkBox3.Checked ? 1 : 0) + "',";
                    sqlstr[0] += wSrv.sysdate1() + " )";
                    wSrv.CRLFExecuteNonQuery(sqlstr);
                    // A reported database error returns false so the caller keeps the form open.
                    if (IsDBError(this, wSrv, "")) return false;
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(this, err);
                return false;
            }
            return true;
        }
        /// <summary>
        /// 利用者ユーザ更新
        /// </summary>
        /// <returns></returns>
        private bool user_update()
        {
            string[] sqlstr = new string[1];
            try
            {
                using (var csr = new CCursor(this))
                {
                    if ( bTermUpdate )
                    {
                        // Writes only the columns a terminal row has; TERM_INFO comes from
                        // textBox3.
                        sqlstr[0] = "update DBB_TERM set ";
                        sqlstr[0] += " action1 = '" + SetAction1() + "',";
                        sqlstr[0] += " action2 = '" + SetAction2() + "',";
                        sqlstr[0] += "TERM_INFO = '" + SqlText(textBox3.Text) + "',";
                        sqlstr[0] += "SQL_GROUPS = '" + SqlText(textBox5.Text) + "',";
                        sqlstr[0] += "SQL_GROUP = '" + comboBox1.SelectedValue.ToString() + "',";
                        sqlstr[0] += "DATAVIEW = '" + comboBox2.SelectedIndex.ToString() + "',";
                        sqlstr[0] += "MLEVEL = '" + comboBox3.SelectedValue.ToString() + "',";
                        sqlstr[0] += "INPORT = '" + (checkBox1.Checked ? 1 : 0) + "',";
                        sqlstr[0] += "SQLFREE = '" + (checkBox3.Checked ? 1 : 0) + "',";
                        sqlstr[0] += " UPYMD =  " + wSrv.sysdate1();
                        // Keyed by the original sid rather than the text boxes.
                        sqlstr[0] += " where TERM_NAME = '" + SqlText(sid) + "'";
                    }
                    else
                    {
                        sqlstr[0] = "update DBB_USER set ";
                        sqlstr[0] += " action1 = '" + SetAction1() + "',";
                        sqlstr[0] += " action2 = '" + SetAction2() + "',";
                        // USER_ID can be changed here because the WHERE clause uses the original
                        // sid.
                        sqlstr[0] += "USER_ID = '" + SqlText(textBox1.Text) + "',";
                        sqlstr[0] += "USER_NAME = '" + SqlText(textBox2.Text) + "',";
                        sqlstr[0] += "DEPARTMENT = '" + SqlText(textBox3.Text) + "',";
                        sqlstr[0] += "SQL_GROUPS = '" + SqlText(textBox5.Text) + "',";
                        sqlstr[0] += "SQL_GROUP = '" + comboBox1.SelectedValue.ToString() + "',";
                        sqlstr[0] += "DATAVIEW = '" + comboBox2.SelectedIndex.ToString() + "',";
                        sqlstr[0] += "MLEVEL = '" + comboBox3.SelectedValue.ToString() + "',";
                        sqlstr[0] += "TPRIORITY = '" + (checkBox9.Checked ? 1 : 0) + "',";
                        sqlstr[0] += "INPORT = '" + (checkBox1.Checked ? 1 : 0) + "',";
                        sqlstr[0] += "SQLFREE = '" + (checkBox3.Checked ? 1 : 0) + "',";
                        sqlstr[0] += " UPYMD =  " + wSrv.sysdate1();
                        sqlstr[0] += " where USER_ID = '" + SqlText(sid) + "'";
                    }
                    wSrv.CRLFExecuteNonQuery(sqlstr);
                    if (IsDBError(this, wSrv, "")) return false;
                }
            }
            catch (Exception err)
            {
                errinfo.MsgShow(this, err);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Disposes the designer container (and the ErrorProvider it owns) before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the layout. The Load and button40 Click handlers are attached here, and button41
        /// is the CancelButton with DialogResult.Cancel, so closing needs no handler.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form09));
            label1 = new Label();
            textBox1 = new TextBox();
            label2 = new Label();
            textBox2 = new TextBox();
            label3 = new Label();
            textBox3 = new TextBox();
            label4 = new Label();
            comboBox1 = new ComboBox();
            comboBox2 = new ComboBox();
            label5 = new Label();
            comboBox3 = new ComboBox();
            label6 = new Label();
            button41 = new Button();
            button40 = new Button();
            errorProvider1 = new ErrorProvider(components);
            checkBox9 = new CheckBox();
            checkBox3 = new CheckBox();
            textBox5 = new TextBox();
            listBox1 = new ListBox();
            listBox2 = new ListBox();
            label9 = new Label();
            label10 = new Label();
            checkBox1 = new CheckBox();
            ((ISupportInitialize)errorProvider1).BeginInit();
            SuspendLayout();
            // label1
            label1.AutoSize = true;
            label1.Location = new Point(35, 28);
            label1.Name = "label1";
            label1.Size = new Size(52, 12);
            label1.TabIndex = 0;
            label1.Text = "利用者ID";
            // textBox1
            textBox1.BorderStyle = BorderStyle.FixedSingle;
            textBox1.ImeMode = ImeMode.Off;
            textBox1.Location = new Point(137, 26);
            textBox1.MaxLength = 6;
            textBox1.Name = "textBox1";
            textBox1.Size = new Size(128, 19);
            textBox1.TabIndex = 1;
            // label2
            label2.AutoSize = true;
            label2.Location = new Point(35, 53);
            label2.Name = "label2";
            label2.Size = new Size(53, 12);
            label2.TabIndex = 2;
            label2.Text = "利用者名";
            // textBox2
            textBox2.BorderStyle = BorderStyle.FixedSingle;
            textBox2.ImeMode = ImeMode.On;
            textBox2.Location = new Point(137, 51);
            textBox2.MaxLength = 30;
            textBox2.Name = "textBox2";
            textBox2.Size = new Size(128, 19);
            textBox2.TabIndex = 3;
            // label3
            label3.AutoSize = true;
            label3.Location = new Point(35, 78);
            label3.Name = "label3";
            label3.Size = new Size(65, 12);
            label3.TabIndex = 4;
            label3.Text = "利用者部門";
            // textBox3
            textBox3.BorderStyle = BorderStyle.FixedSingle;
            textBox3.ImeMode = ImeMode.On;
            textBox3.Location = new Point(137, 76);
            textBox3.MaxLength = 50;
            textBox3.Name = "textBox3";
            textBox3.Size = new Size(246, 19);
            textBox3.TabIndex = 5;
            // label4
            label4.AutoSize = true;
            label4.Location = new Point(35, 104);
            label4.Name = "label4";
            label4.Size = new Size(64, 12);
            label4.TabIndex = 6;
            label4.Text = "SQLグループ";
            // comboBox1
            comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox1.FlatStyle = FlatStyle.Flat;
            comboBox1.FormattingEnabled = true;
            comboBox1.Location = new Point(137, 101);
            comboBox1.MaxDropDownItems = 20;
            comboBox1.Name = "comboBox1";
            comboBox1.Size = new Size(246, 20);
            comboBox1.TabIndex = 7;
            // comboBox2
            comboBox2.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox2.FlatStyle = FlatStyle.Flat;
            comboBox2.FormattingEnabled = true;
            comboBox2.Items.AddRange(new object[] { "", "SQLite", "Oracle" });
            comboBox2.Location = new Point(137, 163);
            comboBox2.Name = "comboBox2";
            comboBox2.Size = new Size(128, 20);
            comboBox2.TabIndex = 10;
            // label5
            label5.AutoSize = true;
            label5.Location = new Point(35, 166);
            label5.Name = "label5";
            label5.Size = new Size(46, 12);
            label5.TabIndex = 9;
            label5.Text = "SQL DB";
            // comboBox3
            comboBox3.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox3.FlatStyle = FlatStyle.Flat;
            comboBox3.FormattingEnabled = true;
            comboBox3.Location = new Point(137, 189);
            comboBox3.Name = "comboBox3";
            comboBox3.Size = new Size(128, 20);
            comboBox3.TabIndex = 12;
            // label6
            label6.AutoSize = true;
            label6.Location = new Point(35, 192);
            label6.Name = "label6";
            label6.Size = new Size(93, 12);
            label6.TabIndex = 11;
            label6.Text = "メニュー表示レベル";
            // button41
            button41.BackColor = SystemColors.Control;
            button41.DialogResult = DialogResult.Cancel;
            button41.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            button41.ForeColor = Color.Black;
            button41.Location = new Point(37, 436);
            button41.Name = "button41";
            button41.Size = new Size(137, 38);
            button41.TabIndex = 20;
            button41.Text = "閉じる";
            button41.TextAlign = ContentAlignment.MiddleRight;
            button41.UseVisualStyleBackColor = true;
            // button40
            button40.BackColor = SystemColors.Control;
            button40.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            button40.ForeColor = Color.Black;
            button40.Location = new Point(233, 436);
            button40.Name = "button40";
            button40.Size = new Size(137, 38);
            button40.TabIndex = 21;
            button40.Text = "登録・変更";
            button40.TextAlign = ContentAlignment.MiddleRight;
            button40.UseVisualStyleBackColor = true;
            button40.Click += new EventHandler(button40_Click);
            // errorProvider1
            errorProvider1.ContainerControl = this;
            // checkBox9
            checkBox9.AutoSize = true;
            checkBox9.FlatStyle = FlatStyle.Flat;
            checkBox9.Location = new Point(37, 236);
            checkBox9.Name = "checkBox9";
            checkBox9.Size = new Size(93, 16);
            checkBox9.TabIndex = 13;
            checkBox9.Text = "端末設定優先";
            checkBox9.UseVisualStyleBackColor = true;
            // checkBox3
            checkBox3.AutoSize = true;
            checkBox3.FlatStyle = FlatStyle.Flat;
            checkBox3.Location = new Point(37, 258);
            checkBox3.Name = "checkBox3";
            checkBox3.Size = new Size(128, 16);
            checkBox3.TabIndex = 14;
            checkBox3.Text = "参照SQLグループ変更";
            checkBox3.UseVisualStyleBackColor = true;
            // textBox5
            textBox5.BorderStyle = BorderStyle.FixedSingle;
            textBox5.ImeMode = ImeMode.Off;
            textBox5.Location = new Point(137, 127);
            textBox5.MaxLength = 50;
            textBox5.Name = "textBox5";
            textBox5.Size = new Size(246, 19);
            textBox5.TabIndex = 8;
            // listBox1
            listBox1.FormattingEnabled = true;
            listBox1.ItemHeight = 12;
            listBox1.Location = new Point(420, 28);
            listBox1.Name = "listBox1";
            listBox1.SelectionMode = SelectionMode.MultiSimple;
            listBox1.Size = new Size(218, 220);
            listBox1.TabIndex = 17;
            // listBox2
            listBox2.FormattingEnabled = true;
            listBox2.ItemHeight = 12;
            listBox2.Location = new Point(420, 280);
            listBox2.Name = "listBox2";
            listBox2.SelectionMode = SelectionMode.MultiSimple;
            listBox2.Size = new Size(218, 184);
            listBox2.TabIndex = 19;
            // label9
            label9.AutoSize = true;
            label9.Location = new Point(403, 9);
            label9.Name = "label9";
            label9.Size = new Size(53, 12);
            label9.TabIndex = 16;
            label9.Text = "基本機能";
            // label10
            label10.AutoSize = true;
            label10.Location = new Point(403, 265);
            label10.Name = "label10";
            label10.Size = new Size(53, 12);
            label10.TabIndex = 18;
            label10.Text = "拡張機能";
            // checkBox1
            checkBox1.AutoSize = true;
            checkBox1.FlatStyle = FlatStyle.Flat;
            checkBox1.Location = new Point(37, 280);
            checkBox1.Name = "checkBox1";
            checkBox1.Size = new Size(79, 16);
            checkBox1.TabIndex = 15;
            checkBox1.Text = "インポート可";
            checkBox1.UseVisualStyleBackColor = true;
            // Form09
            AutoScaleDimensions = new SizeF(6F, 12F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = button41;
            ClientSize = new Size(659, 495);
            Controls.Add(checkBox1);
            Controls.Add(label10);
            Controls.Add(label9);
            Controls.Add(listBox2);
            Controls.Add(listBox1);
            Controls.Add(textBox5);
            Controls.Add(checkBox3);
            Controls.Add(checkBox9);
            Controls.Add(button41);
            Controls.Add(button40);
            Controls.Add(comboBox3);
            Controls.Add(label6);
            Controls.Add(comboBox2);
            Controls.Add(label5);
            Controls.Add(comboBox1);
            Controls.Add(label4);
            Controls.Add(textBox3);
            Controls.Add(label3);
            Controls.Add(textBox2);
            Controls.Add(textBox1);
            Controls.Add(label2);
            Controls.Add(label1);
            Icon = ((Icon)(resources.GetObject("$this.Icon")));
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Form09";
            ShowInTaskbar = false;
            Text = "SecondaryUse利用者登録・更新";
            Load += new EventHandler(Form9_Load);
            ((ISupportInitialize)errorProvider1).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
