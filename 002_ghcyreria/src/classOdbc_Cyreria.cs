/*
 * Provides ODBC access to the source. Creating, opening and closing the connection and running
 * read queries all go through one cached connection field, and every public method writes to the
 * log list shared with ClassCyreriaLib. Callers must call doGetOdbcConnection before the query
 * methods, pass the transaction begun on that connection, and call doCloseConnOdbc at the end.
 */
using System;
using System.Data;
using System.Data.Odbc;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace gh_cyreria
{
    /// <summary>
    /// ODBC counterpart of ClassDB_Cyreria with the same lifetime and logging rules for its single
    /// cached OdbcConnection.
    /// </summary>
    internal class ClassOdbc_Cyreria
    {
        //--- internal definitions for data access -------------------------------
        public enum myEnumProvider
        {
            [Description("Microsoft.Jet.OLEDB.4.0")] ole_db_4,
            [Description("Microsoft.ACE.OLEDB.12.0")] ole_db_12
        }

        public enum myEnumSQLfunction
        {
            qry_insert,
            qry_delete,
            qry_update
        }

        public enum myEnumRC
        {
            db_changed, db_deleted, db_error, db_inserted, db_ok
        }
        //---------------------------------------------------------------

        private const String kCONN_STRING_FEHLT = "Odbc Connection String fehlt in der ";
        private const String kLOG_ODBC_NAME = "Odbc Connection: ";
        /// <summary>
        /// The same list object as the caller's, not a copy of it.
        /// </summary>
        private List<String> listLog;
        private String strOdbcConnString;
        OdbcConnection fconOdbc;

        private String strLogMsg = String.Empty;

        public ClassOdbc_Cyreria(ref List<String> lstLog, String strOdbcConnString)
        {
            try
            {
                this.listLog = lstLog;
                this.strOdbcConnString = strOdbcConnString;
            }
            catch (Exception ex)
            {
                strLogMsg = "ClassOdbc_Cyreria() / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
        }

        ~ClassOdbc_Cyreria()
        {
        }

        #region Odbc
        /// <summary>
        /// Opens only from the Closed state and returns any other state unchanged. Every call, even
        /// a failing one, logs the connection string with any password or pwd value replaced:
        /// "DSN=x;PWD=abc" becomes "DSN=x;PWD=*****". Errors are rethrown with the method name in
        /// front.
        /// </summary>
        public OdbcConnection doGetOdbcConnection()
        {
            try
            {
                if (fconOdbc == null)
                {
                    fconOdbc = doCreateOdbcConnection();
                }
                if (fconOdbc.State == System.Data.ConnectionState.Closed)
                {
                    fconOdbc.Open();
                    listLog.Add(kLOG_ODBC_NAME + fconOdbc.State.ToString());
                }
                return fconOdbc;
            }
            catch (Exception ex)
            {
                strLogMsg = MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                throw new Exception(strLogMsg);
            }
            finally
            {
                listLog.Add(System.Text.RegularExpressions.Regex.Replace(strOdbcConnString ?? String.Empty, @"(?i)(password|pwd)\s*=[^;]*", "$1=*****"));
            }
        }

        /// <summary>
        /// A malformed connection string throws on assignment, and the field is then cleared.
        /// </summary>
        private OdbcConnection doCreateOdbcConnection()
        {
            try
            {
                fconOdbc = new OdbcConnection();
                fconOdbc.ConnectionString = this.strOdbcConnString;
                return fconOdbc;
            }
            catch (Exception ex)
            {
                fconOdbc = null;
                strLogMsg = MethodBase.GetCurrentMethod().Name + " / Odbc Connection string falsch? Verbindung offline? / " + ex.Message;
                throw new Exception(strLogMsg);
            }
        }

        /// <summary>
        /// Afterwards the field is null, so the next doGetOdbcConnection builds a new connection.
        /// The logged state is the one after closing.
        /// </summary>
        public void doCloseConnOdbc()
        {
            try
            {
                if (fconOdbc != null)
                {
                    if (fconOdbc.State == System.Data.ConnectionState.Open)
                    {
                        fconOdbc.Close();	//Odbc Verbindung schließen
                        fconOdbc.Dispose();
                    }
                    listLog.Add(kLOG_ODBC_NAME + fconOdbc.State.ToString());
                    fconOdbc = null;
                }
            }
            catch (Exception ex)
            {
                strLogMsg = MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
        }

        /// <summary>
        /// trans must be the transaction pending on fcon, because the ODBC provider will not
        /// execute a command on such a connection without it. The capacity value only presizes the
        /// table.
        /// </summary>
        public DataTable doFillDataTable(OdbcConnection fcon, OdbcTransaction trans, String strSelect, int iMinimumCapacity)
        {
            try
            {
                DataTable dt = new DataTable();
                dt.MinimumCapacity = iMinimumCapacity;
                OdbcCommand sqlCmd = new OdbcCommand(strSelect, fcon);
                OdbcDataAdapter adp = new OdbcDataAdapter(sqlCmd);
                adp.SelectCommand.Transaction = trans;
                adp.Fill(dt);
                adp.Dispose();
                return dt;
            }
            catch (Exception ex)
            {
                strLogMsg = MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
        }

        /// <summary>
        /// DBNull and an empty result both end as 0; conversion errors reach the caller.
        /// </summary>
        public decimal doGetScalarDecimal(OdbcConnection fcon, OdbcTransaction trans, String sqlQry)
        {
            OdbcCommand fcmd = new OdbcCommand(sqlQry, fcon);
            decimal dcl = 0M;
            fcmd.Transaction = trans;
            try
            {
                object obj = fcmd.ExecuteScalar();
                if (obj == DBNull.Value)
                {
                    return 0M;
                }
                dcl = Convert.ToDecimal(obj);
            }
            catch
            {
                throw;
            }
            return dcl;
        }
        #endregion
    }
}
