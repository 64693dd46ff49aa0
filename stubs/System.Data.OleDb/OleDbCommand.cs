// Stands in for the Access database engine's OLE DB provider (System.Data.OleDb) where it is missing: runs the Jet SQL on SQLite.
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A Jet SQL command, turned into SQLite's before it runs
    /// </summary>
    public sealed class OleDbCommand
    {
        private static readonly Regex Top = new Regex(@"\bselect\s+(distinct\s+)?top\s+(\d+)\s", RegexOptions.IgnoreCase);
        private static readonly Regex IsNull = new Regex(@"\bIsNull\s*\(", RegexOptions.IgnoreCase);

        private readonly string commandText;

        public OleDbCommand(string cmdText, OleDbConnection connection)
        {
            commandText = cmdText;
            Connection = connection;
        }

        public CommandType CommandType { get; set; } = CommandType.Text;

        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        internal OleDbConnection Connection { get; }

        public int ExecuteNonQuery()
        {
            using (SqliteCommand command = CreateSqliteCommand())
                return command.ExecuteNonQuery();
        }

        internal SqliteCommand CreateSqliteCommand()
        {
            SqliteCommand command = Connection.Sqlite.CreateCommand();
            command.CommandText = Translate(commandText);
            for (int i = 0; i < Parameters.Count; i++)
                command.Parameters.AddWithValue("@p" + (i + 1), Parameters[i].StoredValue());
            return command;
        }

        /// <summary>
        /// Jet to SQLite: IsNull() to a function, top N to LIMIT N, and the n-th @Name to @pn
        /// </summary>
        private static string Translate(string sql)
        {
            sql = IsNull.Replace(sql, "JetIsNull(");
            for (Match m = Top.Match(sql); m.Success; m = Top.Match(sql))
            {
                int close = ClosingParenthesis(sql, m.Index + m.Length);
                sql = sql.Substring(0, m.Index) + "select " + m.Groups[1].Value + sql.Substring(m.Index + m.Length, close - m.Index - m.Length)
                    + " LIMIT " + m.Groups[2].Value + sql.Substring(close);
            }
            StringBuilder result = new StringBuilder();
            int count = 0;
            for (int i = 0; i < sql.Length; i++)
            {
                int end = SkipQuoted(sql, i);
                if (end > i)
                {
                    result.Append(sql, i, end - i + 1);
                    i = end;
                }
                else if (sql[i] == '@')
                {
                    while (i + 1 < sql.Length && (char.IsLetterOrDigit(sql[i + 1]) || sql[i + 1] == '_'))
                        i++;
                    result.Append("@p").Append(++count);
                }
                else
                    result.Append(sql[i]);
            }
            return result.ToString();
        }

        /// <summary>
        /// The place of the ')' that closes the select begun before start, or the end of the text
        /// </summary>
        private static int ClosingParenthesis(string sql, int start)
        {
            int depth = 0;
            for (int i = start; i < sql.Length; i = SkipQuoted(sql, i) + 1)
            {
                if (sql[i] == '(')
                    depth++;
                else if (sql[i] == ')' && depth-- == 0)
                    return i;
            }
            return sql.Length;
        }

        /// <summary>
        /// At a '…' or […], the place where it ends; else i
        /// </summary>
        private static int SkipQuoted(string sql, int i)
        {
            if (sql[i] != '\'' && sql[i] != '[')
                return i;
            int end = sql.IndexOf(sql[i] == '[' ? ']' : '\'', i + 1);
            return end < 0 ? sql.Length - 1 : end;
        }
    }
}
