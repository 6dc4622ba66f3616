/*
 * Describes the source project table: its column names, a struct for one row, the column-list
 * query, and a separate year filter that callers append to that query.
 */
using System;
using System.Text;

namespace gh_cyreria
{
    class Class_Sql_Regie
    {
        /// <summary>
        /// Holds one project row; ClassCyreriaLib sets the date fields to 1899-12-31 when the
        /// source value is null.
        /// </summary>
        public struct s_satz
        {
            public String strProjNr;
            public String strProjAnlage;
            public String strProjBezeichnung;
            public DateTime dtRechnungGedruckt;
            public String strAuftraggeber;
            public String strProjAdr;
            public DateTime dtCreatedate;
        }

        #region constants
        public const String kTAB_REGIE = "dbo.Regie";
        public const String kPROJNR = "ProjNr";
        public const String kPROJANLAGE = "ProjAnlage";
        public const String kPROJBEZEICHNUNG = "ProjBezeichnung";
        public const String kRECHNUNGGEDRUCKT = "RechnungGedruckt";
        public const String kAUFTRAGGEBER = "Auftraggeber";
        public const String kCREATEDATE = "Createdate";
        public const String kPROJADR = "ProjAdr";
        private static String strJahrAb = "2016";
        #endregion

        private Class_Sql_Regie() { }

        public static String getSqlQry()
        {
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kPROJNR);
            sb.Append(", ").Append(kPROJANLAGE);
            sb.Append(", ").Append(kPROJBEZEICHNUNG);
            sb.Append(", ").Append(kRECHNUNGGEDRUCKT);
            sb.Append(", ").Append(kAUFTRAGGEBER);
            sb.Append(", ").Append(kPROJADR);
            sb.Append(", ").Append(kCREATEDATE);
            sb.Append(" from ").Append(kTAB_REGIE);
            return sb.ToString();
        }

        /// <summary>
        /// Returns a clause with a leading space, meant to be appended to getSqlQry. It compares
        /// the year part of Createdate with strJahrAb.
        /// </summary>
        public static String getSqlWhereAuftrag_Ab_2016()
        {
            StringBuilder sb = new StringBuilder(" where DATEPART(YEAR,  ");
            sb.Append(kCREATEDATE).Append(" ) >= ' ").Append(strJahrAb).Append("'");
            return sb.ToString();
        }
    }
}
