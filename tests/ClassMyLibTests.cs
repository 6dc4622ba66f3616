using System;
using System.Data.OleDb;
using gh_cyreria;
using gh_lib;
using Xunit;

namespace Tests
{
    public class ClassMyLibTests
    {
        private readonly ClassMyLib myLib = new ClassMyLib();

        [Fact]
        public void doDbUpdate_gives_the_code_of_what_it_did_and_a_failure_in_ex()
        {
            OleDbConnection fcon = TestDb.doOpen(true);
            OleDbTransaction trans = fcon.BeginTransaction();
            Exception ex = new Exception();
            Class_Sql_TKnd.s_satz satz = new Class_Sql_TKnd.s_satz { lID = 5, strName = "Weber", strVorname = "Eva", strStrasse = "Am Bach 2", strBemerkung = "A-7" };

            Assert.Equal(ClassMyLib.myRC.db_inserted, myLib.doDbUpdate(fcon, trans, Class_Sql_TKnd.getSqlQry(), Class_Sql_TKnd.getSqlInsert(ref satz), ClassMyLib.mySQLfunction.qry_insert, ref ex));
            Assert.Equal(ClassMyLib.myRC.db_changed, myLib.doDbUpdate(fcon, trans, Class_Sql_TKnd.getSqlQry(), Class_Sql_TKnd.getSqlUpdate(ref satz), ClassMyLib.mySQLfunction.qry_update, ref ex));
            satz.lID = 6;
            Assert.Equal(ClassMyLib.myRC.db_ok, myLib.doDbUpdate(fcon, trans, Class_Sql_TKnd.getSqlQry(), Class_Sql_TKnd.getSqlUpdate(ref satz), ClassMyLib.mySQLfunction.qry_update, ref ex));

            TestDb.doSql(fcon, "DROP TABLE TKnd");
            Assert.Equal(ClassMyLib.myRC.db_error, myLib.doDbUpdate(fcon, trans, Class_Sql_TKnd.getSqlQry(), Class_Sql_TKnd.getSqlUpdate(ref satz), ClassMyLib.mySQLfunction.qry_update, ref ex));
            Assert.StartsWith("doDbUpdate / ", ex.Message);
        }

        [Fact]
        public void doGetScalarLong_gives_0_for_no_row()
        {
            OleDbConnection fcon = TestDb.doOpen(true);
            Assert.Equal(0, myLib.doGetScalarLong(fcon, null, Class_Sql_TmpAdr.getSqlQryKdNr("A-7")));
        }

        [Fact]
        public void doGetDbDate_written_through_an_insert_reads_back_as_that_date()
        {
            OleDbConnection fcon = TestDb.doOpen(true);
            DateTime dt = new DateTime(2016, 3, 1, 14, 30, 5);
            Class_Sql_TAft.s_satz satz = new Class_Sql_TAft.s_satz { strAftNr = "16", strAftBz = "Wartung", strAftBmk = "Weber", StrHauptAftNr = "16" };
            satz.strAftDt = satz.strAftAbg = satz.strAftAbgBericht = myLib.doGetDbDate(dt);

            TestDb.doSql(fcon, Class_Sql_TAft.getSqlInsert(ref satz));
            Assert.Equal(dt, TestDb.doSql(fcon, "SELECT AftDt FROM TAft WHERE AftNr = @p0", "16"));
        }
    }
}
