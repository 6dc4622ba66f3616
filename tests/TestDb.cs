using System;
using System.Data.OleDb;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using gh_webexport;
using SqlServerStandIn;

namespace Tests
{
    /// <summary>
    /// Time-tracking database files made through stubs/OleDb, and the source stand-in with the rows
    /// of Source.sql, started once on a free port.
    /// </summary>
    internal static class TestDb
    {
        private static readonly Lazy<TdsServer> server = new Lazy<TdsServer>(() =>
        {
            TdsServer tds = new TdsServer(0, Path.Combine(AppContext.BaseDirectory, "Source.sql"));
            new Thread(tds.Run) { IsBackground = true }.Start();
            return tds;
        });

        public static int Port
        {
            get { return server.Value.Port; }
        }

        public static int doGetFreePort()
        {
            // Binding to port 0 makes the OS choose an unused port, which is read back before the
            // listener is released.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int iPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return iPort;
        }

        public static string doNewFile()
        {
            // The "N" format gives 32 hex digits without hyphens, so every call names a distinct
            // .mdb file in the temp folder.
            return Path.Combine(Path.GetTempPath(), "backend-" + Guid.NewGuid().ToString("N") + ".mdb");
        }

        /// <summary>
        /// A new database file opened with ACE 12.0, with the tables of Zeiterfassung.sql when asked.
        /// </summary>
        public static OleDbConnection doOpen(bool bTables)
        {
            OleDbConnection fcon = ClassCreateConnDbAccess.doCreateConnDbAccess(doNewFile(), ClassCreateConnDbAccess.myEnumProvider.ole_db_12);
            if (bTables)
            {
                // Pieces that are empty or only whitespace are skipped, such as the one after a
                // trailing semicolon.
                foreach (string strSql in File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Zeiterfassung.sql")).Split(';'))
                {
                    if (strSql.Trim().Length > 0)
                    {
                        doSql(fcon, strSql);
                    }
                }
            }
            return fcon;
        }

        public static object doSql(OleDbConnection fcon, string strSql, params object[] values)
        {
            OleDbCommand cmd = new OleDbCommand(strSql, fcon);
            for (int i = 0; i < values.Length; i++)
            {
                // OleDb binds parameters by position, not by name, so values must follow the order
                // of the placeholders in strSql.
                cmd.Parameters.AddWithValue("@p" + i, values[i]);
            }
            // ExecuteScalar returns the first column of the first row, or null when there is none.
            // Callers ignore this result for DDL and INSERT.
            return cmd.ExecuteScalar();
        }
    }
}
