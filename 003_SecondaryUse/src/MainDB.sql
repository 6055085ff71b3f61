-- メインデータベース（SQLite）のスキーマ
-- dbsvex.InitMainDBMS が新しいデータベースファイルに適用する。
-- 文は行末の ; で区切る。-- で始まる行は読み飛ばす。
-- 利用者・職員はデータ（README の追加例を参照）。

-- 職員（ログインSQL account1/account2/account3 が読む）
CREATE TABLE T_STAFF (
  STAFFCODE      TEXT PRIMARY KEY,
  PASSWORD       TEXT,
  KANJINAME      TEXT,
  WARDCODE       TEXT,
  WARDNAME       TEXT,
  PROFESSIONCODE TEXT,
  MAINBRANCH     TEXT,
  DEPARTMENT     TEXT,
  GENENO         TEXT,
  FELICAID       TEXT
);

-- 利用者（action1/action2 は DBB_ACTION.idx 位置の許可フラグ '0'/'1'）
CREATE TABLE DBB_USER (
  USER_ID    TEXT PRIMARY KEY,
  USER_NAME  TEXT,
  DEPARTMENT TEXT,
  SQL_GROUP  INTEGER DEFAULT 0,
  SQL_GROUPS TEXT,
  DATAVIEW   INTEGER DEFAULT 0,
  MLEVEL     INTEGER DEFAULT 0,
  ADMIN      INTEGER DEFAULT 0,
  TPRIORITY  INTEGER DEFAULT 0,
  INPORT     INTEGER DEFAULT 0,
  SQLFREE    INTEGER DEFAULT 0,
  ACTION1    TEXT DEFAULT '',
  ACTION2    TEXT DEFAULT '',
  INVALID    INTEGER DEFAULT 0,
  TERM_NAME  TEXT,
  RUNINFO    INTEGER DEFAULT 0,
  LINCNT     INTEGER DEFAULT 0,
  RUNDATE    TEXT,
  UPYMD      TEXT
);

-- 端末
CREATE TABLE DBB_TERM (
  TERM_NAME  TEXT PRIMARY KEY,
  TERM_IP    TEXT,
  TERM_INFO  TEXT,
  SQL_GROUP  INTEGER DEFAULT 0,
  SQL_GROUPS TEXT,
  DATAVIEW   INTEGER DEFAULT 0,
  MLEVEL     INTEGER DEFAULT 0,
  ADMIN      INTEGER DEFAULT 0,
  INPORT     INTEGER DEFAULT 0,
  SQLFREE    INTEGER DEFAULT 0,
  ACTION1    TEXT DEFAULT '',
  ACTION2    TEXT DEFAULT '',
  INVALID    INTEGER DEFAULT 0,
  AUTORUN    INTEGER DEFAULT 0,
  VERSION    TEXT,
  TOKEN      TEXT,
  RUNINFO    INTEGER DEFAULT 0,
  LINCNT     INTEGER DEFAULT 0,
  RUNDATE    TEXT,
  UPYMD      TEXT
);

-- SQLグループ（SQL_GROUP・SID は TEXT：Form09 のコンボは値を文字列で選ぶ。Mono の SelectedValue は型を変換しない）
CREATE TABLE DBB_GROUP (
  SQL_GROUP      TEXT PRIMARY KEY,
  SQL_GROUP_NAME TEXT,
  SQL_GROUP_INFO TEXT,
  FOLDER         TEXT,
  ADMIN          INTEGER DEFAULT 0
);

-- メニュー表示レベル
CREATE TABLE DBB_MLEVEL (
  SID   TEXT PRIMARY KEY,
  TXT   TEXT,
  ADMIN INTEGER DEFAULT 0
);

-- パラメータ
CREATE TABLE DBB_PARAM (
  PKEY   TEXT PRIMARY KEY,
  VALUE1 INTEGER DEFAULT 0,
  VALUE2 TEXT,
  ERRMSG TEXT,
  INFO   TEXT
);

-- メニューのアクション（akbn 1:基本機能 action1, 2:拡張機能 action2。dbtype は DBparam.DBT 位置の '1'）
CREATE TABLE DBB_ACTION (
  AKBN    INTEGER,
  IDX     INTEGER,
  TITLE   TEXT,
  MINDEX  INTEGER,
  GTITLE  TEXT,
  VIDX    INTEGER,
  MODULE  TEXT,
  CLASS   TEXT,
  METHOD  TEXT,
  PPARAM  TEXT,
  OPTIONS TEXT,
  IMAGENO INTEGER DEFAULT 0,
  INFORM  INTEGER DEFAULT 0,
  DBTYPE  TEXT DEFAULT '111',
  UMUFLG  INTEGER DEFAULT 1
);

