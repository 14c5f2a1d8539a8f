-- Schema and first rows of the program's database (SQLite). Common runs this file once, when the database file
-- does not exist yet (each statement ends with a semicolon at the end of a line). Declared types give the .NET types the
-- code casts to: int -> Int32, money -> Decimal, bit -> Boolean, datetime -> DateTime.
-- Column order matters where the code inserts without a column list or reads by ordinal
-- (department_info, person_info, taxratio_info). WebDeclare_Detail and Foreigner_Info are made at start by
-- ClsSystem.CreateDeclareTable/CreateForeignerTable, and CreateDeclareTable also drops and remakes WebSend_List.

CREATE TABLE company_info (co_code varchar(2) PRIMARY KEY, co_num varchar(20), co_name varchar(100), co_taxnum varchar(30),
  co_organ varchar(100), co_bank varchar(100), co_account varchar(50), co_address varchar(100), co_tel varchar(30),
  co_password varchar(50));

CREATE TABLE sysconfig_info (company varchar(10) PRIMARY KEY, autoid bit, idlength int, autoback bit, backpath varchar(255),
  exportpath varchar(255), currentid int, weburl varchar(255));

-- the encoded login password (one row, as the update that changes it has no WHERE)
CREATE TABLE upstr (pstr varchar(50));

CREATE TABLE department_info (dcompany varchar(10), did varchar(20), dname varchar(50), dlevel int, dsuperiorid varchar(20),
  dlocked bit, dannotation varchar(100), PRIMARY KEY (dcompany, did));

-- dstatus: 0 normal, 1 locked, 2 deleted. dchange: 0 declared, 1 changed, 2 deleted
CREATE TABLE person_info (dcompany varchar(10), dcode varchar(20), dname varchar(20), didnum varchar(20), dtaxnum varchar(20),
  ddept varchar(20), dstat bit, disdo bit, daccount varchar(30), daddress varchar(100), dtel varchar(20), annotation varchar(100),
  dstatus int DEFAULT 0, dderate money, dnationality int, didtype int, dbirth datetime, dsexy varchar(2), dgrade int, dduty int,
  dbusiness int, dways int, drate money, dchange int DEFAULT 0, PRIMARY KEY (dcompany, dcode));

-- an ID number belongs to one person in all companies
CREATE UNIQUE INDEX ux_person_didnum ON person_info (didnum);

-- a person's department must be one of the company's departments
CREATE TRIGGER tr_person_dept BEFORE INSERT ON person_info
  WHEN NOT EXISTS (SELECT 1 FROM department_info WHERE dcompany = NEW.dcompany AND did = NEW.ddept)
  BEGIN SELECT RAISE(ABORT, 'person_info.ddept is not a department of the company'); END;

-- salary structures, each with tables salary<company><did>, fixsalary<company><did>, tempsalary<company><did>
CREATE TABLE salarystruct_info (dcompany varchar(10), did varchar(10), dname varchar(50), taxitem varchar(6),
  createdate datetime, dlocked bit, dannotation varchar(100), PRIMARY KEY (dcompany, did));

-- the items of a salary structure (dstruct = salarystruct_info.did), inserted without a column list
CREATE TABLE salarystruct_item (dcompany varchar(10), dstruct varchar(10), did varchar(20), dname varchar(50), distax bit,
  dmodulus int, dderate money, dorder int, dformula varchar(255), PRIMARY KEY (dcompany, dstruct, did));

-- tax brackets: payways 01 = standard table, 02 = table for tax borne by the employer, drate in percent
CREATE TABLE taxratio_info (taxitem varchar(6), payways varchar(2), dno int, dmin money, dmax money, drate money,
  ddeduct money, PRIMARY KEY (taxitem, payways, dno));

CREATE TABLE idnum_change_list (company varchar(10), oldnum varchar(20), newnum varchar(20), declared bit NOT NULL DEFAULT 0);

CREATE TABLE taxitem_info (did varchar(6) PRIMARY KEY, dname varchar(50), dderate money, drate money, dfree money,
  dannotation varchar(100), dlocked bit, dcanstat bit);

