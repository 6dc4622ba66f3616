/*
 * Builds plain SQL text for the TAft table. It offers a select of the stored columns, an insert
 * and an update from an s_satz record, and a row count for one AftNr. Every method is static and
 * only returns a string, and running it is left to the caller. Key values pass through sqlText,
 * while getSqlInsert and getSqlUpdate turn apostrophes in the description and remark into spaces
 * on the caller's record. The date and the two Abg fields are copied in unquoted, so the caller
 * must pass them as ready SQL literal text.
 */
using System;
using System.Linq;
using System.Text;

namespace gh_cyreria
{
    // Auftrag
    class Class_Sql_TAft
    {
        /// <summary>
        /// Record handed by ref to getSqlInsert and getSqlUpdate, which may change strAftBz and
        /// strAftBmk in place.
        /// </summary>
        public struct s_satz
        {
            public String strAftNr, strAftDt;
            public Int64 lAftKndNr;
            public string strAftBz;
            public decimal mAftSm;
            public string strAftAbg, strAftAbgBericht;
            public String strAftBmk;
            public DateTime dtAftAbgBericht;
            /// <summary>
            /// On a default struct this stays null. sqlText passes null through and StringBuilder
            /// appends nothing for it, so the insert then writes ''.
            /// </summary>
            private string strHauptAftNr;

            public string StrHauptAftNr
            {
                get { return strHauptAftNr; }
                set { strHauptAftNr = value; }
            }
        }

        /// <summary>
        /// getSqlQry reads back only some of these names. AftAbgBericht, HauptAftNr and AenderungAm
        /// are written by the builders but not selected.
        /// </summary>
        public const string kTAB_AUFTRAG = "TAft";
        public const string kAftNr = "AftNr";       // der Name ist auch schon in DB.MySql
        const string kAftDt = "AftDt";
        public const string kAftKndNr = "AftKndNr";
        public const string kAftBz = "AftBz";
        const string kAftSm = "AftSm";
        public const string kAftAbg = "AftAbg";     // Angebot fertig zur Zeit benutzt
        public const string kAftAbgBericht = "AftAbgBericht";     // Bericht fertig zur Zeit benutzt
        public const string kAftBmk = "AftBmk";
        const string kAftSSt = "AftSSt";
        const string kAftPro = "AftPro";
        const string kAftStL = "AftStL";
        public const string kHauptAftNr = "HauptAftNr";
        public const string kAenderungAm = "AenderungAm";

        public Class_Sql_TAft()
        {
            // kein Constructor
        }

        /// <summary>
        /// Hochkommas fuer SQL-Text verdoppeln
        /// </summary>
        private static string sqlText(string str)
        {
            // Doubling turns it's into it''s, which SQL reads inside '...' as one apostrophe; null
            // stays null.
            return str == null ? str : str.Replace("'", "''");
        }

