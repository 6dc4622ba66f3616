/*
 * Builds the query for source addresses and names the columns that ClassCyreriaLib reads from each
 * returned row.
 */
using System;
using System.Text;

namespace gh_cyreria
{
    class Class_Sql_Adressen   //------ Adressen ----------------------------
    {
        #region constants
        public const String kTAB_ADRESSEN = "dbo.adrAdressen";
        public const String kADRNRGES = "AdrNrGes";
        public const String kADR_NAME = "Name";
        public const String kADR_VORNAME = "Vorname";
        public const String kADR_STRASSE = "Strasse";
        public const String kFIRMENKOPF = "_FIRMENKOPF1";
        #endregion

        private Class_Sql_Adressen() { }   //Konstruktor privat, weil Klasse nur Konstanten enthält

        public static String getSqlQry()
        {
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kADRNRGES);
            sb.Append(", ").Append(kADR_NAME);
            sb.Append(", ").Append(kADR_VORNAME);
            sb.Append(", ").Append(kADR_STRASSE);
            sb.Append(" from ").Append(kTAB_ADRESSEN);
            // The company header address is left out, so it never gets a customer row and
            // doAuftragImport skips it without a log entry.
            sb.Append(" WHERE ").Append(kADRNRGES).Append(" <> '").Append(kFIRMENKOPF).Append("'");
            return sb.ToString();
        }
    }
}
