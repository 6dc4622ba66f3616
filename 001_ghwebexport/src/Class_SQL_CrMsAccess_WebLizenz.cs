/*
 * Builds Jet SQL DDL text for the WebLizenz table: one CREATE TABLE statement and two CREATE INDEX
 * statements. Because the class derives from Class_SQL_WebLizenz, the builders can use its
 * column-name constants without qualifying them. The methods only return strings, and the caller
 * executes them; each index statement needs the table to exist first.
 */
using System.Text;
using System.Data.OleDb;

namespace gh_webexport
{
    internal class Class_SQL_CrMsAccess_WebLizenz : Class_SQL_WebLizenz
    {
        #region public static string getSqlCreateTable_WebLizenz ()
        public static string getSqlCreateTable_WebLizenz ()
        {
            // Yields "CREATE TABLE WebLizenz (KndNr INTEGER, DBName TEXT(50), ..., AenderungAm
            // DATETIME)", where TEXT(n) limits that column to n characters.
            StringBuilder sb = new StringBuilder("CREATE TABLE ");
            sb.Append(kTAB_WEB_LIZENZ).Append(" (");
            sb.Append(kKNDNR).Append(" INTEGER, ");
            sb.Append(kDBNAME).Append(" TEXT(50), ");
            sb.Append(kEMAILHANDWERKER).Append(" TEXT(50), ");
            sb.Append(kSATZART).Append(" TEXT(1), ");
            sb.Append(kDBBENUTZER).Append(" TEXT(50), ");
            sb.Append(kDBPASSWORT).Append(" TEXT(50), ");
            sb.Append(kDBSERVERNAME).Append(" TEXT(50), ");
            sb.Append(kMA_TRIGGER).Append(" INTEGER, ");
            sb.Append(kAENDERUNG_AM).Append(" DATETIME)");

            return sb.ToString();
        }
        #endregion public static string getSqlCreateTable_WebLizenz ()

        #region public static string getSqlAlterAddIdx_KndNr_Email()
        public static string getSqlAlterAddIdx_KndNr_Email()
        {
            // Builds a composite index over customer number and e-mail: "CREATE INDEX idxKdAndmail
            // ON WebLizenz (KndNr, EmailHandwerker)".
            StringBuilder sb = new StringBuilder("CREATE INDEX idxKdAndmail ON ");
            sb.Append(kTAB_WEB_LIZENZ).Append(" (");
            sb.Append(kKNDNR).Append(", ").Append(kEMAILHANDWERKER).Append(")");

            return sb.ToString();
        }
        #endregion public static string getSqlAlterAddIdx_KndNr_Email()

        #region public static string getSqlAlterAddIdx_EmailHandwerker()
        public static string getSqlAlterAddIdx_EmailHandwerker()
        {
            // Builds a single-column index, giving "CREATE INDEX idxEmail ON WebLizenz
            // (EmailHandwerker)".
            StringBuilder sb = new StringBuilder("CREATE INDEX idxEmail ON ");
            sb.Append(kTAB_WEB_LIZENZ).Append(" (");
            sb.Append(kEMAILHANDWERKER).Append(")");

            return sb.ToString();
        }
        #endregion public static string getSqlAlterAddIdx_EmailHandwerker()
    }
}
