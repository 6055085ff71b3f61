-- Part of the stand-in for the Oracle server (stubs/WebSqlService) that BBSQL_CHK_for monitors: the
-- dynamic views v$session and v$sqltext that the monitor's SQL (clsCommon.GetSQL) reads unchanged, as
-- tables of the PostgreSQL database orcl. sysdate is a column here (in Oracle a function); v$sqltext
-- holds each statement in pieces of 64 characters, numbered by piece. Rows: rows.sql or your own.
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
