-- Part of the stand-in for the Oracle server (stubs/WebSqlService): the dynamic views that the
-- monitor's SQL (BBSQL_CHK_for clsCommon.GetSQL) reads, over PostgreSQL's pg_stat_activity.
create or replace view v$session as
select pid sid, usename::text schemaname, coalesce(host(client_addr), '') terminal,
       application_name program,
       case when state = 'active' then 'ACTIVE' else 'INACTIVE' end status,
       coalesce(extract(epoch from now() - query_start)::int, 0) last_call_et,
       pid sql_address, pid sql_hash_value, now() sysdate
  from pg_stat_activity;
create or replace view v$sqltext as
select pid address, pid hash_value, 0 piece, query sql_text
  from pg_stat_activity;
