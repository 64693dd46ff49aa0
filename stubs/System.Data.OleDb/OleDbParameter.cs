// Stands in for the Access database engine's OLE DB provider (System.Data.OleDb) where it is missing: runs the Jet SQL on SQLite.
using System.Collections.Generic;
using System.Globalization;

namespace System.Data.OleDb
{
    /// <summary>
    /// A parameter; Jet binds it by its place in the array, not by its name
    /// </summary>
    public sealed class OleDbParameter
    {
        private readonly OleDbType type;

        public OleDbParameter(string name, OleDbType dbType)
        {
            type = dbType;
        }

        public OleDbParameter(string name, OleDbType dbType, int size) : this(name, dbType)
        {
        }

        public object Value { get; set; }

        /// <summary>
        /// The value as the SQLite file keeps it: a DBDate is the date alone, in the canonical text form
        /// </summary>
        internal object StoredValue()
        {
            if (Value == null || Value == DBNull.Value)
                return DBNull.Value;
            switch (type)
            {
                case OleDbType.DBDate:
                    return Convert.ToDateTime(Value).Date.ToString(OleDbConnection.DateFormat, CultureInfo.InvariantCulture);
                case OleDbType.Single:
                    return Convert.ToSingle(Value);
                case OleDbType.Integer:
                    return Convert.ToInt32(Value);
                default:
                    return Convert.ToString(Value);
            }
        }
    }

    /// <summary>
    /// A command's parameters, in order
    /// </summary>
    public sealed class OleDbParameterCollection : List<OleDbParameter>
    {
    }
}