-- コマンドラインのアクション
CREATE TABLE DBB_JUMP (
  ACTION   TEXT,
  AKBN     INTEGER DEFAULT 1,
  MLEVEL   INTEGER DEFAULT 0,
  MODULE   TEXT,
  CLASS    TEXT,
  METHOD   TEXT,
  PPARAM   TEXT,
  INFO     TEXT,
  SHORTCUT INTEGER DEFAULT 0,
  ICONPATH TEXT
);

-- アプリケーションSQL
CREATE TABLE DBB_SQL (
  SQL_NO    INTEGER PRIMARY KEY,
  SQL_GROUP INTEGER DEFAULT 0,
  SQL_TITLE TEXT,
  SQL_TEXT  TEXT,
  SQL_HIDE  TEXT,
  SQL_DEL   INTEGER DEFAULT 0
);

-- ランチャーのボタン（SID = ボタン番号、'^' 区切りはサブメニュー毎）
CREATE TABLE DBB_LAUNCHER (
  SID       INTEGER PRIMARY KEY,
  APP       INTEGER DEFAULT 0,
  MLEVEL    INTEGER DEFAULT 0,
  TEXT      TEXT,
  TOOLTIP   TEXT,
  ENABLE    TEXT,
  PRG       TEXT,
  CLASS     TEXT,
  METHOD    TEXT,
  PARAM     TEXT,
  OPTIONS   TEXT,
  MENUTITLE TEXT,
  MENUPRG   TEXT,
  MENUPARAM TEXT,
  WTITLE    TEXT,
  IMAGENO   INTEGER DEFAULT 0,
  TABDUP    INTEGER DEFAULT 0,
  INFORM    INTEGER DEFAULT 0,
  INLOOP    INTEGER DEFAULT 0,
  HIDEMAIN  INTEGER DEFAULT 0,
  OTHERUSER INTEGER DEFAULT 0,
  WORKDIR   TEXT,
  PEXIT     INTEGER DEFAULT 0,
  CLIP      TEXT,
  CERT      INTEGER DEFAULT 0,
  WSTATE    INTEGER DEFAULT 0
);

-- 接続先（DB_TYPE は DBparam.DBT、DB_CONNECT 0:ODP 1:ODBC）
CREATE TABLE DBB_DBMS (
  DB_NO      INTEGER PRIMARY KEY,
  DB_TYPE    INTEGER,
  DB_APP     TEXT,
  DB_CONNECT INTEGER DEFAULT 0,
  DB_DRIVER  TEXT,
  DB_UID     TEXT,
  DB_PWD     TEXT,
  DB_NAME    TEXT
);

-- プリンタ情報
CREATE TABLE T_PRINTERINFO (
  TERMNAME         TEXT,
  TERMIP           TEXT,
  PNAME            TEXT,
  SOURCENAME       TEXT,
  PAPERNAME        TEXT,
  LANDSCAPE        TEXT,
  CJOBS            INTEGER,
  SERVERNAME       TEXT,
  PORTNAME         TEXT,
  DUPLEX           TEXT,
  DRIVERNAME       TEXT,
  DEFPRINT         TEXT,
  PRINTERIPADDRESS TEXT,
  STATUS           TEXT
);

-- 端末情報
CREATE TABLE T_TERMINFO (
  TERM_IP   TEXT,
  TERM_NAME TEXT,
  SQL_GROUP INTEGER DEFAULT 0,
  VERSION   TEXT,
  LINCNT    INTEGER DEFAULT 0,
  RUNINFO   INTEGER DEFAULT 0,
  RUNDATE   TEXT,
  TOKEN     TEXT
);

-- ログイン履歴
CREATE TABLE L_LOGINLOG (
  USER_ID   TEXT,
  PID       INTEGER,
  TERM_IP   TEXT,
  TERM_NAME TEXT,
  SQL_GROUP INTEGER,
  MLEVEL    INTEGER,
  AUTORUN   INTEGER,
  VERSION   TEXT,
  DMODE     INTEGER,
  LINCNT    INTEGER
);

-- 文書データ（列名は UserControl11 の書く小文字：Mono の DataGridView は列名の大文字・小文字を区別する）
CREATE TABLE T_FILEDATA (
  sid     INTEGER PRIMARY KEY,
  title   TEXT,
  ext     TEXT,
  user_id TEXT,
  folder  TEXT,
  txt     TEXT,
  databuf BLOB,
  adddate TEXT DEFAULT (datetime('now', 'localtime')),
  del     INTEGER DEFAULT 0,
  close   INTEGER DEFAULT 0
);

