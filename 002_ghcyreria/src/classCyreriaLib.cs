/*
 * Copies customer addresses and orders from a Regie source database into an OleDb target database
 * whose connection the caller supplies. The source is reached either over SQL Server or over ODBC.
 * doImportKdUndAuft opens the source through ClassDB_Cyreria or ClassOdbc_Cyreria, starts a
 * transaction on both sides, runs doAdressenImport before doAuftragImport, and commits only the
 * target. The source is only read through, and its transaction is rolled back whenever one was
 * started. Every step appends to one shared list of log lines, which doGetLog hands out after a
 * run. Unreadable rows are logged and skipped, while database exceptions are rethrown and undo the
 * whole target transaction.
 */
using gh_lib;
using System;
using System.Data;
using System.Data.Odbc;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Collections.Generic;

namespace gh_cyreria
{
    public class ClassCyreriaLib
    {
        /// <summary>
        /// First log line of every run, written by both doImportKdUndAuft and doConnectionTest.
        /// </summary>
        private const String kVERSION = "V7.00 - Schnittstelle zum Vaillant Winsoft MS SQL Server";
        const String kENDE_LOG = "--- Ende des Logs ---";

        private const String kMsgInsertFehler = "Fehler beim Insert";
        private const String kMsgUpdateFehler = "Fehler beim Update";
        private const String kMsgConnectionFehler = "Fehler beim Verbindungsaufbau";

        /// <summary>
        /// Written in place of a null or empty name, first name, street, order text or client, so
        /// those target fields get a single space instead.
        /// </summary>
        private const String kLEER = " ";
        /// <summary>
        /// Project number of template projects in the source; doAuftragImport skips rows carrying
        /// it.
        /// </summary>
        private const String kMUSTER = "Muster";

        /// <summary>
        /// Only one of these two helpers is used per instance, chosen by bSqlServerVerbindung; each
        /// keeps its own cached connection.
        /// </summary>
        private ClassDB_Cyreria mySqlDb_Cyreria;
        private ClassOdbc_Cyreria myOdbcDb_Cyreria;

        /// <summary>
        /// Replaced by a new list at the start of each import or connection test and handed by
        /// reference to the helper created in that run, so the helper's messages land in the same
        /// log.
        /// </summary>
        private List<String> listLog;

        /// <summary>
        /// Source connection and its read transaction; the SQL pair is used when
        /// bSqlServerVerbindung is true, the ODBC pair otherwise.
        /// </summary>
        private SqlConnection fconSQL;
        private SqlTransaction transSQL;
        OdbcConnection fconOdbc;
        OdbcTransaction transOdbc;
        /// <summary>
        /// Target connection passed in by the caller; this class begins and ends transZeWi on it
        /// but does not close it.
        /// </summary>
        private OleDbConnection fconZeWi;
        private OleDbTransaction transZeWi;
        private ClassMyLib myLib = new ClassMyLib();

        private String strLogMsg = String.Empty;
        /// <summary>
        /// Set by the constructor and not changed afterwards: true selects SQL Server, false
        /// selects ODBC.
        /// </summary>
        private bool bSqlServerVerbindung = true;

        /// <summary>
        /// Passing true chooses the ODBC path; false keeps the SQL Server path.
        /// </summary>
        public ClassCyreriaLib(bool bOdbcJa)
        {
            if (bOdbcJa == true)
            {
                this.bSqlServerVerbindung = false;
                return;
            }
            bSqlServerVerbindung = true;
        }

