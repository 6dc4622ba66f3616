/*
 * Carries a customer number, the connection details for a web database and the name of the calling
 * program, together with a nested ClassDtoWebImportExport for the export settings. The constructor
 * creates that nested object, so DtoWebImportExport is non-null unless null is assigned later.
 */
using System;
using System.Data.OleDb;

namespace gh_webexport
{
    #region classDtoWeb

    public class ClassDtoWeb
    {
        /// <summary>
        /// This value is kept apart from DtoWebImportExport.LKndNr; setting one does not update the
        /// other.
        /// </summary>
        private long    lKndNr;
        private string  strDatenbankServerName;
        private string  strInitialCatalog;
        private string  strDatenbankNutzer;
        private string  strDatenbankPasswort;
        private string  strAufrufendesProgramm;

        private ClassDtoWebImportExport dtoWebImportExport;

        public String StrDatenbankServerName
        {
            get { return strDatenbankServerName; }
            set { strDatenbankServerName = value; }
        }

        /// <summary>
        /// The property is backed by strInitialCatalog, so the property and its field have
        /// different names.
        /// </summary>
        public String StrDatenBankName
        {
            get { return strInitialCatalog; }
            set { strInitialCatalog = value; }
        }

        public String StrDatenbankNutzer
        {
            get { return strDatenbankNutzer; }
            set { strDatenbankNutzer = value; }
        }

        public String StrDatenbankPasswort
        {
            get { return strDatenbankPasswort; }
            set { strDatenbankPasswort = value; }
        }

        public string StrAufrufendesProgramm
        {
            get { return strAufrufendesProgramm; }
            set { strAufrufendesProgramm = value; }
        }

        public long LKndNr
        {
            get { return lKndNr; }
            set { lKndNr = value; }
        }

        public ClassDtoWebImportExport DtoWebImportExport
        {
            get { return dtoWebImportExport; }
            set { dtoWebImportExport = value; }
        }

        #region ClassDtoWeb (Constructor)

        public ClassDtoWeb()
        {
            DtoWebImportExport      = new ClassDtoWebImportExport();
        }

        #endregion ClassDtoWeb (Constructor)


    }
    #endregion classDtoWeb
}
