/*
 * Holds the WebLizenz table name and its column names as constants, which the derived DDL builder
 * reads. It also defines s_satz, a value-type record for one row. The constants must match the
 * columns of the table that getSqlCreateTable_WebLizenz creates.
 */
using System;

namespace gh_webexport
{
    internal class Class_SQL_WebLizenz
    {
        public const string kTAB_WEB_LIZENZ     = "WebLizenz";
        public const string kKNDNR              = "KndNr";
        public const string kDBNAME             = "DBName";
        public const string kEMAILHANDWERKER    = "EmailHandwerker";
        public const string kSATZART            = "SatzArt";
        public const string kDBBENUTZER         = "DBBenutzer";
        public const string kDBPASSWORT         = "DBPasswort";
        public const string kDBSERVERNAME       = "DBServerName";
        public const string kMA_TRIGGER         = "MaTrigger";
        public const string kAENDERUNG_AM       = "AenderungAm";

        /// <summary>
        /// Carries seven of the nine columns; MaTrigger and AenderungAm have no field. Because this
        /// is a struct, it is copied on assignment, so setting a property on a copy leaves the
        /// original unchanged. A default instance holds 0, null strings and '\0'.
        /// </summary>
        public struct s_satz
        {
            long lKndNr;
            String strDbName;
            String strEmailHandwerker;
            char cSatzArt;
            String strDbBenutzer;
            String strDbPasswort;
            String strDbServername;

            #region Properties
            /// <summary>
            /// Int64 and long are the same type, so the getter and setter do no conversion.
            /// </summary>
            public Int64 LKndNr
            {
                get { return lKndNr; }
                set { lKndNr = value; }
            }

            public String StrDbName
            {
                get { return strDbName; }
                set { strDbName = value; }
            }

            public String StrEmailHandwerker
            {
                get { return strEmailHandwerker; }
                set { strEmailHandwerker = value; }
            }

            public String StrDbBenutzer
            {
                get { return strDbBenutzer; }
                set { strDbBenutzer = value; }
            }

            public String StrDbPasswort
            {
                get { return strDbPasswort; }
                set { strDbPasswort = value; }
            }

            public String StrDbServername
            {
                get { return strDbServername; }
                set { strDbServername = value; }
            }

            public char CSatzArt
            {
                get { return cSatzArt; }
                set { cSatzArt = value; }
            }
            #endregion Properties
        }
    }
}
