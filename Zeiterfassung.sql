CREATE TABLE TmpAdr (ID COUNTER, AdrNrGes TEXT(50), Name TEXT(255), Vorname TEXT(255), Strasse TEXT(255));
CREATE TABLE TKnd (KndNr INTEGER, KndNNm TEXT(255), KndVNm TEXT(255), KndStr TEXT(255), KndHsNr TEXT(10), KndPlz TEXT(10),
                   KndOrt TEXT(50), KndTel1 TEXT(30), KndTel2 TEXT(30), KndFax TEXT(30), KndAnr TEXT(30), KndBAnr TEXT(30),
                   KndBmk TEXT(255), KndZHd TEXT(50));
CREATE TABLE TAft (AftNr TEXT(20), AftDt DATETIME, AftKndNr INTEGER, AftBz TEXT(255), AftSm CURRENCY, AftAbg DATETIME,
                   AftAbgBericht DATETIME, AftBmk TEXT(255), AftSSt TEXT(50), AftPro TEXT(50), AftStL TEXT(50),
                   HauptAftNr TEXT(20), AenderungAm DATETIME);
CREATE TABLE Berechtigung (ID INTEGER, IDD INTEGER, Passwort TEXT(255), Anlage DATETIME);
