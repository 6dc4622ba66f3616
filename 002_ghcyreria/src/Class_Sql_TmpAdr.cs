/*
 * Builds SQL strings for the TmpAdr table: a select of all rows, a lookup of ID by AdrNrGes, an
 * insert and an update. AdrNrGes is the key that both the lookup and the update match on, while ID
 * is only read and never written. getSqlInsert replaces apostrophes in the name, first name and
 * street with spaces on the caller's record, whereas getSqlUpdate doubles them through sqlText.
 * The same input can therefore end up stored differently by the two paths.
 */
using System;
using System.Linq;
using System.Text;

namespace gh_cyreria
{
     /// <summary>
        /// Tabelle ZADDR Temp
        /// fuer Adressen in getRencDataSet
        /// </summary>
    class Class_Sql_TmpAdr
    {
        // Satz ZADDR ohne Namen (wg Umlaut)
        public struct s_satz
        {
            /// <summary>
            /// Matches the ID column that getSqlQry and getSqlQryKdNr read; getSqlInsert and
            /// getSqlUpdate do not use it.
            /// </summary>
            public Int64 lID;
            public string strAdrNrGes;
            public string strName, strVorname, strStrasse;
        }

        public const string kTMPADR = "TmpAdr";                // der Name ist auch schon in DB.MySql
        public const string kID = "ID";                // der Name ist auch schon in DB.MySql
        public const string kADRNRGES = "AdrNrGes";
        public const string kADR_NAME = "Name";
        public const string kADR_VORNAME = "Vorname";
        public const string kADR_STRASSE = "Strasse";

        // Constructor
        private Class_Sql_TmpAdr()
        {
            // kein Constructor
        }

        /// <summary>
        /// Hochkommas fuer SQL-Text verdoppeln
        /// </summary>
        private static string sqlText(string str)
        {
            // Null passes through and is then appended as nothing, which gives ''.
            return str == null ? str : str.Replace("'", "''");
        }

        #region SQL Command
        /// <summary> all records
        /// SQL-Command generieren
        /// </summary>
        /// <returns>SQL-Abfrage</returns>
        public static string getSqlQry()
        {
            // No filter: returns ID, AdrNrGes, Name, Vorname and Strasse for every row, in that
            // order.
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kID);
            sb.Append(", ").Append(kADRNRGES);
            sb.Append(", ").Append(kADR_NAME);
            sb.Append(", ").Append(kADR_VORNAME);
            sb.Append(", ").Append(kADR_STRASSE);
            sb.Append(" from ").Append(kTMPADR);

            return sb.ToString();
        }

        /// <summary>
        /// ID zur Adressnummer abfragen
        /// </summary>
        /// <param name="strAdrNrGes">Adressnummer</param>
        /// <returns>SQL-Abfrage</returns>
        public static string getSqlQryKdNr(string strAdrNrGes)
        {
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kID);
            sb.Append(" from ").Append(kTMPADR);
            // If several rows share the address number, all their IDs come back; an unknown number
            // gives no rows.
            sb.Append(" WHERE ").Append(kADRNRGES).Append(" = '").Append(sqlText(strAdrNrGes)).Append("'");

            return sb.ToString();
        }

        /// <summary> SQL-Command generieren
        /// </summary>
        /// <param name="satz">Satz</param>
        /// <returns>SQL-Command</returns>
        public static string getSqlInsert(ref s_satz satz)
        {
            // Through the ref, the caller's struct now holds the space-replaced text. A null name
            // field throws here, while a null strAdrNrGes is written as ''.
            satz.strName = satz.strName.Replace("'", " ");
            satz.strVorname = satz.strVorname.Replace("'", " ");
            satz.strStrasse = satz.strStrasse.Replace("'", " ");

            StringBuilder sb = new StringBuilder("INSERT INTO ");
            sb.Append(kTMPADR);
            // The column list leaves out ID, and the values below follow the same four-column
            // order.
            sb.Append(" (").Append(kADRNRGES);
            sb.Append(", ").Append(kADR_NAME);
            sb.Append(", ").Append(kADR_VORNAME);
            sb.Append(", ").Append(kADR_STRASSE);
            sb.Append(")");
            sb.Append(" VALUES ('").Append(sqlText(satz.strAdrNrGes)).Append("'");
            sb.Append(", '").Append(satz.strName).Append("'");
            sb.Append(", '").Append(satz.strVorname).Append("'");
            sb.Append(", '").Append(satz.strStrasse);
            sb.Append("')");

            return sb.ToString();
        }

        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <param name="satz">Satz</param>
        /// <returns>SQL-Command</returns>
        public static string getSqlUpdate(ref s_satz satz)
        {
            StringBuilder sb = new StringBuilder("UPDATE ");
            sb.Append(kTMPADR);
            // satz is only read. An input a'b is written as 'a''b' and stored with its apostrophe,
            // while getSqlInsert would store a b.
            sb.Append(" SET ").Append(kADR_NAME).Append(" = '").Append(sqlText(satz.strName)).Append("'");
            sb.Append(", ").Append(kADR_VORNAME).Append(" = '").Append(sqlText(satz.strVorname)).Append("'");
            sb.Append(", ").Append(kADR_STRASSE).Append(" = '").Append(sqlText(satz.strStrasse)).Append("'");
            // Rows are matched by AdrNrGes, not by ID, and with no match nothing changes.
            sb.Append(" WHERE ").Append(kADRNRGES).Append(" = '").Append(sqlText(satz.strAdrNrGes)).Append("'");

            return sb.ToString();
        }
        #endregion

    }
}
