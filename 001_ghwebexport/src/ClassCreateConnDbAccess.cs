/*
 * Opens an OLE DB connection to an Access database file and later releases it.
 * doCreateConnDbAccess builds the connection string from the chosen provider and the file path,
 * opens the connection and returns it, and from then on the caller owns it. doCloseConnection
 * takes that connection back by reference and releases it. Both methods replace any failure with a
 * new Exception whose message is the method name, " / " and the original message.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;

namespace gh_webexport
{
    #region public static class ClassCreateConnDbAccess


    static class ClassCreateConnDbAccess
    {
        #region public enum myEnumProvider
        /// <summary>
        /// Selects the provider prefix that doCreateConnDbAccess uses: ole_db_4 gives
        /// Microsoft.Jet.OLEDB.4.0 and ole_db_12 gives Microsoft.ACE.OLEDB.12.0.
        /// </summary>
        public enum myEnumProvider { ole_db_4, ole_db_12 };
        #endregion public enum myEnumProvider


        #region public static OleDbConnection doCreateConnDbAccess (...)
        public static OleDbConnection doCreateConnDbAccess(string strDbDatei, myEnumProvider provider)
        {
            OleDbConnection connDbAccess = null;

            string connString2010 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=";
            string connString2007 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
            string connStringPwd    = "; Jet OLEDB:Database Password=";
            string dbPwdAccess      = "<ACCESS_DB_PASSWORD>";

            string connectionString = String.Empty;

            try
            {
                // Only the Jet 4.0 branch appends the database password part. The ACE 12.0 branch
                // passes just the data source, so ole_db_12 with the path C:\x.accdb yields
                // "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=C:\x.accdb".
                switch (provider)
                {
                    case myEnumProvider.ole_db_4:
                        {
                            connectionString = connString2007 + strDbDatei + connStringPwd + dbPwdAccess;
                            break;
                        }
                    case myEnumProvider.ole_db_12:
                        {
                            connectionString = connString2010 + strDbDatei;
                            break;
                        }
                    // Reached only by a value cast from an integer that matches neither member,
                    // for example (myEnumProvider)2.
                    default:
                        {
                            throw new Exception("Fehler beim Connect-String ermitteln für " + strDbDatei);
                        }
                }

                connDbAccess = new OleDbConnection(connectionString);
                connDbAccess.Open();

                if (connDbAccess.State != ConnectionState.Open)
                {
                    throw new Exception(strDbDatei + " konnte nicht geöffnet werden");
                }

            }
            catch (Exception ex)
            {
                // The caught exception is not kept as the inner exception. Only its message text
                // survives, for example "doCreateConnDbAccess / " followed by the provider's error
                // text.
                throw new Exception(MethodBase.GetCurrentMethod().Name + " / " + ex.Message);
            }
            return connDbAccess;
        }
        #endregion public static OleDbConnection doCreateConnDbAccess (...)


        #region public static void doCloseConnection (........)
        /// <summary>
        /// The parameter is passed by ref so that the caller's own variable becomes null after
        /// closing. A connection that is null or not in the Open state is left untouched, and so is
        /// the caller's reference.
        /// </summary>
        public static void doCloseConnection(ref OleDbConnection fcon)
        {
            try
            {
                if (fcon != null)
                {
                    if (fcon.State == ConnectionState.Open)
                    {
                        fcon.Close();
                        fcon.Dispose();
                        fcon = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(MethodBase.GetCurrentMethod().Name + " / " + ex.Message);
            }
            return;
        }
        #endregion public static void doCloseConnection (........)

    }


    #endregion public static class ClassCreateConnDbAccess
}
