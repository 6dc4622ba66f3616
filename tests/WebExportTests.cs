/*
 * xUnit tests that cover opening and closing Access connections and the error raised for a bad
 * provider value. Other tests create the WebLizenz table and indexes and round-trip one row, and
 * read a Berechtigung value through the generated query. The last test checks that the log holder
 * gives each message out only once. Database tests get their files from TestDb, and parameters are
 * passed in placeholder order.
 */
using System;
using System.Data;
using System.Data.OleDb;
using gh_webexport;
using Xunit;

namespace Tests
{
    public class WebExportTests
    {
        /// <summary>
        /// Fills the inherited listLog and errLog lists directly, so the test can seed one entry in
        /// each without other code.
        /// </summary>
        private class ClassTestLog : ClassListLog
        {
            public void doAdd(string strLog, string strErr)
            {
                listLog.Add(strLog);
                errLog.Add(strErr);
            }
        }

        [Fact]
        public void doCreateConnDbAccess_opens_with_either_provider_and_doCloseConnection_clears_the_variable()
        {
            // Covers every member of the enum, so a newly added provider is also opened and
            // closed.
            foreach (ClassCreateConnDbAccess.myEnumProvider provider in Enum.GetValues(typeof(ClassCreateConnDbAccess.myEnumProvider)))
            {
                OleDbConnection fcon = ClassCreateConnDbAccess.doCreateConnDbAccess(TestDb.doNewFile(), provider);
                Assert.Equal(ConnectionState.Open, fcon.State);
                // Passing the variable by ref lets the close call set the caller's variable to
                // null, which the next assert checks.
                ClassCreateConnDbAccess.doCloseConnection(ref fcon);
                Assert.Null(fcon);
            }
        }

        [Fact]
        public void doCreateConnDbAccess_with_a_provider_outside_the_enum_fails_with_its_message()
        {
            // Casting 7 gives a value outside the defined members. Assert.Throws needs exactly
            // System.Exception, and the message must name the file.
            Exception ex = Assert.Throws<Exception>(() => ClassCreateConnDbAccess.doCreateConnDbAccess("zeit.mdb", (ClassCreateConnDbAccess.myEnumProvider)7));
            Assert.Equal("doCreateConnDbAccess / Fehler beim Connect-String ermitteln für zeit.mdb", ex.Message);
        }

        [Fact]
        public void WebLizenz_is_created_with_its_indexes_and_holds_a_licence()
        {
            OleDbConnection fcon = TestDb.doOpen(false);
            TestDb.doSql(fcon, Class_SQL_CrMsAccess_WebLizenz.getSqlCreateTable_WebLizenz());
            TestDb.doSql(fcon, Class_SQL_CrMsAccess_WebLizenz.getSqlAlterAddIdx_KndNr_Email());
            TestDb.doSql(fcon, Class_SQL_CrMsAccess_WebLizenz.getSqlAlterAddIdx_EmailHandwerker());

            TestDb.doSql(fcon, "INSERT INTO WebLizenz (KndNr, EmailHandwerker, SatzArt, MaTrigger, AenderungAm) VALUES (@p0, @p1, @p2, @p3, @p4)",
                         4711, "meister@example.org", "A", 1, new DateTime(2024, 5, 6));
            Assert.Equal("meister@example.org", TestDb.doSql(fcon, "SELECT EmailHandwerker FROM WebLizenz WHERE KndNr = @p0", 4711));
            // Reading the date back checks that the AenderungAm column keeps the DateTime passed
            // in.
            Assert.Equal(new DateTime(2024, 5, 6), TestDb.doSql(fcon, "SELECT AenderungAm FROM WebLizenz WHERE KndNr = @p0", 4711));
        }

        [Fact]
        public void Berechtigung_query_reads_the_value_stored_under_its_ID()
        {
            // true loads the Zeiterfassung.sql schema, so Berechtigung exists before rows are
            // inserted.
            OleDbConnection fcon = TestDb.doOpen(true);
            TestDb.doSql(fcon, "INSERT INTO Berechtigung (ID, Passwort) VALUES (@p0, @p1)", Class_Sql_Berechtigung.lID_LIZENZ_AB, "01.01.2024");
            TestDb.doSql(fcon, "INSERT INTO Berechtigung (ID, Passwort) VALUES (@p0, @p1)", Class_Sql_Berechtigung.lID_LIZENZ_BIS, "31.12.2026");

            string strQry = Class_Sql_Berechtigung.getSqlQry() + Class_Sql_Berechtigung.getSqlWhere(Class_Sql_Berechtigung.lID_LIZENZ_BIS);
            // Two rows are stored and the second is expected, which shows the WHERE part selects
            // by ID rather than returning the first row.
            Assert.Equal("31.12.2026", new OleDbCommand(strQry, fcon).ExecuteScalar());
        }

        [Fact]
        public void ClassListLog_hands_each_message_out_once()
        {
            ClassTestLog log = new ClassTestLog();
            log.doAdd("Import gestartet", "Kd-Nr fehlt");
            int iCntErrors;

            // A second call returns nothing, so each read hands out the stored messages and
            // empties the list.
            Assert.Equal(new[] { "Import gestartet" }, log.doGetLog());
            Assert.Empty(log.doGetLog());
            Assert.Equal(new[] { "Kd-Nr fehlt" }, log.doGetErrLog(out iCntErrors));
            Assert.Equal(1, iCntErrors);
            // The out count follows the returned list, 1 on the first read and 0 once it is
            // emptied.
            Assert.Empty(log.doGetErrLog(out iCntErrors));
            Assert.Equal(0, iCntErrors);
        }
    }
}