        /// <summary>
        /// Runs a full import and returns true on success, or false after any exception, whose
        /// message is then in the log. fconZeWi must already be open, because a transaction is
        /// begun on it directly. strConnString goes to whichever source helper this instance uses.
        /// </summary>
        public bool doImportKdUndAuft(OleDbConnection fconZeWi, String strConnString)
        {
            try
            {
                listLog = new List<String>();
                listLog.Add(kVERSION);
                listLog.Add(String.Empty);
                // The transactions of an earlier run are finished; this run begins its own.
                transSQL = null;
                transOdbc = null;
                transZeWi = null;

                this.fconZeWi = fconZeWi;       // Zeiterfassung

                if (bSqlServerVerbindung == true)       // MS SQL Server
                {
                    // A new helper is made for each run so that it writes into this run's log
                    // list.
                    mySqlDb_Cyreria = new ClassDB_Cyreria(ref listLog, strConnString);
                    doGetConnections();
                    transSQL = fconSQL.BeginTransaction();
                }
                else    // Odbc
                {
                    myOdbcDb_Cyreria = new ClassOdbc_Cyreria(ref listLog, strConnString);
                    doGetConnections();
                    transOdbc = fconOdbc.BeginTransaction();
                }

                // One target transaction spans both import steps, so addresses and orders are
                // written together or not at all.
                transZeWi = fconZeWi.BeginTransaction();

                // Addresses must go first: doAuftragImport looks up customer IDs in the mapping
                // rows that doAdressenImport wrote inside the same uncommitted transaction.
                doAdressenImport();
                doAuftragImport();

                transZeWi.Commit();

                return true;
            }
            catch (Exception ex)
            {
                // transZeWi is still null when the failure happened before the target transaction
                // was started, for example while opening the source.
                if (transZeWi != null)
                {
                    transZeWi.Rollback();
                }
                strLogMsg = "doImportKdUndAuft() / " + ex.Message;
                listLog.Add(strLogMsg);
                return false;
            }
            finally
            {
                // The source is only read, so its transaction is rolled back after success and
                // failure alike, before the connection is closed.
                if (transSQL != null)
                {
                    transSQL.Rollback();
                }
                if (transOdbc != null)
                {
                    transOdbc.Rollback();
                }
                doCloseConnections();
                listLog.Add(kENDE_LOG);
            }
        }

        /// <summary>
        /// Only opens and then closes the source connection to check the connection string; the
        /// target is not touched. Returns true when opening worked.
        /// </summary>
        public bool doConnectionTest(String strConnString)
        {
            try
            {
                listLog = new List<String>();
                listLog.Add(kVERSION);
                if (bSqlServerVerbindung == true)       // MS SQL Server
                {
                    mySqlDb_Cyreria = new ClassDB_Cyreria(ref listLog, strConnString);
                }
                else    //Odbc
                {
                    myOdbcDb_Cyreria = new ClassOdbc_Cyreria(ref listLog, strConnString);
                }
                doGetConnections();
                return true;
            }
            catch (Exception ex)
            {
                listLog.Add(kMsgConnectionFehler);
                strLogMsg = ex.Message;
                listLog.Add(strLogMsg);
                return false;
            }
            finally
            {
                // Errors while closing are ignored, so the result depends only on whether opening
                // succeeded.
                try
                {
                    doCloseConnections();
                }
                catch (Exception)
                {
                    //doNothing
                }
                listLog.Add(kENDE_LOG);
            }
        }

        /// <summary>
        /// Returns the list of the most recent run, or null if neither doImportKdUndAuft nor
        /// doConnectionTest has been called yet.
        /// </summary>
        public List<String> doGetLog()
        {
            return listLog;
        }

        /// <summary>
        /// Fills fconSQL or fconOdbc from the active helper, which opens its cached connection when
        /// needed. Any failure is rethrown with this method's name in front.
        /// </summary>
        private void doGetConnections()
        {
            try
            {
                if (bSqlServerVerbindung == true)       // MS SQL Server
                {
                    fconSQL = mySqlDb_Cyreria.doGetSqlConnection();
                }
                else
                {
                    fconOdbc = myOdbcDb_Cyreria.doGetOdbcConnection();
                }
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                throw new Exception(strLogMsg);
            }
        }