-- paiedtax is added by ClsSystem.AdjustTable
CREATE TABLE other_tax_put_list (company varchar(10), taxpayer varchar(20), taxyear varchar(4), taxmonth varchar(2),
  taxitem varchar(6), putdate datetime, income money, derate money, fee money, cost money, loss money, endow money,
  taxincome money, taxrate money, deduct money, totaltax money, freetax money, paytax money, declared bit);

-- the older form, replaced by ClsSystem.CreateDeclareTable
CREATE TABLE WebSend_List (did int NOT NULL, company varchar(10) NOT NULL, taxyear varchar(4), taxmonth varchar(2),
  senddate datetime, success bit, totaltax money, PRIMARY KEY (did));

INSERT INTO company_info VALUES ('01', '0000000001', '示例单位', '440100000000001', '', '', '', '', '', '');

INSERT INTO sysconfig_info VALUES ('01', 1, 6, 0, '', '', 0, '');

-- the empty password, encoded (MD5 hex of "")
INSERT INTO upstr VALUES ('d41d8cd98f00b204e9800998ecf8427e');

-- ClsSystem.AdjustTable moves the wage deduction from 1600 to 2000
INSERT INTO taxitem_info VALUES ('100203', '工资薪金所得', 1600, 0, 0, '', 0, 1);
INSERT INTO taxitem_info VALUES ('100205', '个体工商户的生产、经营所得', 0, 0, 0, '', 0, 1);
INSERT INTO taxitem_info VALUES ('100206', '对企事业单位的承包经营、承租经营所得', 0, 0, 0, '', 0, 1);
INSERT INTO taxitem_info VALUES ('100207', '劳务报酬所得', 800, 0.2, 0, '', 0, 1);
INSERT INTO taxitem_info VALUES ('100211', '财产转让所得', 0, 0, 0, '', 0, 1);

-- brackets from 2008-03: dmin exclusive, dmax inclusive
INSERT INTO taxratio_info VALUES ('100203', '01', 1, 0, 500, 5, 0);
INSERT INTO taxratio_info VALUES ('100203', '01', 2, 500, 2000, 10, 25);
INSERT INTO taxratio_info VALUES ('100203', '01', 3, 2000, 5000, 15, 125);
INSERT INTO taxratio_info VALUES ('100203', '01', 4, 5000, 20000, 20, 375);
INSERT INTO taxratio_info VALUES ('100203', '01', 5, 20000, 40000, 25, 1375);
INSERT INTO taxratio_info VALUES ('100203', '01', 6, 40000, 60000, 30, 3375);
INSERT INTO taxratio_info VALUES ('100203', '01', 7, 60000, 80000, 35, 6375);
INSERT INTO taxratio_info VALUES ('100203', '01', 8, 80000, 100000, 40, 10375);
INSERT INTO taxratio_info VALUES ('100203', '01', 9, 100000, 999999999, 45, 15375);
INSERT INTO taxratio_info VALUES ('100203', '02', 1, 0, 475, 5, 0);
INSERT INTO taxratio_info VALUES ('100203', '02', 2, 475, 1825, 10, 25);
INSERT INTO taxratio_info VALUES ('100203', '02', 3, 1825, 4375, 15, 125);
INSERT INTO taxratio_info VALUES ('100203', '02', 4, 4375, 16375, 20, 375);
INSERT INTO taxratio_info VALUES ('100203', '02', 5, 16375, 31375, 25, 1375);
INSERT INTO taxratio_info VALUES ('100203', '02', 6, 31375, 45375, 30, 3375);
INSERT INTO taxratio_info VALUES ('100203', '02', 7, 45375, 58375, 35, 6375);
INSERT INTO taxratio_info VALUES ('100203', '02', 8, 58375, 70375, 40, 10375);
INSERT INTO taxratio_info VALUES ('100203', '02', 9, 70375, 999999999, 45, 15375);
INSERT INTO taxratio_info VALUES ('100205', '01', 1, 0, 5000, 5, 0);
INSERT INTO taxratio_info VALUES ('100205', '01', 2, 5000, 10000, 10, 250);
INSERT INTO taxratio_info VALUES ('100205', '01', 3, 10000, 30000, 20, 1250);
INSERT INTO taxratio_info VALUES ('100205', '01', 4, 30000, 50000, 30, 4250);
INSERT INTO taxratio_info VALUES ('100205', '01', 5, 50000, 999999999, 35, 6750);
INSERT INTO taxratio_info VALUES ('100205', '02', 1, 0, 4750, 5, 0);
INSERT INTO taxratio_info VALUES ('100205', '02', 2, 4750, 9250, 10, 250);
INSERT INTO taxratio_info VALUES ('100205', '02', 3, 9250, 25250, 20, 1250);
INSERT INTO taxratio_info VALUES ('100205', '02', 4, 25250, 39250, 30, 4250);
INSERT INTO taxratio_info VALUES ('100205', '02', 5, 39250, 999999999, 35, 6750);
INSERT INTO taxratio_info VALUES ('100206', '01', 1, 0, 5000, 5, 0);
INSERT INTO taxratio_info VALUES ('100206', '01', 2, 5000, 10000, 10, 250);
INSERT INTO taxratio_info VALUES ('100206', '01', 3, 10000, 30000, 20, 1250);
INSERT INTO taxratio_info VALUES ('100206', '01', 4, 30000, 50000, 30, 4250);
INSERT INTO taxratio_info VALUES ('100206', '01', 5, 50000, 999999999, 35, 6750);
INSERT INTO taxratio_info VALUES ('100206', '02', 1, 0, 4750, 5, 0);
INSERT INTO taxratio_info VALUES ('100206', '02', 2, 4750, 9250, 10, 250);
INSERT INTO taxratio_info VALUES ('100206', '02', 3, 9250, 25250, 20, 1250);
INSERT INTO taxratio_info VALUES ('100206', '02', 4, 25250, 39250, 30, 4250);
INSERT INTO taxratio_info VALUES ('100206', '02', 5, 39250, 999999999, 35, 6750);
INSERT INTO taxratio_info VALUES ('100207', '01', 1, 0, 20000, 20, 0);
INSERT INTO taxratio_info VALUES ('100207', '01', 2, 20000, 50000, 30, 2000);
INSERT INTO taxratio_info VALUES ('100207', '01', 3, 50000, 999999999, 40, 7000);
INSERT INTO taxratio_info VALUES ('100207', '02', 1, 0, 16000, 20, 0);
INSERT INTO taxratio_info VALUES ('100207', '02', 2, 16000, 37000, 30, 2000);
INSERT INTO taxratio_info VALUES ('100207', '02', 3, 37000, 999999999, 40, 7000);
INSERT INTO taxratio_info VALUES ('100211', '01', 1, 0, 999999999, 20, 0);
INSERT INTO taxratio_info VALUES ('100211', '02', 1, 0, 999999999, 20, 0);

