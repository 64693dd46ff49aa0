using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using CalmeVik.GBMMS.DBUtility;
using Xunit;

// SQLHelper's connection string is one for the whole program
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CalmeVik.GBMMS.DAL.Tests
{
    /// <summary>
    /// Each test on a fresh database made from src/Schema.sql, with SQLHelper pointed at it
    /// </summary>
    public abstract class DatabaseTest : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".mdb");

        protected DatabaseTest()
        {
            SQLHelper.ConnectionString = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + file;
            string schema = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Schema.sql"));
            foreach (string statement in schema.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                SQLHelper.ExecuteNonQuery(CommandType.Text, statement, null);
        }

        /// <summary>
        /// Writes through SQLHelper, a parameter a value, typed as the DAL types them
        /// </summary>
        protected static void Execute(string sql, params object[] values)
        {
            OleDbParameter[] parameters = values.Select((value, i) => new OleDbParameter("@p" + i, value is DateTime ? OleDbType.DBDate : value is int ? OleDbType.Integer
                : value is float ? OleDbType.Single : OleDbType.VarChar) { Value = value }).ToArray();
            SQLHelper.ExecuteNonQuery(CommandType.Text, sql, parameters);
        }

        protected static void BaseInfo(string mdsType, string nodeType, string code, string name)
        {
            Execute("INSERT INTO BaseInfo(MdsType,NodeType,Code,Name) VALUES(@MdsType,@NodeType,@Code,@Name)", mdsType, nodeType, code, name);
        }

        protected static string[] Column(DataTable table, string column)
        {
            return table.Rows.Cast<DataRow>().Select(row => Convert.ToString(row[column])).ToArray();
        }

        public void Dispose()
        {
            File.Delete(file);
        }
    }
}
