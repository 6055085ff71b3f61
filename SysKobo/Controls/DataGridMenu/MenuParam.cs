using System.Data;
using System.Windows.Forms;
using SysKobo.DBService;
using SysKobo.Forms;

namespace SysKobo.Controls.DataGridMenu
{
    /// <summary>
    /// メニューから名前で呼び出すメソッドに渡すパラメータ
    /// </summary>
    public class MenuParam
    {
        /// <summary>オーナーフォーム</summary>
        public formBase fOwner;
        /// <summary>メインのタブコントロール（null: 別ウインドウ）</summary>
        public TabControl tabCon;
        /// <summary>メインのステータスバー</summary>
        public ToolStripStatusLabel toolLabel;
        public string strTitle = string.Empty;
        public string strParam = string.Empty;
        public string strOptions = string.Empty;
        /// <summary>タブのイメージ番号</summary>
        public int nImageNo;
        /// <summary>true: 条件なしで実行する</summary>
        public bool bForced;
        public DataSet dSet;
        public int nDBNo;
        /// <summary>1以上: タブページに表示する</summary>
        public int inform;
        public int MenuLevel;
        /// <summary>メニューを呼び出したグリッド</summary>
        public DataGridView dgv;
        public bool bHideOwner;

        public MenuParam(Form owner, TabControl tab, DBparam db, string title, string param, string options,
                         ToolStripStatusLabel label, int nInForm, bool bForce)
        {
            // fOwner is null when the owner is not a formBase, and ShowDialog then runs without
            // that owner.
            fOwner = owner as formBase;
            tabCon = tab;
            toolLabel = label;
            inform = nInForm;
            bForced = bForce;
            // SetString takes options before param, the reverse of this constructor's order. Keep
            // the arguments in this order.
            SetString(title, options, param);
        }
        /// <summary>
        /// Defaults are no status label, inform 0 (a separate window, not a tab page) and not
        /// forced.
        /// </summary>
        public MenuParam(Form owner, TabControl tab, DBparam db, string title, string param, string options)
            : this(owner, tab, db, title, param, options, null, 0, false)
        { }
        /// <summary>
        /// tabCon is always null here, and nImageNo and nDBNo are set only by this constructor.
        /// </summary>
        public MenuParam(formBase owner, DBparam db, ToolStripButton button, string title, bool bForce, int nImage, int nDB)
            : this(owner, null, db, title, string.Empty, string.Empty, null, 0, bForce)
        {
            nImageNo = nImage;
            nDBNo = nDB;
        }
        /// <summary>
        /// タイトル・オプション・パラメータの設定
        /// </summary>
        public void SetString(string title, string options, string param)
        {
            // Null is stored as empty, so the three strings are never null after construction.
            strTitle = title ?? string.Empty;
            strOptions = options ?? string.Empty;
            strParam = param ?? string.Empty;
        }
        /// <summary>
        /// コントロール（TopLevel=falseのフォーム等）を新しいタブページに入れる
        /// </summary>
        public TabPage CreateTabPage(Control con)
        {
            var page = new TabPage(strTitle);
            // The page Name equals the title, so two pages with the same title share one key in
            // the tab's page collection.
            page.Name = strTitle;
            // nImageNo stays 0, the first image, unless the toolbar constructor set it.
            page.ImageIndex = nImageNo;
            page.Controls.Add(con);
            return page;
        }
        /// <summary>
        /// オーナーフォームの上にモーダル表示
        /// </summary>
        public DialogResult ShowDialog(Form frm)
        {
            return frm.ShowDialog(fOwner);
        }
    }
}