        #region SQL Command
        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <returns>SQL-Abfrage</returns>
        public static string getSqlQry()
        {
            // Has no WHERE clause, so every row is returned, with AftNr as the first column.
            StringBuilder sb = new StringBuilder("select ");
            sb.Append(kAftNr);
            sb.Append(", ").Append(kAftDt);
            sb.Append(", ").Append(kAftKndNr);
            sb.Append(", ").Append(kAftBz);
            sb.Append(", ").Append(kAftSm);
            sb.Append(", ").Append(kAftAbg);
            sb.Append(", ").Append(kAftBmk);
            sb.Append(", ").Append(kAftSSt);
            sb.Append(", ").Append(kAftPro);
            sb.Append(", ").Append(kAftStL);
            sb.Append(" from ").Append(kTAB_AUFTRAG);

            return sb.ToString();
        }

        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <param name="satz">Satz</param>
        /// <returns>SQL-Command</returns>
        public static string getSqlInsert(ref s_satz satz)
        {
            // The ####0.00 format gives two decimals and no grouping. Under a culture with a
            // decimal comma, 1234.5 becomes 1234,50, and the Replace makes it 1234.50 so SQL reads
            // it as a number.
            string strSm = satz.mAftSm.ToString("####0.00").Replace(",", ".");

            // Apostrophes become spaces rather than being doubled, and because satz is passed by
            // ref, the caller's record keeps the changed text. A null description or remark throws
            // NullReferenceException here.
            satz.strAftBz = satz.strAftBz.Replace("'", " ");
            satz.strAftBmk = satz.strAftBmk.Replace("'", " ");

            StringBuilder sb = new StringBuilder("INSERT INTO ");
            sb.Append(kTAB_AUFTRAG);
            sb.Append(" (").Append(kAftNr).Append(", ");
            sb.Append(kAftDt).Append(", ");
            sb.Append(kAftKndNr).Append(", ");
            sb.Append(kAftBz).Append(", ");
            sb.Append(kAftSm).Append(", ");
            sb.Append(kAftAbg).Append(", ");
            sb.Append(kAftAbgBericht).Append(", ");
            sb.Append(kAftBmk).Append(", ");
            sb.Append(kAenderungAm).Append(", ");
            sb.Append(kHauptAftNr).Append(") VALUES (");
            // The value list must follow the column list above item for item; only AftNr and
            // HauptAftNr are escaped with sqlText.
            sb.Append("'").Append(sqlText(satz.strAftNr)).Append("', ");
            // Appended without quotes, so strAftDt must already be a complete SQL date literal or
            // expression. The same holds for strAftAbg and strAftAbgBericht below.
            sb.Append(satz.strAftDt).Append(", ");
            sb.Append(satz.lAftKndNr).Append(", ");
            sb.Append("'").Append(satz.strAftBz).Append("', ");
            sb.Append(strSm).Append(", ");
            sb.Append(satz.strAftAbg).Append(", ");
            sb.Append(satz.strAftAbgBericht).Append(", ");
            sb.Append("'").Append(satz.strAftBmk).Append("', ");
            // Now() is evaluated by the database, so AenderungAm gets the database's time, not the
            // client's.
            sb.Append("Now(), ");
            sb.Append("'").Append(sqlText(satz.StrHauptAftNr)).Append("')");

            return sb.ToString();
        }

        /// <summary>
        /// SQL-Command generieren
        /// </summary>
        /// <param name="satz">Satz</param>
        /// <returns>SQL-Command</returns>
        public static string getSqlUpdate(ref s_satz satz)
        {
            // Uses the same number formatting and apostrophe handling as getSqlInsert, again
            // changing the caller's record.
            string strSm = satz.mAftSm.ToString("####0.00").Replace(",", ".");

            satz.strAftBz = satz.strAftBz.Replace("'", " ");
            satz.strAftBmk = satz.strAftBmk.Replace("'", " ");

            StringBuilder sb = new StringBuilder("UPDATE ");
            sb.Append(kTAB_AUFTRAG);
            // Only the description, sum, both Abg fields, date and remark are set; AftKndNr and
            // HauptAftNr keep their stored values.
            sb.Append(" SET ").Append(kAftBz).Append(" = '").Append(satz.strAftBz).Append("'");
            sb.Append(", ").Append(kAftSm).Append(" = ").Append(strSm);// Format seltsam
            sb.Append(", ").Append(kAftAbg).Append(" = ").Append(satz.strAftAbg);
            sb.Append(", ").Append(kAftAbgBericht).Append(" = ").Append(satz.strAftAbgBericht);
            sb.Append(", ").Append(kAftDt).Append(" = ").Append(satz.strAftDt);
            sb.Append(" , ").Append(kAftBmk).Append(" = '").Append(satz.strAftBmk).Append("'");
            sb.Append(", ").Append(kAenderungAm).Append(" = Now()");
            // AftNr picks the row, and if no row has that number the statement changes nothing.
            sb.Append(" WHERE ").Append(kAftNr).Append(" = '").Append(sqlText(satz.strAftNr)).Append("'");

            return sb.ToString();
        }

        public static string getSqlQryCount(string strAftNr)
        {
            // The query yields one value, the number of rows with this AftNr, for example 0 for a
            // new number and 1 for one already stored.
            StringBuilder sb = new StringBuilder("select count (*) ");
            sb.Append(" from ").Append(kTAB_AUFTRAG);
            sb.Append(" WHERE ").Append(kAftNr).Append(" = '").Append(sqlText(strAftNr)).Append("'");

            return sb.ToString();
        }
        #endregion
    }
}
