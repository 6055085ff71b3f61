-- Oracle サーバーの代わり (stubs/WebSqlService/oracle.sql) のサンプル行: セッション 101 と 102 は
-- 5 秒より長く実行中 (101 の文は 3 つの piece)。103 はそれより短く、104 は非アクティブ、105 は SYS。
delete from v$sqltext;
delete from v$session;
insert into v$session (sid, schemaname, status, terminal, program, last_call_et, sql_address, sql_hash_value) values (101, 'SCOTT', 'ACTIVE', 'WS-KEIRI01', 'SecondaryUse.exe', 42, '00000000A1B2C3D4', 2937465129);
insert into v$sqltext values ('00000000A1B2C3D4', 2937465129, 0, 'select e.empno, e.ename, d.dname, sum(s.amount) from emp e, dept');
insert into v$sqltext values ('00000000A1B2C3D4', 2937465129, 1, ' d, sales s where e.deptno = d.deptno and s.empno = e.empno grou');
insert into v$sqltext values ('00000000A1B2C3D4', 2937465129, 2, 'p by e.empno, e.ename, d.dname order by 4 desc');
insert into v$session (sid, schemaname, status, terminal, program, last_call_et, sql_address, sql_hash_value) values (102, 'HR', 'ACTIVE', 'WS-JINJI02', 'sqlplus.exe', 8, '00000000A1B2C3E8', 1180235461);
insert into v$sqltext values ('00000000A1B2C3E8', 1180235461, 0, 'update emp set sal = sal * 1.05 where deptno = 20');
insert into v$session (sid, schemaname, status, terminal, program, last_call_et, sql_address, sql_hash_value) values (103, 'SCOTT', 'ACTIVE', 'WS-KEIRI01', 'SecondaryUse.exe', 2, '00000000A1B2C3F0', 3355608721);
insert into v$sqltext values ('00000000A1B2C3F0', 3355608721, 0, 'select count(*) from dept');
insert into v$session (sid, schemaname, status, terminal, program, last_call_et, sql_address, sql_hash_value) values (104, 'SCOTT', 'INACTIVE', 'WS-SOUMU03', 'BBSQL_CHK_for.exe', 120, '00000000A1B2C400', 4021937556);
insert into v$sqltext values ('00000000A1B2C400', 4021937556, 0, 'select * from emp where empno = 7839');
insert into v$session (sid, schemaname, status, terminal, program, last_call_et, sql_address, sql_hash_value) values (105, 'SYS', 'ACTIVE', 'SERVER01', 'oracle@server01 (SMON)', 3600, '00000000A1B2C410', 2260381004);
insert into v$sqltext values ('00000000A1B2C410', 2260381004, 0, 'select obj# from sys.smon_scn_time where rownum < 2');
