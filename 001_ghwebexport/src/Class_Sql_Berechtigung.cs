/*
 * Names the Berechtigung table, its columns and the numeric keys stored in its ID column, and
 * builds the SQL that reads Passwort values. getSqlQry yields the select and getSqlWhere yields
 * the filter, and the caller joins them in that order. For example, getSqlQry() +
 * getSqlWhere(lID_KNDNR) gives "select Passwort from Berechtigung where ID = 810001". The long
 * constants are grouped into regions for users, licences and parameters, and access data.
 */
using System.Text;

namespace gh_webexport
{
    internal class Class_Sql_Berechtigung
    {
        #region allgemein
        public const long lID_DATENBANK                                 = 0;
        public const long lID_MAIL_ADRESSE                              = 99999;

        #region zukunft Importmodul über 'Datenbank.mdd'
        public const string kDB_VERSION_0 = "";
        public const string kDB_VERSION_1 = "DB_V1_AuftAlpha";
        public const string kDB_VERSION_2 = "DB_V2";
        public const string kDB_VERSION_3 = "DB_V3";
        public const string kDB_VERSION_4 = "DB_V4";
        public const string kDB_VERSION_5 = "DB_V5";
        public const string kDB_VERSION_6 = "DB_V6";
        #endregion zukunft Importmodul über 'Datenbank.mdd'

        #region User
        /// <summary>
        /// This pair of keys, 50 apart, frames the Windows-user entries by their names.
        /// </summary>
        public const long lID_WINDOWS_USER                              = 10000;
        public const long lID_WINDOWS_USER_MAX                          = 10050;
        #endregion User

        #region  Lizenzen / Parameter
        public const long lID_IMPORT_EXTERN                             = 70001;
        public const long lID_TESTDATENBANK_MONATE_BIS_2021             = 70002;

        public const long lID_LIZENZ_AB                                 = 80001;
        public const long lID_LIZENZ_BIS                                = 80002;
        public const long lID_LIZENZ_UPGRADE                            = 80003;
        public const long lID_LIZENZ_ANZ_USER                           = 80004;
        public const long lID_LIZENZ_RUECK_SICHERUNG                    = 80005;
        public const long lID_DB_VERSION                                = 80006;
        public const long lID_LIZENZ_BERICHT_MA_STUNDEN                 = 80007;
        public const long lID_LIZENZ_MONATSBERICHT_MA_AUSWAHL           = 80008;
        #endregion  Lizenzen / Parameter

        #region Zugangsdaten
        /// <summary>
        /// The access-data keys occupy 810001 through 810007, apart from the 7000x and 8000x
        /// groups.
        /// </summary>
        public const long lID_KNDNR                                     = 810001;
        public const long lID_MYSQL_SERVERNAME                          = 810002;
        public const long lID_MYSQL_DATENBANKNAME                       = 810003;
        public const long lID_MYSQL_DATENBANKBENUTZER                   = 810004;
            public const long lID_MYSQL_ANZBENUTZER                     = 810005;
            public const long lID_MYSQL_DBANGELEGT                      = 810006;
            public const long lID_MYSQL_DATENBANKPASSWORT               = 810007;
        #endregion Zugangsdaten
        #endregion allgemein



        public const string kTAB_BERECHTIGUNG   = "Berechtigung";
        public const string kID                 = "ID";
        public const string kIDD                = "IDD";
        public const string kPASSWORT           = "Passwort";
        public const string kANLAGE             = "Anlage";

        #region public static string getSqlQry ()
        /// <summary>
        /// The query has no where clause, so on its own it returns Passwort from every row;
        /// appending getSqlWhere restricts it to one key.
        /// </summary>
        public static string getSqlQry ()
        {
            StringBuilder sb = new StringBuilder("select ");
            sb.Append (kPASSWORT);
            sb.Append(" from ").Append(kTAB_BERECHTIGUNG);
            
            return sb.ToString();
        }
        #endregion public static string getSqlQry ()

        #region public static string getSqlWhere (...)
        /// <summary>
        /// The leading space lets the result be appended directly to getSqlQry. The key is written
        /// as an unquoted number, so 80001 gives " where ID = 80001", which suits a numeric ID
        /// column.
        /// </summary>
        public static string getSqlWhere (long l_ID)
        {
            StringBuilder sb = new StringBuilder (" where ");
            sb.Append(kID).Append(" = ").Append(l_ID);
            return sb.ToString();
        }
        #endregion public static string getSqlWhere (...)
    }
}