        /// <summary>
        /// Reads all source addresses and inserts or updates one target customer for each. A
        /// customer counts as existing when the mapping table returns a non-zero ID for its address
        /// number. Rows whose fields cannot be read are logged and skipped. Exceptions from the
        /// lookup, insert or update abort the method, while a false result from insert or update
        /// only leaves that row uncounted. Returns true or throws.
        /// </summary>
        private bool doAdressenImport()
        {
            // One struct is reused for all rows; the read fields are overwritten per row and lID
            // is set again by each lookup.
            Class_Sql_TmpAdr.s_satz tmpAdrSatz = new Class_Sql_TmpAdr.s_satz();
            int iAnzNeu = 0;
            int iAnzUpd = 0;
            System.Data.DataTable sqlTbl = null;

            try
            {
                if (bSqlServerVerbindung == true)       // MS SQL Server
                {
                    // 800 only presizes the DataTable; it does not limit the number of rows.
                    sqlTbl = mySqlDb_Cyreria.doFillDataTable(fconSQL, transSQL, Class_Sql_Adressen.getSqlQry(), 800);
                }
                else
                {
                    sqlTbl = myOdbcDb_Cyreria.doFillDataTable(fconOdbc, transOdbc, Class_Sql_Adressen.getSqlQry(), 800);
                }

                for (int iA = 0; iA < sqlTbl.Rows.Count; iA++)
                {
                    DataRow dr = sqlTbl.Rows[iA];
                    try
                    {
                        tmpAdrSatz.strAdrNrGes = dr[Class_Sql_Adressen.kADRNRGES].ToString().Trim();
                        tmpAdrSatz.strName = dr[Class_Sql_Adressen.kADR_NAME].ToString().Trim();
                        tmpAdrSatz.strVorname = dr[Class_Sql_Adressen.kADR_VORNAME].ToString().Trim();
                        tmpAdrSatz.strStrasse = dr[Class_Sql_Adressen.kADR_STRASSE].ToString().Trim();
                    }
                    catch (Exception ex)
                    {
                        // If reading failed before they were set, the number and name in this
                        // message still hold the previous row's values.
                        strLogMsg = "Datenfehler in " + Class_Sql_Adressen.kTAB_ADRESSEN + ": " + tmpAdrSatz.strAdrNrGes + " / " + tmpAdrSatz.strName + " / " + ex.Message;
                        listLog.Add(strLogMsg);
                        continue;
                    }

                    String strSql = Class_Sql_TmpAdr.getSqlQryKdNr(tmpAdrSatz.strAdrNrGes);
                    // The lookup runs inside transZeWi, so addresses inserted earlier in this same
                    // run are found.
                    tmpAdrSatz.lID = myLib.doGetScalarLong(this.fconZeWi, this.transZeWi, strSql);
                    // Zero means there is no mapping row yet. Example: an address number seen for
                    // the first time returns 0 and is inserted; on a later run the same number
                    // returns its ID and is updated.
                    if (tmpAdrSatz.lID == 0)
                    {
                        // Only successful calls are counted; a false return has already been
                        // logged by the callee.
                        if (doInsertKunden(ref tmpAdrSatz) == true)
                        {
                            iAnzNeu += 1;
                        }
                    }
                    else
                    {
                        if (doUpdateKunden(ref tmpAdrSatz) == true)
                        {
                            iAnzUpd += 1;
                        }
                    }
                }
                listLog.Add("Anzahl Kunden neu: " + iAnzNeu.ToString() + ", Anzahl geändert: " + iAnzUpd.ToString());
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
            finally
            {
                if (sqlTbl != null)
                {
                    sqlTbl.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Creates a customer in two steps: first a mapping row keyed by the source address number,
        /// then a customer row that reuses the mapping row's generated ID. Returns false, with a
        /// log entry, when either insert does not report db_inserted. Exceptions are rethrown with
        /// the method name.
        /// </summary>
        private bool doInsertKunden(ref Class_Sql_TmpAdr.s_satz satz)
        {
            ClassMyLib.myRC rc;
            String sqlQry = String.Empty;
            Class_Sql_TKnd.s_satz tabKndSatz;
            OleDbCommand cmdZeWi;

            try
            {
                // Placeholder handed by reference to doDbUpdate.
                System.Exception ex = new System.Exception();
                sqlQry = Class_Sql_TmpAdr.getSqlInsert(ref satz); //tmpAdrInsert
                rc = myLib.doDbUpdate(this.fconZeWi, this.transZeWi, Class_Sql_TmpAdr.getSqlQry(), sqlQry, ClassMyLib.mySQLfunction.qry_insert, ref ex);
                if (rc != ClassMyLib.myRC.db_inserted)
                {
                    listLog.Add(satz.strAdrNrGes + " / " + satz.lID.ToString() + " / " + satz.strName + " / " + satz.strVorname);
                    strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / TmpAdr " + kMsgInsertFehler;
                    listLog.Add(strLogMsg);
                    return false;
                }

                tabKndSatz = new Class_Sql_TKnd.s_satz();
                // @@IDENTITY is read on the same connection and transaction directly after the
                // mapping insert, so it must stay before the customer insert to yield the mapping
                // row's new ID.
                cmdZeWi = new OleDbCommand("SELECT @@IDENTITY", fconZeWi);
                cmdZeWi.Transaction = transZeWi;
                tabKndSatz.lID = (int)cmdZeWi.ExecuteScalar(); //den Neuen Wert zurück lesen
                if (String.IsNullOrEmpty(satz.strName) == true) { tabKndSatz.strName = kLEER; } else { tabKndSatz.strName = satz.strName; }
                if (String.IsNullOrEmpty(satz.strVorname) == true) { tabKndSatz.strVorname = kLEER; } else { tabKndSatz.strVorname = satz.strVorname; }
                if (String.IsNullOrEmpty(satz.strStrasse) == true) { tabKndSatz.strStrasse = kLEER; } else { tabKndSatz.strStrasse = satz.strStrasse; }
                // The source address number is kept in the customer's remark field.
                tabKndSatz.strBemerkung = satz.strAdrNrGes;

                sqlQry = Class_Sql_TKnd.getSqlInsert(ref tabKndSatz);   //tabKndInsert
                rc = myLib.doDbUpdate(this.fconZeWi, this.transZeWi, Class_Sql_TKnd.getSqlQry(), sqlQry, ClassMyLib.mySQLfunction.qry_insert, ref ex);
                if (rc != ClassMyLib.myRC.db_inserted)
                {
                    listLog.Add(satz.lID.ToString() + " / " + satz.strName + " / " + satz.strVorname);
                    strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + kMsgInsertFehler;
                    listLog.Add(strLogMsg);
                    return false;
                }
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
            return true;
        }

        /// <summary>
        /// Overwrites the name, first name and street of the customer with ID satz.lID; the remark
        /// holding the address number is not set here. Only a db_changed result counts as success.
        /// </summary>
        private bool doUpdateKunden(ref Class_Sql_TmpAdr.s_satz satz)
        {
            ClassMyLib.myRC rc;
            String sqlQry = String.Empty;
            Class_Sql_TKnd.s_satz tabKndSatz;
            try
            {
                tabKndSatz = new Class_Sql_TKnd.s_satz();
                System.Exception ex = new System.Exception();
                tabKndSatz.lID = satz.lID;
                if (String.IsNullOrEmpty(satz.strName) == true) { tabKndSatz.strName = kLEER; } else { tabKndSatz.strName = satz.strName; }
                if (String.IsNullOrEmpty(satz.strVorname) == true) { tabKndSatz.strVorname = kLEER; } else { tabKndSatz.strVorname = satz.strVorname; }
                if (String.IsNullOrEmpty(satz.strStrasse) == true) { tabKndSatz.strStrasse = kLEER; } else { tabKndSatz.strStrasse = satz.strStrasse; }

                sqlQry = Class_Sql_TKnd.getSqlUpdate(ref tabKndSatz);   //tabKndUpdate
                rc = myLib.doDbUpdate(this.fconZeWi, this.transZeWi, Class_Sql_TKnd.getSqlQry(), sqlQry, ClassMyLib.mySQLfunction.qry_update, ref ex);
                if (rc != ClassMyLib.myRC.db_changed)
                {
                    strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + kMsgUpdateFehler;
                    listLog.Add(strLogMsg);
                    return false;
                }
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
            return true;
        }

        /// <summary>
        /// Imports source projects that pass the year filter as target orders. Rows without a
        /// client address, or with the project number Muster, are skipped. The customer is found
        /// through the mapping table by the project address. The order number is the project number
        /// without its first character, and the amount comes from the invoice table. An order is
        /// inserted when none with that number exists, and updated otherwise. Returns true or
        /// throws.
        /// </summary>
        private bool doAuftragImport()
        {
            String strDbDate_Created = String.Empty;
            String strDbDate_BerichtTT = String.Empty;
            String strSql = String.Empty;
            // Used when the create date or the invoice date is null, so both date strings can
            // still be built.
            System.DateTime systemMinDate = new System.DateTime(1899, 12, 31, 00, 00, 00);
            int iAnzNeu = 0;
            int iAnzUpd = 0;
            System.Data.DataTable sqlTbl = null;

            try
            {
                // The year filter is appended to the plain select, which has no where clause of
                // its own.
                strSql = Class_Sql_Regie.getSqlQry() + Class_Sql_Regie.getSqlWhereAuftrag_Ab_2016();
                // Declared outside the loop and reused, so fields not yet read for a failing row
                // keep the previous row's values, including in the error message.
                Class_Sql_Regie.s_satz auftSatz = new Class_Sql_Regie.s_satz();
                if (bSqlServerVerbindung == true)       // MS SQL Server
                {
                    sqlTbl = mySqlDb_Cyreria.doFillDataTable(fconSQL, transSQL, strSql, 500);
                }
                else
                {
                    sqlTbl = myOdbcDb_Cyreria.doFillDataTable(fconOdbc, transOdbc, strSql, 500);
                }

                for (int iA = 0; iA < sqlTbl.Rows.Count; iA++)
                {
                    DataRow dr = sqlTbl.Rows[iA];

                    // nur die Projekte importieren, die einen Auftraggeber haben
                    if (dr[Class_Sql_Regie.kPROJADR] != DBNull.Value)
                    {
                        String strProjNr = "0";
                        try
                        {
                            auftSatz.strProjNr = dr[Class_Sql_Regie.kPROJNR].ToString().Trim();
                            if (auftSatz.strProjNr.Equals(kMUSTER) == true)
                            {
                                continue;   //Muster Aufträge ignorieren
                            }
                            // Drops the first character: "P1234" becomes "1234". An empty project
                            // number throws here and the row is logged as a data error. Two
                            // project numbers that differ only in their first character give the
                            // same order number, so the later row updates the earlier one.
                            strProjNr = auftSatz.strProjNr.Substring(1);
                            auftSatz.strProjAnlage = dr[Class_Sql_Regie.kPROJANLAGE].ToString().Trim();
                            auftSatz.strProjBezeichnung = dr[Class_Sql_Regie.kPROJBEZEICHNUNG].ToString().Trim();
                            if (dr[Class_Sql_Regie.kCREATEDATE] == DBNull.Value)
                            {
                                auftSatz.dtCreatedate = systemMinDate;
                            }
                            else
                            {
                                auftSatz.dtCreatedate = Convert.ToDateTime(dr[Class_Sql_Regie.kCREATEDATE]);
                            }
                            strDbDate_Created = myLib.doGetDbDate(auftSatz.dtCreatedate);
                            if (dr[Class_Sql_Regie.kRECHNUNGGEDRUCKT] == DBNull.Value)
                            {
                                auftSatz.dtRechnungGedruckt = systemMinDate;
                            }
                            else
                            {
                                auftSatz.dtRechnungGedruckt = Convert.ToDateTime(dr[Class_Sql_Regie.kRECHNUNGGEDRUCKT]);
                            }
                            strDbDate_BerichtTT = myLib.doGetDbDate(auftSatz.dtRechnungGedruckt);

                            auftSatz.strAuftraggeber = dr[Class_Sql_Regie.kAUFTRAGGEBER].ToString().Trim();
                            auftSatz.strProjAdr = dr[Class_Sql_Regie.kPROJADR].ToString().Trim();
                        }
                        catch (Exception ex)
                        {
                            //Muster Aufträge ignorieren
                            if (auftSatz.strProjNr.Equals(kMUSTER) == true)
                            {
                                continue;
                            }
                            strLogMsg = "Datenfehler in der Tabelle " + Class_Sql_Regie.kTAB_REGIE + ": " + auftSatz.strProjAdr + " / " + auftSatz.strProjNr.ToString() + " / " + ex.Message;
                            listLog.Add(strLogMsg);
                            continue;    //bei Datenfehler Schleife neu starten
                        }

                        strSql = Class_Sql_TmpAdr.getSqlQryKdNr(auftSatz.strProjAdr);
                        long lngKd = myLib.doGetScalarLong(this.fconZeWi, this.transZeWi, strSql);
                        // Below 1 means no mapping row exists for the project address, and no
                        // order is written for this project.
                        if (lngKd < 1)
                        {
                            // Missing customers are logged, except for the _FIRMENKOPF1 address.
                            // Class_Sql_Adressen leaves that address out of the address import, so
                            // it is never found.
                            if (auftSatz.strProjAdr.Equals(Class_Sql_Adressen.kFIRMENKOPF) != true)
                            {
                                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / Kd-Nr nicht ermittelt: " + auftSatz.strProjAdr;
                                listLog.Add(strLogMsg);
                            }
                        }
                        else
                        {
                            //fehlende Variablen für Auftragsaufruf auffüllen
                            Class_Sql_TAft.s_satz auftragsSatz = new Class_Sql_TAft.s_satz();
                            //Auftragsnummer = ProjNr Ohne Buchstaben
                            auftragsSatz.strAftNr = strProjNr;
                            auftragsSatz.StrHauptAftNr = strProjNr;
                            auftragsSatz.lAftKndNr = lngKd;
                            if (String.IsNullOrEmpty(auftSatz.strProjBezeichnung) == true) { auftragsSatz.strAftBz = kLEER; } else { auftragsSatz.strAftBz = auftSatz.strProjBezeichnung; }
                            auftragsSatz.strAftDt = strDbDate_Created;
                            auftragsSatz.strAftAbg = strDbDate_BerichtTT;
                            // The report date gets the same invoice-printed date as the completion
                            // date.
                            auftragsSatz.strAftAbgBericht = auftragsSatz.strAftAbg;
                            if (String.IsNullOrEmpty(auftSatz.strAuftraggeber) == true) { auftragsSatz.strAftBmk = kLEER; } else { auftragsSatz.strAftBmk = auftSatz.strAuftraggeber; }
                            // der Auftrags Betrag kommt aus der Tabelle "Rechnung"
                            try
                            {
                                // The invoice is looked up with the full project number, not the
                                // shortened order number.
                                strSql = Class_Sql_Rechnung.getSqlUstbasis(auftSatz.strProjNr);
                                if (bSqlServerVerbindung == true)       // MS SQL Server
                                {
                                    auftragsSatz.mAftSm = mySqlDb_Cyreria.doGetScalarDecimal(this.fconSQL, this.transSQL, strSql);
                                }
                                else    //Odbc
                                {
                                    auftragsSatz.mAftSm = myOdbcDb_Cyreria.doGetScalarDecimal(this.fconOdbc, this.transOdbc, strSql);
                                }
                            }
                            catch (Exception)
                            {
                                // Regie hat Aufträge die nicht schreibbar sind und keine Rechnungsbeträge ergeben
                                // Null Betrag wird eingefügt
                                auftragsSatz.mAftSm = 0.00M;
                                listLog.Add("Bitte prüfen. Auftrag ohne Betrag: " + auftSatz.strProjNr + " / " + auftragsSatz.strAftNr);
                            }
                            strSql = Class_Sql_TAft.getSqlQryCount(auftragsSatz.strAftNr);
                            // Counts target orders with this number inside the open transaction;
                            // zero leads to an insert, anything else to an update.
                            if (myLib.doGetScalarLong(this.fconZeWi, this.transZeWi, strSql) == 0)
                            {
                                if (doInsertAuftrag(ref auftragsSatz) == true)
                                {
                                    iAnzNeu++;
                                }
                            }
                            else
                            {
                                if (doUpdateAuftrag(ref auftragsSatz) == true)
                                {
                                    iAnzUpd++;
                                }
                            }
                        }
                    }
                }
                listLog.Add("Anzahl Aufträge neu: " + iAnzNeu.ToString() + ", Anzahl geändert: " + iAnzUpd.ToString());
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
            finally
            {
                if (sqlTbl != null)
                {
                    sqlTbl.Dispose();
                }
            }
            return true;
        }

        /// <summary>
        /// Inserts one order. When doDbUpdate does not report db_inserted, it logs the number, the
        /// text and the message of ex, then returns false. Exceptions are rethrown with the method
        /// name but not logged here; doAuftragImport's catch logs them.
        /// </summary>
        private bool doInsertAuftrag(ref Class_Sql_TAft.s_satz auftSatz)
        {
            String sqlQry = String.Empty;
            ClassMyLib.myRC rc;
            try
            {
                sqlQry = Class_Sql_TAft.getSqlInsert(ref auftSatz);
                System.Exception ex = new System.Exception();
                rc = myLib.doDbUpdate(this.fconZeWi, this.transZeWi, Class_Sql_TAft.getSqlQry(), sqlQry, ClassMyLib.mySQLfunction.qry_insert, ref ex);
                if (rc != ClassMyLib.myRC.db_inserted)
                {
                    listLog.Add(auftSatz.strAftNr + " / " + auftSatz.strAftBz);
                    strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + kMsgInsertFehler;
                    listLog.Add(strLogMsg);
                    listLog.Add(System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                throw new Exception(strLogMsg);
            }
            return true;
        }

        /// <summary>
        /// Works like doInsertAuftrag for an existing order number, except that success requires
        /// db_changed.
        /// </summary>
        private bool doUpdateAuftrag(ref Class_Sql_TAft.s_satz auftSatz)
        {
            String sqlQry = String.Empty;
            ClassMyLib.myRC rc;
            try
            {
                sqlQry = Class_Sql_TAft.getSqlUpdate(ref auftSatz);
                System.Exception ex = new System.Exception();
                rc = myLib.doDbUpdate(this.fconZeWi, this.transZeWi, Class_Sql_TAft.getSqlQry(), sqlQry, ClassMyLib.mySQLfunction.qry_update, ref ex);
                if (rc != ClassMyLib.myRC.db_changed)
                {
                    listLog.Add(auftSatz.strAftNr + " / " + auftSatz.strAftBz);
                    strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + kMsgUpdateFehler;
                    listLog.Add(strLogMsg);
                    listLog.Add(System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message);
                    return false;
                }
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                throw new Exception(strLogMsg);
            }
            return true;
        }

        /// <summary>
        /// Closes only the source connection, through its helper, which also logs the final state;
        /// the caller's target connection stays open. Errors are logged and rethrown.
        /// </summary>
        private void doCloseConnections()
        {
            try
            {
                if (fconSQL != null)
                {
                    mySqlDb_Cyreria.doCloseConnSqlServer();
                }
                if (fconOdbc != null)
                {
                    myOdbcDb_Cyreria.doCloseConnOdbc();
                }
            }
            catch (Exception ex)
            {
                strLogMsg = System.Reflection.MethodBase.GetCurrentMethod().Name + " / " + ex.Message;
                listLog.Add(strLogMsg);
                throw new Exception(strLogMsg);
            }
        }
    }
}
