/*
 * Recreates the sample database from Schema.sql, seeds lookup codes, two stocked items and one
 * stock-take row, then calls three DAL classes and prints their tables. Each write goes through
 * SQLHelper on its own connection. The listings at the end read the seeded rows, so the seeding
 * must come first.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using CalmeVik.GBMMS.DAL;
using CalmeVik.GBMMS.DBUtility;
using CalmeVik.GBMMS.Model;

// App.config names the database file beside the program; make it afresh from the schema
Environment.CurrentDirectory = AppContext.BaseDirectory;
// File.Delete does nothing when the file is absent, so a first run also works; the schema then
// creates every table anew.
File.Delete("GBMMS.mdb");
foreach (string statement in File.ReadAllText("Schema.sql").Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
    SQLHelper.ExecuteNonQuery(CommandType.Text, statement, null);

// Read once, so every seeded date and the month range below agree even if the run crosses
// midnight.
DateTime today = DateTime.Today;
// These are lookup rows for the two MdsType groups, each with code '01'; the item, batch and
// supplier rows below refer to that code.
foreach (string[] row in new[] { new[] { "X", "FL", "01", "Dressings" }, new[] { "X", "DW", "01", "Box" }, new[] { "X", "GY", "01", "North Supply" },
    new[] { "Z", "DW", "01", "Gram" }, new[] { "Z", "CD", "01", "Sichuan" }, new[] { "Z", "GY", "01", "Herb Trading" } })
    Execute("INSERT INTO BaseInfo(MdsType,NodeType,Code,Name) VALUES(@MdsType,@NodeType,@Code,@Name)", row);
foreach (string[] item in new[] { new[] { "6901", "Gauze" }, new[] { "6902", "Bandage" } })
{
    // The 0 is an int, so it binds as Integer. The 2.5f and 3f below must stay float literals to
    // bind as Single; a double would fall through to VarChar.
    Execute("INSERT INTO MdcRoom(BarCode,Name,TypeCode,UnitCode,IsUnSell) VALUES(@BarCode,@Name,@TypeCode,@UnitCode,@IsUnSell)", item[0], item[1], "01", "01", 0);
    Execute("INSERT INTO MdcBatch(BarCode,InStorageDate,[Count],InPrice,OutPrice,SupplyFactoryCode) VALUES(@BarCode,@InStorageDate,@Count,@InPrice,@OutPrice,@SupplyFactoryCode)",
        item[0], today.AddDays(-7), 40, 2.5f, 3f, "01");
}
Execute("INSERT INTO Consumption(ID,Worker) VALUES(@ID,@Worker)", "P001", "Li");
// Count -38 on a P-prefixed consumption is the only stock-take row, which is what sets 6901 apart
// from 6902 in the two listings at the end.
Execute("INSERT INTO Retail(ConsumptionID,BarCode,[Count],InPrice,OutPrice,RetailDate) VALUES(@ConsumptionID,@BarCode,@Count,@InPrice,@OutPrice,@RetailDate)",
    "P001", "6901", -38, 2.5f, 3f, today);

InStorageDAL inStorageDAL = new InStorageDAL();
inStorageDAL.Insert(new InStorage { InStorageID = "R001", BarCode = "6903", Name = "Syringe", TypeCode = "01", UnitCode = "01", SupplyFactoryCode = "01",
    Price = 0.5f, Count = 200, InDate = today, ProductionDate = today.AddMonths(-1), EffectiveDate = new DateTime(1753, 1, 1) });
Print("Receipt R001", inStorageDAL.GetInStorage("R001"), "Name", "Type", "Unit", "SupplyFactory", "Count", "InSum");

SupplyMdcChsDAL supplyDAL = new SupplyMdcChsDAL();
// The new ID is GetMaxID() plus one, as text: a maximum of 5 gives "6".
supplyDAL.InsertSupplyMdcChs(new SupplyMdcChs { ID = (supplyDAL.GetMaxID() + 1).ToString(), Name = "Ginseng", ChsCode = "RS", Price = 12f,
    UnitCode = "01", ProductionAreaCode = "01", SupplyFactoryCode = "01", LoginDate = today });
Print("Supplier herbal items", supplyDAL.GetSupplyMdcChs(""), "ID", "Name", "Unit", "ProductionArea", "SupplyFactory");

CheckStorageDAL checkDAL = new CheckStorageDAL();
// AddDays(1 - today.Day) is the first of the month: on day 17 it adds -16.
Print("Counted this month", checkDAL.GetCheckStorage(today.AddDays(1 - today.Day), today), "BarCode", "Name", "Type", "Count", "CheckCount", "Worker");
Print("Not yet counted this month", checkDAL.GetUnCheckStorage(today.AddDays(1 - today.Day), today), "BarCode", "Name", "Type", "Count", "SupplyFactory");

// writes a row through SQLHelper, one parameter a value, typed as the DAL types them
static void Execute(string sql, params object[] values)
{
    // Parameter names play no part in binding; values bind by position, so their order must match
    // the order of the @ placeholders in sql.
    OleDbParameter[] parameters = values.Select((value, i) => new OleDbParameter("@p" + i, value is DateTime ? OleDbType.DBDate : value is int ? OleDbType.Integer
        : value is float ? OleDbType.Single : OleDbType.VarChar) { Value = value }).ToArray();
    SQLHelper.ExecuteNonQuery(CommandType.Text, sql, parameters);
}

static void Print(string title, DataTable table, params string[] columns)
{
    Console.WriteLine(title + ":");
    // row[column] throws ArgumentException if the table lacks that column; a DBNull value prints
    // as empty text.
    foreach (DataRow row in table.Rows)
        Console.WriteLine("  " + string.Join(" | ", columns.Select(column => column + "=" + row[column])));
}
