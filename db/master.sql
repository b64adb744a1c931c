-- Database master: the account sets (ClsCNmaster.GetDataBase).
create schema if not exists dbo;
create table dbo.hdsystem_databases (number varchar(20) primary key, databasesname varchar(50));
insert into dbo.hdsystem_databases (number, databasesname) values ('01', 'hxerp');
