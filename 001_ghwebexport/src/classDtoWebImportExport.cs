/*
 * Plain container for export settings: a customer number, the tradesman e-mail address and four
 * text fragments named after WHERE and JOIN clauses. It performs no checks, and every string
 * starts as null and LKndNr as 0 until set.
 */
using System;

namespace gh_webexport
{
    #region classDtoWebImportExport

    public class ClassDtoWebImportExport
    {

        long    lKndNr;
        string  strEmailHandwerker;
        /// <summary>
        /// The fragments are held as raw text for the caller to place into its queries; nothing
        /// here checks their syntax.
        /// </summary>
        string  strWhere_TAft;
        string  strWhere_TKnd;
        string  strWhere_TMa;
        string  strJoin_TStdZtl;


        #region Properties

        public Int64 LKndNr
        {
            get { return lKndNr; }
            set { lKndNr = value; }
        }

        public string StrEmailHandwerker
        {
            get { return strEmailHandwerker; }
            set { strEmailHandwerker = value; }
        }

        public string StrWhere_TAft
        {
            get { return strWhere_TAft; }
            set { strWhere_TAft = value; }
        }

        public string StrWhere_TKnd
        {
            get { return strWhere_TKnd; }
            set { strWhere_TKnd = value; }
        }

        public string StrWhere_TMa
        {
            get { return strWhere_TMa; }
            set { strWhere_TMa = value; }
        }

        public string StrJoin_TStdZtl
        {
            get { return strJoin_TStdZtl; }
            set { strJoin_TStdZtl = value; }
        }

        #endregion Properties
    }

    #endregion classDtoWebImportExport
}
