-- Sample Dynamics GP databases for the SQL Server stand-in, in SQLite's dialect.
-- Each USE line starts the part of the script that goes into that database.

USE DYNAMICS
CREATE TABLE SY01500 (INTERID char(5), CMPNYNAM char(64), CMPANYID smallint, PHONE1 char(21), ADRCNTCT char(61), TAXREGTN char(25));
INSERT INTO SY01500 VALUES ('TWO', 'Fabrikam, Inc.', 1, '3125550100', 'payroll@fabrikam.example', '36-1234567');
INSERT INTO SY01500 VALUES ('NORTH', 'North Supply Co.', 2, '6125550120', 'payroll@northsupply.example', '41-7654321');
INSERT INTO SY01500 VALUES ('SOUTH', 'South Services LLC', 3, '5045550130', 'payroll@southservices.example', '72-5550123');

USE TWO
CREATE TABLE UPR00100 (EMPLOYID char(15), INACTIVE tinyint, DEMPINAC datetime);
INSERT INTO UPR00100 VALUES ('ADAMS0001', 0, '1900-01-01');
INSERT INTO UPR00100 VALUES ('BAKER0001', 0, '1900-01-01');
INSERT INTO UPR00100 VALUES ('CARTER0001', 1, '2015-06-30');
INSERT INTO UPR00100 VALUES ('SHARED0001', 0, '1900-01-01');
CREATE TABLE UPR40300 (DEPRTMNT char(7), DSCRIPTN char(31));
INSERT INTO UPR40300 VALUES ('ADMIN', 'Administration'), ('SALES', 'Sales'), ('WHSE', 'Warehouse');
CREATE TABLE UPR41200 (EMPLCLAS char(15), DSCRIPTN char(31));
INSERT INTO UPR41200 VALUES ('HOURLY', 'Hourly Employees'), ('SALARY', 'Salaried Employees');
CREATE TABLE SY00600 (CMPANYID smallint, LOCATNID char(15), LOCATNNM char(31), ADDRESS1 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), PHONE1 char(21), ADDRESS2 char(61), COUNTY char(61));
INSERT INTO SY00600 VALUES (1, 'CHICAGO', 'Chicago Office', '100 Wacker Dr', 'Chicago', 'IL', '60601', '3125550101', '', 'Cook');
INSERT INTO SY00600 VALUES (1, 'DENVER', 'Denver Office', '200 Blake St', 'Denver', 'CO', '80202', '3035550102', '', 'Denver');
CREATE TABLE UPR41400 (LOCALTAX char(7), DSCRIPTN char(31));
INSERT INTO UPR41400 VALUES ('CHIHT', 'Chicago Head Tax'), ('DENOPT', 'Denver Occupational Tax');
CREATE TABLE UPR40900 (DEDUCTON char(7), DSCRIPTN char(31));
INSERT INTO UPR40900 VALUES ('401K', '401(k) Plan'), ('UNION', 'Union Dues');
CREATE TABLE UPR40800 (BENEFIT char(7), DSCRIPTN char(31));
INSERT INTO UPR40800 VALUES ('HSA', 'Health Savings Account'), ('LIFE', 'Life Insurance');
CREATE TABLE GOEmployeeCheckSums (EMPLOYID char(15), CheckSum int);
INSERT INTO GOEmployeeCheckSums VALUES ('ADAMS0001', 1001), ('BAKER0001', 1002);
CREATE TABLE GOPayCodeCheckSums (PAYRCORD char(7), CheckSum int);
INSERT INTO GOPayCodeCheckSums VALUES ('HOUR', 2001), ('SALY', 2002);
CREATE TABLE EmployeeDesk_PayRunChecksums (PayRunID int, CheckSum int);
INSERT INTO EmployeeDesk_PayRunChecksums VALUES (1, 3001), (2, 3002);
CREATE TABLE EmployeeDesk_PayRunTransactionChecksums (PayRunID int, TransactionID int, CheckSum int);
INSERT INTO EmployeeDesk_PayRunTransactionChecksums VALUES (1, 1, 4001), (1, 2, 4002);
-- Binary Stream Multi-Entity Management: the facility segment and the facilities.
CREATE TABLE B3980108 (BSSI_Facility_ID char(67));
INSERT INTO B3980108 VALUES ('F100'), ('F200');
CREATE TABLE B3900100 (BSSI_Facility_Segment char(31));
INSERT INTO B3900100 VALUES ('2 - Facility');
CREATE TABLE B3900400 (BSSI_Facility_ID char(67), PRBTADCD char(15));
INSERT INTO B3900400 VALUES ('F100', 'CHICAGO');
INSERT INTO B3900400 VALUES ('F100', 'DENVER');
INSERT INTO B3900400 VALUES ('F200', 'DENVER');
CREATE TABLE GL40200 (SGMTNUMB smallint, SGMNTID char(67), DSCRIPTN char(31));
INSERT INTO GL40200 VALUES (1, '100', 'Cash');
INSERT INTO GL40200 VALUES (2, 'F100', 'Chicago Plant');
INSERT INTO GL40200 VALUES (2, 'F200', 'Denver Plant');

