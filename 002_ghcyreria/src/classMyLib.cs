using System;
using System.Data.OleDb;
using System.Globalization;
using System.Reflection;

namespace gh_lib
{
    /// <summary>
    /// Helpers for the time-tracking Access database: single values, writes with a return code, and
    /// the Access date literal; every command runs inside the caller's transaction.
    /// </summary>
    public class ClassMyLib
    {
        public enum mySQLfunction
        {
            qry_insert,
            qry_delete,
            qry_update
        }

        public enum myRC
        {
            db_changed, db_deleted, db_error, db_inserted, db_ok
        }

        #region public long doGetScalarLong (...)
        /// <summary>
        /// No row and DBNull both give 0, which the import reads as "not there yet"; a failure is
        /// thrown.
        /// </summary>
        public long doGetScalarLong(OleDbConnection fcon, OleDbTransaction trans, String sqlQry)
        {
            try
            {
                OleDbCommand fcmd = new OleDbCommand(sqlQry, fcon);
                fcmd.Transaction = trans;
                object obj = fcmd.ExecuteScalar();
                if (obj == null || obj == DBNull.Value)
                {
                    return 0;
                }
                return Convert.ToInt64(obj);
            }
            catch (Exception ex)
            {
                throw new Exception(MethodBase.GetCurrentMethod().Name + " / " + ex.Message);
            }
        }
        #endregion public long doGetScalarLong (...)

        #region public myRC doDbUpdate (...)
        /// <summary>
        /// One row or more gives the code of the function, none gives db_ok; a failure is not
        /// thrown but comes back in ex with db_error.
        /// </summary>
        public myRC doDbUpdate(OleDbConnection fcon, OleDbTransaction trans, String strSelect, String sqlQry, mySQLfunction function, ref Exception ex)
        {
            try
            {
                OleDbCommand fcmd = new OleDbCommand(sqlQry, fcon);
                fcmd.Transaction = trans;
                if (fcmd.ExecuteNonQuery() < 1)
                {
                    return myRC.db_ok;
                }
                switch (function)
                {
                    case mySQLfunction.qry_insert:
                        return myRC.db_inserted;
                    case mySQLfunction.qry_delete:
                        return myRC.db_deleted;
                    default:
                        return myRC.db_changed;
                }
            }
            catch (Exception exUpdate)
            {
                ex = new Exception(MethodBase.GetCurrentMethod().Name + " / " + exUpdate.Message);
                return myRC.db_error;
            }
        }
        #endregion public myRC doDbUpdate (...)

        #region public String doGetDbDate (...)
        /// <summary>
        /// Gives the Access date literal, for example #2016-03-01 14:30:00#, to be appended unquoted.
        /// </summary>
        public String doGetDbDate(DateTime dt)
        {
            return dt.ToString("#yyyy-MM-dd HH:mm:ss#", CultureInfo.InvariantCulture);
        }
        #endregion public String doGetDbDate (...)
    }
}
