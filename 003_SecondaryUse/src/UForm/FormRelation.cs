/*
 * Joins two DataTables that the caller has chosen and shows the joined result. Callers fill slot 0
 * (parent) and slot 1 (child) through CustomTablesAdd, which stores copies in Custom, and can
 * check the slots with IsData and IsShowData before showing the form. On load, each list box shows
 * the columns of one table. The join button builds a DataRelation on the two selected columns and
 * flattens it into a left-outer-join table. That table goes into Kekka for the caller to read
 * after the dialog returns OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using SysKobo.Stdlib;
using SysKobo.Forms;
using SysKobo.DBService;
using System.Collections.Generic;
using UseDBAccess;

namespace SecondaryUse.UForm
{
    internal class FormRelation : formBase
    {
        /// <summary>
        /// The {0} placeholder takes the display name of the table whose list box has no selection.
        /// </summary>
        const string strMsg = "{0}テーブルのカラムを選んでください";
        /// <summary>
        /// One fixed relation name, so each join removes the previous relation before it adds a new
        /// one.
        /// </summary>
        const string strNewTName = "NewTable";
        /// <summary>
        /// Table names in slot order, 0 for the parent and 1 for the child; an empty or null entry
        /// means the slot is free.
        /// </summary>
        public string[] strCTable = new string[2];
        public string[] strCName = new string[2];
        /// <summary>
        /// Holds copies of the chosen tables, so the relation and its constraints never touch the
        /// caller's own tables.
        /// </summary>
        public DataSet Custom;
        /// <summary>
        /// After a successful join the result table is at index 0.
        /// </summary>
        public DataSet Kekka;
        /// <summary>
        /// Fixed title for each slot, used by GetNameText.
        /// </summary>
        readonly string[] strTitle = new string[]{"ﾃｰﾌﾞﾙ1(親)", "ﾃｰﾌﾞﾙ2(子)"};

        private IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private Label label2;
        private Label label1;
        private ListBox listBox2;
        private ListBox listBox1;
        private Button button41;
        private Button button40;

        public FormRelation()
        {
            InitializeComponent();
            // The designer creates the form without the DataSets, so any code that runs at design
            // time must not touch them.
            if (this.DesignMode)
            {
                return;
            }
            Custom = new DataSet();
            Kekka = new DataSet();
        }

        public bool CustomTablesAdd(object sender, DataTable dt, int nIndex, string strName1, string strName2)
        {
            bool flg = false;
            // Every slot is checked, not only nIndex, so a table already in either slot is
            // rejected and the same table can't be joined to itself.
            foreach (string val in strCTable)
            {
                if (val == dt.TableName)
                    flg = true;
            }
            if (!flg)
            {
                // Nothing is removed from Custom here, so filling a slot a second time without
                // DataClear leaves the earlier copy in Custom.
                strCTable[nIndex] = dt.TableName;
                strCName[nIndex] = Tool.IsString(new string[]{strName1, strName2});
                Custom.Tables.Add(dt.Copy());
            }
            else
            {
                // The caller passes the form that shows the message as sender, and it has to be a
                // formBase.
                formBase frmSays = sender as formBase;
                frmSays.MessageInfo("既に選択されています。");
            }
            return !flg;
        }

        public bool IsData(int nIndex)
        {
            // Needs both a non-empty name in the slot and at least nIndex + 1 tables in Custom.
            if (this.Custom.Tables.Count > nIndex && Tool.IsNoEmpty(this.strCTable[nIndex]))
                return true;
            return false;
        }
        public string GetNameText(int nIndex)
        {
            if(string.IsNullOrEmpty(this.strCTable[nIndex]))
                return this.strTitle[nIndex];
            // For example, a named slot 1 shows the title followed by the name in parentheses.
            return string.Format("{0}({1})", this.strTitle[nIndex], this.strCName[nIndex]);
        }
        
        public void DataClear()
        {
            for (var i = 0; i < this.strCTable.Length; i++)
            {
                this.strCTable[i] = string.Empty;
                this.strCName[i] = string.Empty;
            }
            Custom.Clear();
            // Relations and constraints go away with the old DataSet; Kekka is left as it is.
            Custom.Dispose();
            Custom = new DataSet();
        }

        public bool IsShowData()
        {
            // The form needs both tables, because Load and the join look up both names in Custom.
            if (this.Custom.Tables.Count > 1 && Tool.IsNoEmpty(this.strCTable[0]) && Tool.IsNoEmpty(this.strCTable[1]))
                return true;
            return false;
        }

        private void FormRelation_Load(object sender, EventArgs e)
        {
            if(this.DesignMode)
                return;
            this.label1.Text = strCName[0];
            this.label2.Text = strCName[1];
            listBox1.BeginUpdate();
            listBox1.Items.Clear();
            // Custom.Tables returns null for an unknown name, so showing the form without both
            // slots filled throws here.
            var FirstTable = Custom.Tables[strCTable[0]];
            for (int i = 0; i < FirstTable.Columns.Count; i++) 
            {
                listBox1.Items.Add(FirstTable.Columns[i].ColumnName);
            }
            listBox1.EndUpdate();
            listBox2.BeginUpdate();
            listBox2.Items.Clear();
            FirstTable = Custom.Tables[strCTable[1]];
            for (int i = 0; i < FirstTable.Columns.Count; i++)
            {
                listBox2.Items.Add(FirstTable.Columns[i].ColumnName);
            }
            listBox2.EndUpdate();
        }

        void button40_Click(object sender, EventArgs e)
        {
            if (listBox1.SelectedIndex < 0)
            {
                MessageInfo(string.Format(strMsg, strCName[0]));
                return;
            }
            if (listBox2.SelectedIndex < 0)
            {
                MessageInfo(string.Format(strMsg, strCName[1]));
                return;
            }
            DataTable FirstTable = Custom.Tables[strCTable[0]];
            DataTable SecondTable = Custom.Tables[strCTable[1]];
            string strRowName1 = listBox1.Text, strRowName2 = listBox2.Text;
            try
            {
                // Removes the relation from an earlier click, so pressing the button again after a
                // failed or changed choice does not fail on a duplicate name.
                if (Custom.Relations.IndexOf(strNewTName) >= 0)
                    Custom.Relations.Remove(strNewTName);
                // With createConstraints true, the parent column must have unique values and each
                // child value must match a parent row; otherwise this throws, the error is shown
                // and the dialog stays open.
                DataRelation relation = new DataRelation(strNewTName, FirstTable.Columns[strRowName1], SecondTable.Columns[strRowName2], true);
                Custom.Relations.Add(relation);
                DataTable Tbl = new DataTable();
                foreach (DataRelation aRelation in Custom.Relations)
                {
                    foreach (DataColumn col in aRelation.ParentTable.Columns)
                    {
                        // Columns are merged by name, so a child column that shares a parent
                        // column's name uses the same slot, and the child's value replaces the
                        // parent's.
                        if (Tbl.Columns.IndexOf(col.ColumnName) < 0)
                            Tbl.Columns.Add(col.ColumnName, col.DataType);
                        System.Console.WriteLine(col.ColumnName);
                    }
                    foreach (DataColumn col in aRelation.ChildTable.Columns)
                    {
                        if (Tbl.Columns.IndexOf(col.ColumnName) < 0)
                            Tbl.Columns.Add(col.ColumnName, col.DataType);
                        System.Console.WriteLine(col.ColumnName);
                    }
                    // Each parent row gives one output row per child, or one row with the child
                    // columns left DBNull when it has none; a parent with 2 children gives 2 rows,
                    // one with none gives 1.
                    foreach (DataRow wr in FirstTable.Rows)
                    {
                        // ViewRow is never added itself; it is reused as a buffer and its values
                        // are copied into a new row on each add.
                        DataRow ViewRow = Tbl.NewRow();
                        foreach (DataColumn col in aRelation.ParentTable.Columns)
                        {
                            ViewRow[col.ColumnName] = wr[col.ColumnName];
                        }
                        DataRow[] Rows = wr.GetChildRows(strNewTName);
                        if (Rows.Length < 1)
                            ViewTblRowsAdd(Tbl, ViewRow, ViewRow.ItemArray);
                        else
                        {
                            foreach (DataRow aRow in wr.GetChildRows(strNewTName))
                            {
                                foreach (DataColumn col in aRelation.ChildTable.Columns)
                                {
                                    // Every child column is overwritten for each child, so no
                                    // values are left over from the previous child.
                                    ViewRow[col.ColumnName] = aRow[col.ColumnName];
                                }
                                ViewTblRowsAdd(Tbl, ViewRow, ViewRow.ItemArray);
                            }
                        }
                    }
                }
                // Only the first result table is replaced, so Kekka holds one result at a time.
                if (Kekka.Tables.Count > 0)
                    Kekka.Tables.RemoveAt(0);
                Kekka.Tables.Add(Tbl);
            }
            catch (Exception ex)
            {
                errinfo.MsgShow(this, ex);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
        
        void ViewTblRowsAdd(DataTable ViewTbl, DataRow wr, object[] itemArray)
        {
            try
            {
                // A row that fails to add, for example because a value can't be converted to the
                // column type, is skipped without notice, and the join goes on.
                ViewTbl.Rows.Add(itemArray);
            }
            catch
            {
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormRelation));
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.label2 = new Label();
            this.label1 = new Label();
            this.listBox2 = new ListBox();
            this.listBox1 = new ListBox();
            this.button41 = new Button();
            this.button40 = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 36F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.label2, 2, 0);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.listBox2, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.listBox1, 0, 1);
            this.tableLayoutPanel1.Location = new Point(13, 13);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 7.78098F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 92.21902F));
            this.tableLayoutPanel1.Size = new Size(558, 347);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.Location = new Point(300, 7);
            this.label2.Name = "label2";
            this.label2.Size = new Size(35, 12);
            this.label2.TabIndex = 1;
            this.label2.Text = "label2";
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.Location = new Point(3, 7);
            this.label1.Name = "label1";
            this.label1.Size = new Size(35, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            // 
            // listBox2
            // 
            this.listBox2.FormattingEnabled = true;
            this.listBox2.ItemHeight = 12;
            this.listBox2.Location = new Point(300, 30);
            this.listBox2.Name = "listBox2";
            this.listBox2.Size = new Size(248, 304);
            this.listBox2.TabIndex = 3;
            // 
            // listBox1
            // 
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 12;
            this.listBox1.Location = new Point(3, 30);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new Size(248, 304);
            this.listBox1.TabIndex = 2;
            // 
            // button41
            // 
            this.button41.BackColor = SystemColors.Control;
            this.button41.DialogResult = DialogResult.Cancel;
            this.button41.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button41.ForeColor = Color.Black;
            this.button41.Location = new Point(233, 366);
            this.button41.Name = "button41";
            this.button41.Size = new Size(137, 27);
            this.button41.TabIndex = 22;
            this.button41.Text = "キャンセル";
            this.button41.TextAlign = ContentAlignment.MiddleRight;
            this.button41.UseVisualStyleBackColor = true;
            // 
            // button40
            // 
            this.button40.BackColor = SystemColors.Control;
            this.button40.Font = new Font("MS UI Gothic", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(128)));
            this.button40.ForeColor = Color.Black;
            this.button40.Location = new Point(429, 366);
            this.button40.Name = "button40";
            this.button40.Size = new Size(137, 27);
            this.button40.TabIndex = 23;
            this.button40.Text = "結合表示";
            this.button40.TextAlign = ContentAlignment.MiddleRight;
            this.button40.UseVisualStyleBackColor = true;
            this.button40.Click += new EventHandler(this.button40_Click);
            // 
            // FormRelation
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(583, 405);
            this.Controls.Add(this.button41);
            this.Controls.Add(this.button40);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRelation";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "データの結合（結合カラムの選択）";
            this.Load += new EventHandler(this.FormRelation_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
