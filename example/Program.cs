// Plays the part of the time-tracking program that calls Back end, and no more:
// dotnet run --project example -- ACCESSFILE "SOURCE-CONNECTION-STRING" [odbc]
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using gh_cyreria;
using gh_webexport;

namespace Example
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            bool bNeu = !File.Exists(args[0]);
            OleDbConnection fcon = ClassCreateConnDbAccess.doCreateConnDbAccess(args[0], ClassCreateConnDbAccess.myEnumProvider.ole_db_12);
            if (bNeu)
            {
                foreach (string strSql in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Zeiterfassung.sql")).Split(';'))
                {
                    doExecute(fcon, strSql);
                }
                doExecute(fcon, Class_SQL_CrMsAccess_WebLizenz.getSqlCreateTable_WebLizenz());
                doExecute(fcon, Class_SQL_CrMsAccess_WebLizenz.getSqlAlterAddIdx_KndNr_Email());
                doExecute(fcon, Class_SQL_CrMsAccess_WebLizenz.getSqlAlterAddIdx_EmailHandwerker());
            }

            string strQry = Class_Sql_Berechtigung.getSqlQry() + Class_Sql_Berechtigung.getSqlWhere(Class_Sql_Berechtigung.lID_LIZENZ_BIS);
            Console.WriteLine("Lizenz bis: " + new OleDbCommand(strQry, fcon).ExecuteScalar());

            ClassCyreriaLib cyreriaLib = new ClassCyreriaLib(args.Length > 2 && args[2] == "odbc");
            cyreriaLib.doConnectionTest(args[1]);
            doPrint(cyreriaLib.doGetLog());
            bool bImportOk = cyreriaLib.doImportKdUndAuft(fcon, args[1]);
            doPrint(cyreriaLib.doGetLog());

            ClassCreateConnDbAccess.doCloseConnection(ref fcon);
            return bImportOk ? 0 : 1;
        }

        private static void doExecute(OleDbConnection fcon, string strSql)
        {
            if (strSql.Trim().Length > 0)
            {
                new OleDbCommand(strSql, fcon).ExecuteNonQuery();
            }
        }

        private static void doPrint(List<string> listLog)
        {
            foreach (string strLog in listLog)
            {
                Console.WriteLine(strLog);
            }
        }
    }
}
