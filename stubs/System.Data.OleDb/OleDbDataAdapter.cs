// Stands in for the Access database engine's OLE DB provider (System.Data.OleDb) where it is missing: runs the Jet SQL on SQLite.
using System.Collections.Generic;
using System.Globalization;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Fills a DataTable from a select, with the column types Access gives and no constraints
    /// </summary>
    public sealed class OleDbDataAdapter
    {
        private readonly OleDbCommand selectCommand;

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            this.selectCommand = selectCommand;
        }

        public int Fill(DataTable dataTable)
        {
            OleDbConnection connection = selectCommand.Connection;
            bool opened = connection.Sqlite == null;
            if (opened)
                connection.Open();
            try
            {
                using (SqliteCommand command = selectCommand.CreateSqliteCommand())
                using (SqliteDataReader reader = command.ExecuteReader())
                {
                    string[] types = new string[reader.FieldCount];
                    List<object[]> rows = new List<object[]>();
                    while (reader.Read())
                    {
                        object[] values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(values);
                        for (int i = 0; i < values.Length; i++)
                        {
                            // the type of the values; a column whose rows are whole and fractional numbers is a Double
                            if (values[i] != DBNull.Value && types[i] != "REAL")
                                types[i] = reader.GetDataTypeName(i).ToUpperInvariant();
                        }
                    }
                    // a column of nulls only: its declared type
                    for (int i = 0; i < reader.FieldCount; i++)
                        dataTable.Columns.Add(reader.GetName(i), ClrType(types[i] ?? reader.GetDataTypeName(i).ToUpperInvariant()));
                    foreach (object[] values in rows)
                    {
                        for (int i = 0; i < values.Length; i++)
                        {
                            Type type = dataTable.Columns[i].DataType;
                            if (values[i] != DBNull.Value)
                                values[i] = type == typeof(DateTime) ? DateTime.Parse((string)values[i], CultureInfo.InvariantCulture) : Convert.ChangeType(values[i], type, CultureInfo.InvariantCulture);
                        }
                        dataTable.Rows.Add(values);
                    }
                    return rows.Count;
                }
            }
            finally
            {
                if (opened)
                    connection.Close();
            }
        }

        private static Type ClrType(string declared)
        {
            switch (declared)
            {
                case "DATETIME": return typeof(DateTime);
                case "SINGLE": return typeof(float);
                case "BIT": return typeof(bool);
                case "INTEGER": return typeof(int);
                case "REAL": return typeof(double);
                default: return typeof(string);
            }
        }
    }
}
