-- BBSQL_CHK_for が監視する Oracle サーバーの代わり (stubs/WebSqlService) の一部: 監視の SQL
-- (clsCommon.GetSQL) がそのまま読む動的ビュー v$session と v$sqltext を、PostgreSQL のデータベース
-- orcl のテーブルにする。sysdate はここでは列 (Oracle では関数)。v$sqltext は各文を 64 文字ずつに
-- 分けて持ち、piece で番号を振る。行: rows.sql か、自分で入れる。
create table if not exists v$session (
  sid            integer,
  schemaname     varchar(30),
  status         varchar(8),
  terminal       varchar(30),
  program        varchar(48),
  last_call_et   integer,
  sql_address    varchar(16),
  sql_hash_value bigint,
  sysdate        timestamp(0) default localtimestamp(0)
);
create table if not exists v$sqltext (
  address    varchar(16),
  hash_value bigint,
  piece      integer,
  sql_text   varchar(64)
);
