// Stand-in for SQL Server Compact's SqlCeCommand (Windows only): runs on SQLite through
// Mono.Data.Sqlite. The SQL Server Compact forms used by the schema and the given SQL, which
// SQLite lacks or reads otherwise, are rewritten to their SQLite meaning; all other SQL is run as
// written.
using System.Data.Common;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public sealed class SqlCeCommand : DbCommand
    {
        private readonly SqliteCommand _Comando;
        private SqlCeConnection _Connessione;

        internal SqlCeCommand(SqliteCommand comando, SqlCeConnection connessione)
        {
            _Comando = comando;
            _Connessione = connessione;
        }

        public override string CommandText
        {
            get { return _Comando.CommandText; }
            set { _Comando.CommandText = Traduci(value); }
        }

        public override int CommandTimeout
        {
            get { return _Comando.CommandTimeout; }
            set { _Comando.CommandTimeout = value; }
        }

        public override CommandType CommandType
        {
            get { return _Comando.CommandType; }
            set { _Comando.CommandType = value; }
        }

        public override bool DesignTimeVisible
        {
            get { return _Comando.DesignTimeVisible; }
            set { _Comando.DesignTimeVisible = value; }
        }

        public override UpdateRowSource UpdatedRowSource
        {
            get { return _Comando.UpdatedRowSource; }
            set { _Comando.UpdatedRowSource = value; }
        }

        protected override DbConnection DbConnection
        {
            get { return _Connessione; }
            set
            {
                _Connessione = (SqlCeConnection)value;
                _Comando.Connection = _Connessione == null ? null : _Connessione.Connessione;
            }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return _Comando.Parameters; }
        }

        protected override DbTransaction DbTransaction
        {
            get { return _Comando.Transaction; }
            set { _Comando.Transaction = (SqliteTransaction)value; }
        }

        public override void Cancel()
        {
            _Comando.Cancel();
        }

        public override void Prepare()
        {
            _Comando.Prepare();
        }

        protected override DbParameter CreateDbParameter()
        {
            return _Comando.CreateParameter();
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            return _Comando.ExecuteReader(behavior);
        }

        public override int ExecuteNonQuery()
        {
            return _Comando.ExecuteNonQuery();
        }

        public override object ExecuteScalar()
        {
            return _Comando.ExecuteScalar();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Comando.Dispose();
            base.Dispose(disposing);
        }

        #region Traduzione SQL Server Compact - SQLite
        /// <summary>
        /// An identity key column becomes SQLite's autoincrement rowid; @@IDENTITY the rowid of the
        /// last insert; INFORMATION_SCHEMA.COLUMNS a list of every table's columns, with names
        /// compared without case as SQL Server Compact does; ALTER COLUMN only checks that the
        /// column exists, since SQLite keeps no column length or type to change.
        /// </summary>
        internal static string Traduci(string sql)
        {
            if (sql == null)
                return null;
            sql = Regex.Replace(sql, @"\bint\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s+(NOT\s+NULL\s+)?PRIMARY\s+KEY", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"@@IDENTITY", "last_insert_rowid()", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bINFORMATION_SCHEMA\.COLUMNS\b",
                "(SELECT t.name COLLATE NOCASE AS TABLE_NAME, c.name COLLATE NOCASE AS COLUMN_NAME FROM sqlite_master t JOIN pragma_table_info(t.name) c WHERE t.type = 'table')",
                RegexOptions.IgnoreCase);
            return Regex.Replace(sql, @"^\s*ALTER\s+TABLE\s+(\S+)\s+ALTER\s+COLUMN\s+(\S+).*$", "SELECT $2 FROM $1 WHERE 0", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        }
        #endregion
    }
}
