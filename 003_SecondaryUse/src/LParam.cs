/*
 * Holds the settings of one launcher button and fills them from one of two sources. GetIniString
 * reads a user ini section whose keys are a KeyName1 name plus the button's Tag. GetMasterParam
 * copies the columns of a DataRow. Multi-value settings are split on '^', so entries at the same
 * index line up across the arrays. A source leaves the fields it does not set unchanged.
 */
using System.Data;
using System.Windows.Forms;
using SysKobo.Stdlib;

namespace SecondaryUse
{
    /// <summary>
    /// ランチャーのボタンのパラメータ（ユーザーのiniファイル、または DBB_LAUNCHER の行）
    /// </summary>
    public class LParam
    {
        /// <summary>
        /// String.Split on an empty value yields a one-element array holding an empty string, which
        /// matches the array field defaults below.
        /// </summary>
        const char delimiter = '^';
        /// <summary>iniファイルのキー（＋ボタン番号）：ボタン名, プログラム, 起動パラメータ, クラス, メソッド, オプション</summary>
        public static string[] KeyName1 = { "Text", "Prg", "Param", "Class", "Method", "Options" };

        /// <summary>タイトル（タブ名）</summary>
        public string strTitle = string.Empty;
        public string strtooltip = string.Empty;
        /// <summary>プログラム、URL、またはDLL</summary>
        public string strPrg = string.Empty;
        /// <summary>起動パラメータ</summary>
        public string strParam = string.Empty;
        /// <summary>オプション（^区切り）</summary>
        public string strOptions = string.Empty;
        /// <summary>クラス・メソッド（^区切り、サブメニュー毎）</summary>
        public string[] strClass = { string.Empty };
        public string[] strMethod = { string.Empty };
        /// <summary>サブメニューのタイトル・プログラム・パラメータ（^区切り）</summary>
        public string[] strMTitle = { string.Empty };
        public string[] strMPrg = { string.Empty };
        public string[] strMParam = { string.Empty };
        /// <summary>起動したプログラムのウインドウタイトル（^区切り）</summary>
        public string[] strWTitle = { string.Empty };
        public string WorkingDirectory = string.Empty;
        /// <summary>クリップボードへコピーする文字列</summary>
        public string strClip = string.Empty;
        public int nImageNo;
        /// <summary>タブの重複起動 0:不可</summary>
        public int nTabDup;
        /// <summary>フォームへの組込の待ち時間（ms） 0:組み込まない</summary>
        public int nInForm;
        public int nInLoop;
        public bool bHideMain;
        /// <summary>1以上：別ユーザーで実行（RunAs）</summary>
        public int OtherUser;
        /// <summary>1以上：起動後にメインフォームを閉じる</summary>
        public int npExit;
        /// <summary>1以上：証明書が必要</summary>
        public int nCert;
        /// <summary>1：メインフォームを最小化</summary>
        public int wState;

        /// <summary>
        /// ユーザーのiniファイルから（ドロップ、ボタンの編集で登録したボタン）
        /// </summary>
        public void GetIniString(Button bt, string appName, string iniFileName)
        {
            // A key is a KeyName1 entry followed by the button's Tag text, so a button tagged "3"
            // reads Prg3, Param3, Class3, Method3 and Options3 from the appName section; a missing
            // key gives an empty string. The menu, window, clip and numeric fields are not read
            // here and keep what they held.
            var ini = new IniFileHandler(iniFileName);
            string no = bt.Tag.ToString();
            // The title comes from the button's caption rather than the Text key, so KeyName1[0]
            // is not read here.
            strTitle = bt.Text;
            strPrg = ini.GetIniString(appName, KeyName1[1] + no, string.Empty);
            strParam = ini.GetIniString(appName, KeyName1[2] + no, string.Empty);
            // Class and Method are split separately and paired by index: "A^B" with "Run^Show"
            // pairs A with Run and B with Show.
            strClass = ini.GetIniString(appName, KeyName1[3] + no, string.Empty).Split(delimiter);
            strMethod = ini.GetIniString(appName, KeyName1[4] + no, string.Empty).Split(delimiter);
            strOptions = ini.GetIniString(appName, KeyName1[5] + no, string.Empty);
        }

        /// <summary>
        /// マスター（DBB_LAUNCHER）の行から
        /// </summary>
        public void GetMasterParam(DataRow dr)
        {
            // A null row leaves every field unchanged. A DataRow throws ArgumentException for a
            // column its table lacks, so every column named below must be in the query.
            if (dr == null) return;
            strTitle = dr["TEXT"].ToString();
            strtooltip = dr["TOOLTIP"].ToString();
            strPrg = dr["PRG"].ToString();
            strParam = dr["PARAM"].ToString();
            strOptions = dr["OPTIONS"].ToString();
            strClass = dr["CLASS"].ToString().Split(delimiter);
            strMethod = dr["METHOD"].ToString().Split(delimiter);
            // Menu title, program and parameter arrays are split independently, so entries at the
            // same index describe one submenu item.
            strMTitle = dr["MENUTITLE"].ToString().Split(delimiter);
            strMPrg = dr["MENUPRG"].ToString().Split(delimiter);
            strMParam = dr["MENUPARAM"].ToString().Split(delimiter);
            strWTitle = dr["WTITLE"].ToString().Split(delimiter);
            WorkingDirectory = dr["WORKDIR"].ToString();
            strClip = dr["CLIP"].ToString();
            nImageNo = Tool.atoi(dr["IMAGENO"].ToString());
            nTabDup = Tool.atoi(dr["TABDUP"].ToString());
            nInForm = Tool.atoi(dr["INFORM"].ToString());
            nInLoop = Tool.atoi(dr["INLOOP"].ToString());
            // Numeric columns go through Tool.atoi on their text; bHideMain is true only when that
            // result is above zero.
            bHideMain = Tool.atoi(dr["HIDEMAIN"].ToString()) > 0;
            OtherUser = Tool.atoi(dr["OTHERUSER"].ToString());
            npExit = Tool.atoi(dr["PEXIT"].ToString());
            nCert = Tool.atoi(dr["CERT"].ToString());
            wState = Tool.atoi(dr["WSTATE"].ToString());
        }
    }
}
