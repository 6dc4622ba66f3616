using System;
using System.Collections.Generic;
using System.Data.OleDb;
using gh_cyreria;
using gh_webexport;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The connection test and the import through each path, against the source stand-in with the
    /// rows of Source.sql.
    /// </summary>
    public class ClassCyreriaLibTests
    {
        private static string doConnString(bool bOdbc, int iPort)
        {
            return bOdbc ? "Driver={FreeTDS};Server=127.0.0.1;Port=" + iPort + ";Database=Cyreria;UID=sa;PWD=geheim;TDS_Version=7.4"
                         : "Server=127.0.0.1," + iPort + ";Database=Cyreria;User ID=sa;Password=geheim;Connect Timeout=5";
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void doConnectionTest_opens_the_source_or_reports_the_failure(bool bOdbc)
        {
            ClassCyreriaLib cyreriaLib = new ClassCyreriaLib(bOdbc);

            Assert.True(cyreriaLib.doConnectionTest(doConnString(bOdbc, TestDb.Port)));
            Assert.Contains(cyreriaLib.doGetLog(), strLog => strLog.EndsWith("Connection: Open"));

            Assert.False(cyreriaLib.doConnectionTest(doConnString(bOdbc, TestDb.doGetFreePort())));
            Assert.Contains("Fehler beim Verbindungsaufbau", cyreriaLib.doGetLog());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void doImportKdUndAuft_inserts_customers_and_jobs_then_updates_them(bool bOdbc)
        {
            OleDbConnection fcon = TestDb.doOpen(true);
            ClassCyreriaLib cyreriaLib = new ClassCyreriaLib(bOdbc);

            Assert.True(cyreriaLib.doImportKdUndAuft(fcon, doConnString(bOdbc, TestDb.Port)));
            List<string> listLog = cyreriaLib.doGetLog();
            Assert.Contains("Anzahl Kunden neu: 2, Anzahl geändert: 0", listLog);
            Assert.Contains("Anzahl Aufträge neu: 2, Anzahl geändert: 0", listLog);
            Assert.Contains("doAuftragImport / Kd-Nr nicht ermittelt: A-99", listLog);

            // The firm's own record stays out; KndNr is the TmpAdr ID, KndBmk the source's number.
            Assert.Equal(2, TestDb.doSql(fcon, "SELECT count(*) FROM TKnd"));
            object kndNr = TestDb.doSql(fcon, "SELECT ID FROM TmpAdr WHERE AdrNrGes = @p0", "A-7");
            Assert.Equal(kndNr, TestDb.doSql(fcon, "SELECT KndNr FROM TKnd WHERE KndBmk = @p0", "A-7"));

            // Jobs from 2016 on with a known client, under AftNr without the first character.
            Assert.Equal(2, TestDb.doSql(fcon, "SELECT count(*) FROM TAft"));
            Assert.Equal(kndNr, TestDb.doSql(fcon, "SELECT AftKndNr FROM TAft WHERE AftNr = @p0", "16"));
            Assert.Equal(new DateTime(2016, 1, 1, 7, 15, 0), TestDb.doSql(fcon, "SELECT AftDt FROM TAft WHERE AftNr = @p0", "16"));
            Assert.Equal(480.75M, Convert.ToDecimal(TestDb.doSql(fcon, "SELECT AftSm FROM TAft WHERE AftNr = @p0", "16")));
            Assert.Equal(0M, Convert.ToDecimal(TestDb.doSql(fcon, "SELECT AftSm FROM TAft WHERE AftNr = @p0", "20")));

            Assert.True(cyreriaLib.doImportKdUndAuft(fcon, doConnString(bOdbc, TestDb.Port)));
            listLog = cyreriaLib.doGetLog();
            Assert.Contains("Anzahl Kunden neu: 0, Anzahl geändert: 2", listLog);
            Assert.Contains("Anzahl Aufträge neu: 0, Anzahl geändert: 2", listLog);
            Assert.Equal(2, TestDb.doSql(fcon, "SELECT count(*) FROM TAft"));

            // A later run whose source is not reached fails alone; the earlier run's transactions are done.
            Assert.False(cyreriaLib.doImportKdUndAuft(fcon, doConnString(bOdbc, TestDb.doGetFreePort())));
            Assert.Equal("--- Ende des Logs ---", cyreriaLib.doGetLog()[^1]);
            ClassCreateConnDbAccess.doCloseConnection(ref fcon);
        }

        [Fact]
        public void doImportKdUndAuft_that_fails_part_way_leaves_no_customer_behind()
        {
            OleDbConnection fcon = TestDb.doOpen(true);
            TestDb.doSql(fcon, "DROP TABLE TAft");
            ClassCyreriaLib cyreriaLib = new ClassCyreriaLib(false);

            Assert.False(cyreriaLib.doImportKdUndAuft(fcon, doConnString(false, TestDb.Port)));
            Assert.Contains(cyreriaLib.doGetLog(), strLog => strLog.StartsWith("doImportKdUndAuft() / doAuftragImport / "));
            Assert.Equal(0, TestDb.doSql(fcon, "SELECT count(*) FROM TKnd"));
            Assert.Equal(0, TestDb.doSql(fcon, "SELECT count(*) FROM TmpAdr"));
        }
    }
}
