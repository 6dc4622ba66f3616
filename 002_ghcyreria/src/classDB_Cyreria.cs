/*
 * Manages one SQL Server connection to the Regie source and runs read queries on it.
 * doGetSqlConnection creates the connection lazily from the string given to the constructor and
 * opens it. doFillDataTable and doGetScalarDecimal run commands inside the caller's transaction.
 * doCloseConnSqlServer closes the connection and drops the cached object, so the next call starts
 * fresh. Messages go into the log list the owner passes in.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Reflection;
using System.Collections.Generic;

namespace gh_cyreria
{
    internal class ClassDB_Cyreria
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

        private const String kCONN_STRING_FEHLT = "SQL Server Connection String fehlt in der ";
        private const String kLOG_SQLSERVER_NAME = "MS SQL Server Connection: ";
        /// <summary>
        /// The same list object as the caller's, so entries written here appear in the caller's
        /// log.
        /// </summary>
        private List<String> listLog;
        private String strSQLServerConnString;
        SqlConnection fconSqlServer;

        private String strLogMsg = String.Empty;

        public ClassDB_Cyreria(ref List<String> lstLog, String strSQLServerConnString)
        {
            try
            {
                this.listLog = lstLog;
                this.strSQLServerConnString = strSQLServerConnString;
            }
            catch (Exception ex)
            {
                strLogMsg = "ClassDB_Cyreria() / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
        }

        ~ClassDB_Cyreria()
        {
        }

        #region SQL Server
        /// <summary>
        /// Returns the cached connection, opening it only when its state is Closed; any other state
        /// is returned as is. The finally block logs the connection string on every call with
        /// password or pwd values masked: "Server=s;Pwd=abc;" is logged as "Server=s;Pwd=*****;".
        /// Failures are rethrown with the method name but not logged here.
        /// </summary>
        public SqlConnection doGetSqlConnection()
        {
            try
            {
                if (fconSqlServer == null)
                {
                    fconSqlServer = doCreateSQLConnection();
                }
                if (fconSqlServer.State == System.Data.ConnectionState.Closed)
                {
                    fconSqlServer.Open();
                    listLog.Add(kLOG_SQLSERVER_NAME + fconSqlServer.State.ToString());
                }
                return fconSqlServer;
            }
            catch (Exception ex)
            {
                strLogMsg = MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                throw new Exception(strLogMsg);
            }
            finally
            {
                listLog.Add(System.Text.RegularExpressions.Regex.Replace(strSQLServerConnString ?? String.Empty, @"(?i)(password|pwd)\s*=[^;]*", "$1=*****"));
            }
        }

        /// <summary>
        /// Assigning ConnectionString checks its syntax; on failure the field is cleared so the
        /// next call starts over.
        /// </summary>
        private SqlConnection doCreateSQLConnection()
        {
            try
            {
                fconSqlServer = new SqlConnection();
                fconSqlServer.ConnectionString = this.strSQLServerConnString;
                return fconSqlServer;
            }
            catch (Exception ex)
            {
                fconSqlServer = null;
                strLogMsg = MethodBase.GetCurrentMethod().Name + " / Connection string falsch? Verbindung offline? / " + ex.Message;
                throw new Exception(strLogMsg);
            }
        }

        /// <summary>
        /// Close and Dispose run only on an open connection. The state is logged and the field is
        /// nulled in every case, so doGetSqlConnection builds a new connection next time.
        /// </summary>
        public void doCloseConnSqlServer()
        {
            try
            {
                if (fconSqlServer != null)
                {
                    if (fconSqlServer.State == System.Data.ConnectionState.Open)
                    {
                        fconSqlServer.Close();	//SQL Server Verbindung schließen
                        fconSqlServer.Dispose();
                    }
                    listLog.Add(kLOG_SQLSERVER_NAME + fconSqlServer.State.ToString());
                    fconSqlServer = null;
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
        /// The command must carry trans, because SqlClient will not run a command on a connection
        /// with a pending local transaction unless the command is enlisted in it. iMinimumCapacity
        /// only presizes the table.
        /// </summary>
        public DataTable doFillDataTable(SqlConnection fcon, SqlTransaction trans, String strSelect, int iMinimumCapacity)
        {
            try
            {
                DataTable dt = new DataTable();
                dt.MinimumCapacity = iMinimumCapacity;
                SqlCommand sqlCmd = new SqlCommand(strSelect, fcon);
                SqlDataAdapter adp = new SqlDataAdapter(sqlCmd);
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
        /// Returns the first column of the first row as decimal. A DBNull value gives 0. With no
        /// row at all, ExecuteScalar returns null, which Convert.ToDecimal also turns into 0.
        /// Values that cannot be converted throw to the caller unchanged.
        /// </summary>
        public decimal doGetScalarDecimal(SqlConnection fcon, SqlTransaction trans, String sqlQry)
        {
            SqlCommand fcmd = new SqlCommand(sqlQry, fcon);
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