USE NORTH
CREATE TABLE UPR00100 (EMPLOYID char(15), INACTIVE tinyint, DEMPINAC datetime);
INSERT INTO UPR00100 VALUES ('NORTH0001', 0, '1900-01-01');
INSERT INTO UPR00100 VALUES ('NORTH0002', 0, '1900-01-01');
INSERT INTO UPR00100 VALUES ('SHARED0001', 0, '1900-01-01');
CREATE TABLE UPR40300 (DEPRTMNT char(7), DSCRIPTN char(31));
INSERT INTO UPR40300 VALUES ('ADMIN', 'Administration'), ('SALES', 'Sales'), ('WHSE', 'Warehouse');
CREATE TABLE UPR41200 (EMPLCLAS char(15), DSCRIPTN char(31));
INSERT INTO UPR41200 VALUES ('HOURLY', 'Hourly Employees'), ('SALARY', 'Salaried Employees');
CREATE TABLE SY00600 (CMPANYID smallint, LOCATNID char(15), LOCATNNM char(31), ADDRESS1 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), PHONE1 char(21), ADDRESS2 char(61), COUNTY char(61));
INSERT INTO SY00600 VALUES (2, 'DULUTH', 'Duluth Yard', '10 Canal Park', 'Duluth', 'MN', '55802', '2185550121', '', 'St. Louis');
INSERT INTO SY00600 VALUES (2, 'FARGO', 'Fargo Depot', '20 Main Ave', 'Fargo', 'ND', '58102', '7015550122', '', 'Cass');
CREATE TABLE UPR41400 (LOCALTAX char(7), DSCRIPTN char(31));
INSERT INTO UPR41400 VALUES ('CHIHT', 'Chicago Head Tax'), ('DENOPT', 'Denver Occupational Tax');
CREATE TABLE UPR40900 (DEDUCTON char(7), DSCRIPTN char(31));
INSERT INTO UPR40900 VALUES ('401K', '401(k) Plan'), ('UNION', 'Union Dues');
CREATE TABLE UPR40800 (BENEFIT char(7), DSCRIPTN char(31));
INSERT INTO UPR40800 VALUES ('HSA', 'Health Savings Account'), ('LIFE', 'Life Insurance');
CREATE TABLE GOEmployeeCheckSums (EMPLOYID char(15), CheckSum int);
INSERT INTO GOEmployeeCheckSums VALUES ('NORTH0001', 1001), ('NORTH0002', 1002);
CREATE TABLE GOPayCodeCheckSums (PAYRCORD char(7), CheckSum int);
INSERT INTO GOPayCodeCheckSums VALUES ('HOUR', 2001), ('SALY', 2002);
CREATE TABLE EmployeeDesk_PayRunChecksums (PayRunID int, CheckSum int);
INSERT INTO EmployeeDesk_PayRunChecksums VALUES (1, 3001), (2, 3002);
CREATE TABLE EmployeeDesk_PayRunTransactionChecksums (PayRunID int, TransactionID int, CheckSum int);
INSERT INTO EmployeeDesk_PayRunTransactionChecksums VALUES (1, 1, 4001), (1, 2, 4002);
-- Binary Stream Multi-Entity Management: the facility segment and the facilities.
CREATE TABLE B3980108 (BSSI_Facility_ID char(67));
INSERT INTO B3980108 VALUES ('F100'), ('N300');
CREATE TABLE B3900100 (BSSI_Facility_Segment char(31));
INSERT INTO B3900100 VALUES ('2 - Facility');
CREATE TABLE B3900400 (BSSI_Facility_ID char(67), PRBTADCD char(15));
INSERT INTO B3900400 VALUES ('F100', 'DULUTH');
INSERT INTO B3900400 VALUES ('N300', 'FARGO');
INSERT INTO B3900400 VALUES ('N300', 'DULUTH');
CREATE TABLE GL40200 (SGMTNUMB smallint, SGMNTID char(67), DSCRIPTN char(31));
INSERT INTO GL40200 VALUES (1, '100', 'Cash');
INSERT INTO GL40200 VALUES (2, 'F100', 'Duluth Plant');
INSERT INTO GL40200 VALUES (2, 'N300', 'Fargo Plant');