-- ClsSalary (STSalary.ClsSalary) ------------------------------------------------------------------------------
-- one-off income taxed as wages (frmSalaryOther), one row per taxpayer, month and kind: taxtype 1 全年一次性奖金,
-- 2 内退一次性补偿金, 3 解聘一次性补偿金. months = months worked, months spread over, or years of service
CREATE TABLE other_salary_put_list (company varchar(10), taxpayer varchar(20), taxyear varchar(4), taxmonth varchar(2),
  taxtype int, income money, endow money, months int, derate money, taxincome money, taxrate money, deduct money,
  totaltax money, freetax money, paytax money, PRIMARY KEY (company, taxpayer, taxyear, taxmonth, taxtype));

-- salary payouts, one row per payout of a salary structure (salstruct = salarystruct_info.did). Its people are the rows
-- of salary<company><salstruct> with the same putno. Written by the wage-entry screens (not in this code)
CREATE TABLE salary_put_list (putno varchar(20) PRIMARY KEY, company varchar(10), salstruct varchar(10), taxyear varchar(4),
  taxmonth varchar(2), putdate datetime);

-- the monthly wage tax per taxpayer (ElveLor.PersonalTaxInfo): derate = the month's deduction (standard + personal),
-- realderate = the special pre-tax deductions (pension, medical and unemployment insurance, housing fund).
-- taxincome = totalincome - realderate - derate, at least 0
CREATE TABLE salary_tax_list (company varchar(10), taxpayer varchar(20), taxyear varchar(4), taxmonth varchar(2),
  totalincome money, derate money, taxincome money, taxrate money, deduct money, totaltax money, paied money,
  freetax money, paytax money, realderate money, PRIMARY KEY (company, taxpayer, taxyear, taxmonth));
