-- Source data for the SQL Server stand-in: the tables that the import reads, with just the columns it names, and a few rows.
CREATE TABLE dbo.adrAdressen (AdrNrGes NVARCHAR(20), Name NVARCHAR(50), Vorname NVARCHAR(50), Strasse NVARCHAR(50));
CREATE TABLE dbo.Regie (ProjNr NVARCHAR(20), ProjAnlage NVARCHAR(50), ProjBezeichnung NVARCHAR(100), RechnungGedruckt DATETIME,
                        Auftraggeber NVARCHAR(50), ProjAdr NVARCHAR(20), Createdate DATETIME);
CREATE TABLE dbo.Rechnung (PROJNR NVARCHAR(20), USTBASIS DECIMAL(18,2));

INSERT INTO dbo.adrAdressen VALUES ('_FIRMENKOPF1', 'Heizungsbau Muster', NULL, 'Hauptstr. 1');
INSERT INTO dbo.adrAdressen VALUES ('K1001', 'Becker', 'Anna', 'Lindenweg 4');
INSERT INTO dbo.adrAdressen VALUES ('K1002', 'O''Neill', 'Jan', NULL);

INSERT INTO dbo.Regie VALUES ('R2015', 'Kessel', 'Wartung 2015', '2015-11-20 00:00:00', 'Becker', 'K1001', '2015-11-02 09:00:00');
INSERT INTO dbo.Regie VALUES ('R2016', 'Kessel', 'Wartung 2016', '2016-10-12 00:00:00', 'Becker', 'K1001', '2016-10-03 08:30:00');
INSERT INTO dbo.Regie VALUES ('R2017', 'Therme', 'Neue Therme', NULL, 'O''Neill', 'K1002', '2017-04-18 14:00:00');
INSERT INTO dbo.Regie VALUES ('R2018', 'Lager', 'Ohne Auftraggeber', NULL, NULL, NULL, '2018-01-05 10:00:00');

INSERT INTO dbo.Rechnung VALUES ('R2016', 1250.50);
