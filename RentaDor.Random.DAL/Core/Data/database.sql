-- Schema of database.mdb: a SQLite file standing in for the Access database.
-- Columns are in the order in which the DAL reads them by position.
-- BOOLEAN columns are Access Yes/No fields and DATETIME columns are Date/Time fields;
-- the OleDb stand-in maps them back to bool and DateTime.
-- Remake the file with: sqlite3 database.mdb < database.sql

CREATE TABLE T_Config (
    ID INTEGER PRIMARY KEY,
    MaxNum INTEGER,
    RegKey TEXT,
    Company TEXT,
    ReportName TEXT,
    CurrentCount INTEGER,
    NeedNum INTEGER
);

INSERT INTO T_Config (ID, MaxNum, CurrentCount, NeedNum) VALUES (1, 0, 0, 0);

CREATE TABLE T_House (
    House TEXT,
    Area TEXT,
    Flag BOOLEAN,
    AddTime DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime'))
);

CREATE TABLE T_Person (
    CID TEXT,
    RealName TEXT,
    Street TEXT,
    Flag BOOLEAN,
    Deleted BOOLEAN,
    Weight INTEGER,
    AddTime DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime')),
    RndID INTEGER
);

CREATE TABLE T_Result (
    CID TEXT,
    RealName TEXT,
    Street TEXT,
    House TEXT,
    Area TEXT,
    AddTime DATETIME DEFAULT (strftime('%Y-%m-%d %H:%M:%f', 'now', 'localtime'))
);
