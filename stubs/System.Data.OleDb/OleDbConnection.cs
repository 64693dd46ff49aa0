// Stands in for the Access database engine's OLE DB provider (System.Data.OleDb) where it is missing: runs the Jet SQL on SQLite.
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// A connection to the file named by "Data Source="; "Provider=" is ignored
    /// </summary>
    public sealed class OleDbConnection : IDisposable
    {
        /// <summary>
        /// The one text form of a date in the file, so that =, &lt;= and order by are right
        /// </summary>
        internal const string DateFormat = "yyyy-MM-dd HH:mm:ss";

        private readonly string connectionString;

        internal SqliteConnection Sqlite { get; private set; }

        public OleDbConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public void Open()
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            if (!builder.TryGetValue("Data Source", out object dataSource))
                throw new InvalidOperationException("The ConnectionString property has not been initialized.");
            SqliteConnectionStringBuilder sqlite = new SqliteConnectionStringBuilder { DataSource = (string)dataSource, Pooling = false };
            Sqlite = new SqliteConnection(sqlite.ToString());
            Sqlite.Open();
            Sqlite.CreateFunction("JetIsNull", (object value) => value == null);
            Sqlite.CreateFunction("len", (object value) => value == null ? (int?)null : Convert.ToString(value, CultureInfo.CurrentCulture).Length);
            Sqlite.CreateFunction("cstr", (object value) => CStr(value));
            Sqlite.CreateFunction("cdate", (string text) => text == null ? null : DateTime.Parse(text, CultureInfo.CurrentCulture).ToString(DateFormat, CultureInfo.InvariantCulture));
            Sqlite.CreateFunction("format", (object value, string format) => Format(value, format));
        }

        public void Close()
        {
            if (Sqlite != null)
            {
                Sqlite.Dispose();
                Sqlite = null;
            }
        }

        public void Dispose()
        {
            Close();
        }

        private static bool TryDate(object value, out DateTime date)
        {
            return DateTime.TryParseExact(value as string, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
        }

        /// <summary>
        /// CStr: a date in the current culture, without the time when it is midnight
        /// </summary>
        private static string CStr(object value)
        {
            if (!TryDate(value, out DateTime date))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            return date.TimeOfDay == TimeSpan.Zero ? date.ToShortDateString() : date.ToString();
        }

        /// <summary>
        /// Format of a date with a VBA pattern: YYYY, MM and DD in any case
        /// </summary>
        private static string Format(object value, string format)
        {
            if (!TryDate(value, out DateTime date))
                return Convert.ToString(value, CultureInfo.CurrentCulture);
            return date.ToString(format.ToUpperInvariant().Replace("YYYY", "yyyy").Replace("DD", "dd"), CultureInfo.InvariantCulture);
        }
    }
}
