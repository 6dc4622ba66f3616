CREATE TABLE dbo.adrAdressen (AdrNrGes NVARCHAR(20), Name NVARCHAR(50), Vorname NVARCHAR(50), Strasse NVARCHAR(50));
CREATE TABLE dbo.Regie (ProjNr NVARCHAR(20), ProjAnlage NVARCHAR(50), ProjBezeichnung NVARCHAR(100), RechnungGedruckt DATETIME,
                        Auftraggeber NVARCHAR(50), ProjAdr NVARCHAR(20), Createdate DATETIME);
CREATE TABLE dbo.Rechnung (PROJNR NVARCHAR(20), USTBASIS DECIMAL(18,2));

INSERT INTO dbo.adrAdressen VALUES ('_FIRMENKOPF1', 'Eigene Firma', NULL, NULL);
INSERT INTO dbo.adrAdressen VALUES ('A-7', 'Weber', 'Eva', 'Am Bach 2');
INSERT INTO dbo.adrAdressen VALUES ('A-8', 'Roth', NULL, 'Ringstr. 9');

INSERT INTO dbo.Regie VALUES ('X15', 'Anlage', 'Alt', NULL, 'Weber', 'A-7', '2015-12-31 23:00:00');
INSERT INTO dbo.Regie VALUES ('X16', 'Anlage', 'Wartung', '2016-02-03 00:00:00', 'Weber', 'A-7', '2016-01-01 07:15:00');
INSERT INTO dbo.Regie VALUES ('Y20', 'Anlage', 'Ohne Rechnung', NULL, 'Roth', 'A-8', '2020-06-30 12:00:00');
INSERT INTO dbo.Regie VALUES ('Z21', 'Anlage', 'Kein Auftraggeber', NULL, NULL, NULL, '2021-01-01 00:00:00');
INSERT INTO dbo.Regie VALUES ('Q22', 'Anlage', 'Fremder Kunde', NULL, 'Fremd', 'A-99', '2022-01-01 00:00:00');

INSERT INTO dbo.Rechnung VALUES ('X16', 480.75);