-- パラメータの行
-- account1/account2: VALUE2 = ログインSQL の Base64（UTF-8）。account1 は ID のみ、account2 は ID とパスワード
-- account1: select STAFFCODE, KANJINAME, WARDCODE, WARDNAME, PROFESSIONCODE, MAINBRANCH, DEPARTMENT, GENENO from T_STAFF where STAFFCODE = '@@ID@@'
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('account1', 0, 'c2VsZWN0IFNUQUZGQ09ERSwgS0FOSklOQU1FLCBXQVJEQ09ERSwgV0FSRE5BTUUsIFBST0ZFU1NJT05DT0RFLCBNQUlOQlJBTkNILCBERVBBUlRNRU5ULCBHRU5FTk8gZnJvbSBUX1NUQUZGIHdoZXJlIFNUQUZGQ09ERSA9ICdAQElEQEAn', '', 'ログインSQL（IDのみ）');
-- account2: select STAFFCODE, KANJINAME, WARDCODE, WARDNAME, PROFESSIONCODE, MAINBRANCH, DEPARTMENT, GENENO from T_STAFF where STAFFCODE = '@@ID@@' and PASSWORD = '@@PASS@@'
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('account2', 0, 'c2VsZWN0IFNUQUZGQ09ERSwgS0FOSklOQU1FLCBXQVJEQ09ERSwgV0FSRE5BTUUsIFBST0ZFU1NJT05DT0RFLCBNQUlOQlJBTkNILCBERVBBUlRNRU5ULCBHRU5FTk8gZnJvbSBUX1NUQUZGIHdoZXJlIFNUQUZGQ09ERSA9ICdAQElEQEAnIGFuZCBQQVNTV09SRCA9ICdAQFBBU1NAQCc=', '', 'ログインSQL（IDとパスワード）');
-- account3: FeliCa のカードID（@@ID@@）から職員コードとパスワード（平文のSQL）
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('account3', 0, 'select STAFFCODE, PASSWORD from T_STAFF where FELICAID = ''@@ID@@''', '', 'FeliCaログインSQL');
-- Felica: VALUE1 1:カードのみ 2:カードとID入力 0:使わない、VALUE2 = ラベル2^ラベル3
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('Felica', 1, 'ICカードを^かざしてください', '', 'FeliCaログイン');
-- version: VALUE1 1 以上でバージョンを確認、VALUE2 = バージョン、ERRMSG = 違うときのメッセージ
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('version', 0, '1.0.0.0', 'バージョンが違います。最新のプログラムをインストールしてください。', 'バージョン');
-- version_command: VALUE1 0 のとき VALUE2 に含まれないアクション、1 以上のとき含まれるアクションはバージョン確認を通す
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('version_command', 0, '', '', 'バージョン確認の除外');
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('authentication', 0, '', '', '認証');
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('info', 0, '', '', 'お知らせ');
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('closetimer', 0, '', '', '自動終了');
-- portalurl: VALUE1 1 以上で使う（2 以上は外部ブラウザ）、VALUE2 = URL、INFO = 名称
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('portalurl', 1, 'about:blank', '', 'ポータル');
-- lmenu/limage: ランチャーの7つのタブの名称と画像番号（^ 区切り）、lmenu_cnt: タブ毎のボタン数
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('lmenu', 0, '業務^文書^ツール^Web^システム^管理^その他', '', 'ランチャーのタブ');
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('limage', 0, '0^1^2^3^4^5^6', '', 'ランチャーのタブ画像');
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('lmenu_cnt', 20, '', '', 'ランチャーのボタン数');
-- UninstApp: VALUE1 = DB番号、VALUE2 = アンインストールのアプリ名
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('UninstApp', 0, 'SecondaryUse', '', 'アンインストール');
INSERT INTO DBB_PARAM (PKEY, VALUE1, VALUE2, ERRMSG, INFO) VALUES ('DockPanel', 0, '', '', 'ドッキングパネル');

