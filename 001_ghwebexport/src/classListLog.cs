/*
 * Collects messages in two lists, a general log and an error log, which subclasses fill through
 * the protected fields. Each getter returns a copy and then clears its list, so any message is
 * returned by only one call.
 */
using System.Collections.Generic;

namespace gh_webexport
{
    public class ClassListLog
    {
        protected List<string> listLog;
        protected List<string> errLog;

        #region ClassListLog (Konstruktor)
        public ClassListLog ()
        {
            listLog = new List<string>();
            errLog  = new List<string>();
        }
        #endregion ClassListLog (Konstruktor)

        #region public List<string> doGetLog ()
        /// <summary>
        /// Calling this twice in a row returns an empty list the second time.
        /// </summary>
        public List<string> doGetLog ()
        {
            List<string> strLogs = new List<string>();

            foreach (string strLog in listLog)
            {
                strLogs.Add(strLog);
            }
            listLog.Clear ();
            return strLogs;
        }
        #endregion public List<string> doGetLog ()

        #region public List<string> doGetErrLog ()
        public List<string> doGetErrLog (out int iCntErrors)
        {
            // The count is taken before the clear, so iCntErrors equals the number of entries in
            // the returned list.
            iCntErrors = errLog.Count;
            List<string> strLogs = new List<string> ();

            foreach (string strLog in errLog)
            {
                strLogs.Add (strLog);
            }
            errLog.Clear ();
            return strLogs;
        }
        #endregion public List<string> doGetErrLog ()

    }

}