USE SOUTH
CREATE TABLE UPR00100 (EMPLOYID char(15), INACTIVE tinyint, DEMPINAC datetime);
INSERT INTO UPR00100 VALUES ('SOUTH0001', 0, '1900-01-01');
INSERT INTO UPR00100 VALUES ('SOUTH0002', 0, '1900-01-01');
CREATE TABLE UPR40300 (DEPRTMNT char(7), DSCRIPTN char(31));
INSERT INTO UPR40300 VALUES ('ADMIN', 'Administration'), ('SALES', 'Sales'), ('WHSE', 'Warehouse');
CREATE TABLE UPR41200 (EMPLCLAS char(15), DSCRIPTN char(31));
INSERT INTO UPR41200 VALUES ('HOURLY', 'Hourly Employees'), ('SALARY', 'Salaried Employees');
CREATE TABLE SY00600 (CMPANYID smallint, LOCATNID char(15), LOCATNNM char(31), ADDRESS1 char(61), CITY char(35), STATE char(29), ZIPCODE char(11), PHONE1 char(21), ADDRESS2 char(61), COUNTY char(61));
INSERT INTO SY00600 VALUES (3, 'NOLA', 'New Orleans Office', '30 Canal St', 'New Orleans', 'LA', '70112', '5045550131', '', 'Orleans');
INSERT INTO SY00600 VALUES (3, 'MOBILE', 'Mobile Office', '40 Dauphin St', 'Mobile', 'AL', '36602', '2515550132', '', 'Mobile');
CREATE TABLE UPR41400 (LOCALTAX char(7), DSCRIPTN char(31));
INSERT INTO UPR41400 VALUES ('CHIHT', 'Chicago Head Tax'), ('DENOPT', 'Denver Occupational Tax');
CREATE TABLE UPR40900 (DEDUCTON char(7), DSCRIPTN char(31));
INSERT INTO UPR40900 VALUES ('401K', '401(k) Plan'), ('UNION', 'Union Dues');
CREATE TABLE UPR40800 (BENEFIT char(7), DSCRIPTN char(31));
INSERT INTO UPR40800 VALUES ('HSA', 'Health Savings Account'), ('LIFE', 'Life Insurance');
CREATE TABLE GOEmployeeCheckSums (EMPLOYID char(15), CheckSum int);
INSERT INTO GOEmployeeCheckSums VALUES ('SOUTH0001', 1001), ('SOUTH0002', 1002);
CREATE TABLE GOPayCodeCheckSums (PAYRCORD char(7), CheckSum int);
INSERT INTO GOPayCodeCheckSums VALUES ('HOUR', 2001), ('SALY', 2002);
CREATE TABLE EmployeeDesk_PayRunChecksums (PayRunID int, CheckSum int);
INSERT INTO EmployeeDesk_PayRunChecksums VALUES (1, 3001), (2, 3002);
CREATE TABLE EmployeeDesk_PayRunTransactionChecksums (PayRunID int, TransactionID int, CheckSum int);
INSERT INTO EmployeeDesk_PayRunTransactionChecksums VALUES (1, 1, 4001), (1, 2, 4002);
