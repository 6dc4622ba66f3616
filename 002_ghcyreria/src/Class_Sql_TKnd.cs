/*
 * Builds SQL strings for the TKnd table: a select of all rows with fourteen columns, and an insert
 * and an update from an s_satz record. The class has a private constructor and only static
 * members, so it serves as a set of functions. Every text value goes through sqlText, and KndNr is
 * written as a bare number taken from lID. The insert and the update each touch only a subset of
 * the selected columns.
 */
using System;
using System.Linq;
using System.Text;
using gh_lib;

namespace gh_cyreria
{
    // Tabelle der Kunden
    class Class_Sql_TKnd
    {

        /// <summary>
        /// lID feeds KndNr; the name, first-name, street and remark strings become quoted literals,
        /// and a null one is written as ''.
        /// </summary>
        public struct s_satz
        {
            public Int64 lID;
            public  string strName, strVorname, strStrasse;
            public string strBemerkung;
        }

        public const string kTAB_KUNDE = "TKnd";
        public const string kKndNr = "KndNr";       // der Name ist auch schon in DB.MySql
        public const string kKndNNm = "KndNNm";
        public const string kKndVNm = "KndVNm";
        public const string kKndStr = "KndStr";
        public const string kKndHsNr = "KndHsNr";
        public const string kKndPlz = "KndPlz";
        public const string kKndOrt = "KndOrt";
        const string kKndTel1 = "KndTel1";
        const string kKndTel2 = "KndTel2";
        const string kKndFax = "KndFax";
        const string kKndAnr = "KndAnr";
        const string kKndBAnr = "KndBAnr";
        public const string kKndBmk = "KndBmk";
        const string kKndZHd = "KndZHd";

        /// <summary>
        /// Private, so no instance can be created from outside the class.
        /// </summary>
        private Class_Sql_TKnd()
        {
            // kein Constructor
        }

        /// <summary>
        /// Hochkommas fuer SQL-Text verdoppeln
        /// </summary>
        private static string sqlText(string str)
        {
            // Doubling turns it's into it''s, which the quoted literal reads back as a single
            // apostrophe.
            return str == null ? str : str.Replace("'", "''");
        }

        #region SQL Command
        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <returns>SQL-Abfrage</returns>
        public static string getSqlQry()
        {
            // Selects all fourteen columns for every row in this order, including ones such as
            // KndPlz and KndOrt that getSqlInsert does not fill.
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kKndNr);
            sb.Append(", ").Append(kKndNNm);
            sb.Append(", ").Append(kKndVNm);
            sb.Append(", ").Append(kKndStr);
            sb.Append(", ").Append(kKndHsNr);
            sb.Append(", ").Append(kKndPlz);
            sb.Append(", ").Append(kKndOrt);
            sb.Append(", ").Append(kKndTel1);
            sb.Append(", ").Append(kKndTel2);
            sb.Append(", ").Append(kKndFax);
            sb.Append(", ").Append(kKndAnr);
            sb.Append(", ").Append(kKndBAnr);
            sb.Append(", ").Append(kKndBmk);
            sb.Append(", ").Append(kKndZHd);
            sb.Append(" from ").Append(kTAB_KUNDE);

            return sb.ToString();
        }

        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <param name="satz">Satz</param>
        /// <returns>SQL-Command</returns>
        public static string getSqlInsert(ref s_satz satz)
        {
            // Writes five columns; any column left out gets whatever the table defines for a
            // missing value.
            StringBuilder sb = new StringBuilder("INSERT INTO ");
            sb.Append(kTAB_KUNDE);
            sb.Append(" (").Append(kKndNr).Append(", ");
            sb.Append(kKndNNm).Append(", ");
            sb.Append(kKndVNm).Append(", ");
            sb.Append(kKndStr).Append(", ");
            sb.Append(kKndBmk).Append(") VALUES (");
            // An Int64 prints without group separators, so 1000 goes in as 1000 under any culture.
            sb.Append(satz.lID).Append(", ");
            sb.Append("'").Append(sqlText(satz.strName)).Append("', ");
            sb.Append("'").Append(sqlText(satz.strVorname)).Append("', ");
            sb.Append("'").Append(sqlText(satz.strStrasse)).Append("', ");
            sb.Append("'").Append(sqlText(satz.strBemerkung)).Append("')");

            return sb.ToString();
        }

        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <param name="satz">Satz</param>
        /// <returns>SQL-Command</returns>
        public static string getSqlUpdate(ref s_satz satz)
        {
            // Sets last name, first name and street only. strBemerkung is not written, and satz is
            // not changed despite the ref.
            StringBuilder sb = new StringBuilder("UPDATE ");
            sb.Append(kTAB_KUNDE);
            sb.Append(" SET ").Append(kKndNNm).Append(" = '").Append(sqlText(satz.strName)).Append("', ");
            sb.Append(kKndVNm).Append(" = '").Append(sqlText(satz.strVorname)).Append("', ");
            sb.Append(kKndStr).Append(" = '").Append(sqlText(satz.strStrasse)).Append("'");
            // KndNr is compared as an unquoted number, and every row with that number is updated.
            sb.Append(" WHERE ").Append(kKndNr).Append(" = ").Append(satz.lID);

            return sb.ToString();
        }
        #endregion 
    }
}