-- DBB_ACTION: メインメニュー。SecondaryUse.MainTabApp の公開メソッド（MODULE/CLASS/METHOD で呼ぶ）。
-- AKBN/IDX: 利用者の許可フラグ（1:ACTION1、2:ACTION2）の桁、MINDEX/GTITLE: メニューグループ、VIDX: 表示順
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 1, 'データビュー', 1, 'データ', 10, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'MainDataView', '', '', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 2, 'お気に入り', 1, 'データ', 11, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'FavoriteDataView', '', '', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 3, 'グループを選んでデータビュー', 1, 'データ', 12, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'SelectGroupsDataView', '', '', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 4, 'ローカルファイルSQL', 1, 'データ', 13, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'LocalDataView', '', '', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 5, 'サブメニュー', 1, 'データ', 14, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'SubDataView', '', '', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 6, 'データ照会', 1, 'データ', 15, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'DataInquiry', '', 'orcl_okitlhr^1^データ照会^', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 7, '処理状況', 1, 'データ', 16, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'MarisLoad', '', '', 0, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 8, 'Excelファイルを開く', 2, 'ファイル', 20, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenExcelFile', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 9, 'CSVファイルを開く', 2, 'ファイル', 21, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenCsvFile', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 10, 'CSVファイルを開く（ヘッダーなし）', 2, 'ファイル', 22, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenCsvFileNoHead', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 11, 'XMLファイルを開く', 2, 'ファイル', 23, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenXMLFile', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 12, 'データテーブルを表示', 2, 'ファイル', 24, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'ShowformViewXML4', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 13, '文書', 2, 'ファイル', 25, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'doc_Load', '', 'useAppDB', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 14, 'Officeファイルのテキスト', 2, 'ファイル', 26, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'Office2Txt', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 15, 'エクスプローラー', 2, 'ファイル', 27, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'Explorer_Load', '', '', 1, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 16, 'ツールランチャー', 3, 'ツール', 30, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'Launcher_Load', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 17, 'ビューフォーム', 3, 'ツール', 31, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'ViewForm_Show', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 18, 'ビューフォーム（別ウインドウ）', 3, 'ツール', 32, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'ViewForm_Load', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 19, 'デスクトップにショートカットを作成', 3, 'ツール', 33, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'CreateShortCut', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 20, 'ツールのフォルダを開く', 3, 'ツール', 34, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenVelrotroToolFolder', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 21, 'インストール先を開く', 3, 'ツール', 35, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'OpenInstallFolder', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 22, '出勤状態', 3, 'ツール', 36, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'information_kanjyaid_Load', '', '出', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 23, '予約ノート', 3, 'ツール', 37, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'YoyakuNote_Load', '', '', 2, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 24, 'バージョン一覧', 4, 'システム', 40, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'VersionList', '@ExecutablePath@', '', 3, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 25, 'バージョン一覧（全て）', 4, 'システム', 41, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'VersionListAll', '@ExecutablePath@', '', 3, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 26, 'イベントログ', 4, 'システム', 42, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'EventLogForm_Load', '', '', 3, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 27, 'アンインストールアプリ一覧', 4, 'システム', 43, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'GetUninstallApp', '', '', 3, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (1, 28, 'HotFix一覧', 4, 'システム', 44, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'GetKBApp', '', '', 3, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (2, 1, 'マスタ保守', 5, '管理', 50, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'MasterMaintenance', '', '', 4, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (2, 2, 'アプリケーションSQLメンテナンス', 5, '管理', 51, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'APPSQLMaintenance', '', '', 4, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (2, 3, 'アプリケーションSQLメンテナンス（別ウインドウ）', 5, '管理', 52, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'APPSQLMaintenanceTop', '', '', 4, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (2, 4, '駅データの取り込み', 5, '管理', 53, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'EkiDataInport', '', 'M_EKI^@PersonalPath@\template\station.csv', 4, 1);
INSERT INTO DBB_ACTION (AKBN, IDX, TITLE, MINDEX, GTITLE, VIDX, MODULE, CLASS, METHOD, PPARAM, OPTIONS, IMAGENO, INFORM) VALUES (2, 5, 'サンプルデータの取り込み', 5, '管理', 54, 'SecondaryUse.exe', 'SecondaryUse.MainTabApp', 'JpxDataInport', '', 'M_JPX^@PersonalPath@\template\data_j.csv', 4, 1);

-- EkiDataInport/JpxDataInport の OPTIONS：読み込み先テーブル^テンプレート（CSV、1行目が列名）のURLまたはファイル

-- メニュー表示レベル（Form09 のメニュー表示レベル、DBB_ACTION/DBB_JUMP の MLEVEL）
INSERT INTO DBB_MLEVEL (SID, TXT, ADMIN) VALUES (0, '基本', 0);
INSERT INTO DBB_MLEVEL (SID, TXT, ADMIN) VALUES (1, '拡張', 0);
INSERT INTO DBB_MLEVEL (SID, TXT, ADMIN) VALUES (9, 'すべて', 0);

-- SQLグループ 0：ログインで登録される端末（DBB_TERM.SQL_GROUP '0000'）のグループ
INSERT INTO DBB_GROUP (SQL_GROUP, SQL_GROUP_NAME, SQL_GROUP_INFO, FOLDER, ADMIN) VALUES (0, '標準', '新しい端末', '', 0);
