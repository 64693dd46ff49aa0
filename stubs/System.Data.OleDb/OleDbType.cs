// Stands in for the Access database engine's OLE DB provider (System.Data.OleDb) where it is missing: runs the Jet SQL on SQLite.
namespace System.Data.OleDb
{
    /// <summary>
    /// The parameter types the DAL binds
    /// </summary>
    public enum OleDbType
    {
        Integer,
        Single,
        DBDate,
        VarChar
    }
}
