/*
 * Builds the query for the invoice amount of one project.
 */
using System;
using System.Text;

namespace gh_cyreria
{
    class Class_Sql_Rechnung
    {
        #region constants
        public const String kTAB_RECHNUNG = "dbo.Rechnung";
        public const String kPROJNR = "PROJNR";
        public const String kUSTBASIS = "USTBASIS";
        #endregion

        private Class_Sql_Rechnung() { }

        public static String getSqlUstbasis(String strProjNr)
        {
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kUSTBASIS);
            sb.Append(" from ").Append(kTAB_RECHNUNG);
            // Single quotes are doubled and null becomes empty, so "A'1" is compared as 'A''1'.
            sb.Append(" WHERE ").Append(kPROJNR).Append(" = '").Append((strProjNr ?? String.Empty).Replace("'", "''")).Append("'");
            return sb.ToString();
        }
    }
}
