// Stand-in for System.Data.OleDb with the Jet 4.0 / ACE 12.0 provider and the Access database
// engine behind it, which exist on Windows only. The work is handed on to SQLite
// (Microsoft.Data.Sqlite): the connection string's Data Source is the database file, created when
// missing. The Access SQL that SQLite lacks (Now(), @@IDENTITY, #...# date literals, the COUNTER
// column type) is rewritten here, and values come back typed as Access gives them.
using System;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection sqlite;

        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            sqlite = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = (string)builder["Data Source"] }.ToString());
        }

        public ConnectionState State
        {
            get { return sqlite.State; }
        }

        public void Open()
        {
            sqlite.Open();
        }

        public void Close()
        {
            sqlite.Close();
        }

        public void Dispose()
        {
            sqlite.Dispose();
        }

        public OleDbTransaction BeginTransaction()
        {
            return new OleDbTransaction(sqlite.BeginTransaction());
        }
    }

    public class OleDbTransaction
    {
        internal readonly SqliteTransaction sqlite;

        internal OleDbTransaction(SqliteTransaction sqlite)
        {
            this.sqlite = sqlite;
        }

        public void Commit()
        {
            sqlite.Commit();
        }

        public void Rollback()
        {
            sqlite.Rollback();
        }
    }

    public class OleDbCommand
    {
        // A quoted string is kept as it is; outside of one, the Access forms are rewritten.
        private static readonly Regex accessSql = new Regex(@"'(?:[^']|'')*'|#([^#']*)#|\bNow\s*\(\s*\)|@@IDENTITY\b|\bCOUNTER\b", RegexOptions.IgnoreCase);

        private readonly SqliteCommand sqlite;
        private OleDbTransaction transaction;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            sqlite = connection.sqlite.CreateCommand();
            sqlite.CommandText = accessSql.Replace(cmdText, doTranslate);
        }

        public OleDbTransaction Transaction
        {
            get { return transaction; }
            set { transaction = value; sqlite.Transaction = value == null ? null : value.sqlite; }
        }

        public SqliteParameterCollection Parameters
        {
            get { return sqlite.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return sqlite.ExecuteNonQuery();
        }

        /// <summary>
        /// The first column of the first row, or null without a row. Access keeps whole numbers in
        /// 32 bits (Long, COUNTER) and dates as dates, so they come back as Int32 and DateTime.
        /// </summary>
        public object ExecuteScalar()
        {
            using (SqliteDataReader reader = sqlite.ExecuteReader())
            {
                if (!reader.Read())
                {
                    return null;
                }
                object value = reader.GetValue(0);
                if (value is long)
                {
                    return Convert.ToInt32(value);
                }
                if (value is string && reader.GetDataTypeName(0).StartsWith("DATE", StringComparison.OrdinalIgnoreCase))
                {
                    return reader.GetDateTime(0);
                }
                return value;
            }
        }

        private static string doTranslate(Match match)
        {
            string text = match.Value;
            if (text.StartsWith("'"))
            {
                return text;
            }
            if (match.Groups[1].Success)
            {
                return "'" + match.Groups[1].Value + "'";
            }
            if (text.StartsWith("@@"))
            {
                return "last_insert_rowid()";
            }
            if (text.Equals("COUNTER", StringComparison.OrdinalIgnoreCase))
            {
                return "INTEGER PRIMARY KEY AUTOINCREMENT";
            }
            return "datetime('now', 'localtime')";
        }
    }
}
