/*
 * Exercises InStorageDAL against the test database: writing, editing and deleting receipt lines,
 * then reading them back through queries that add lookup names, an amount and formatted dates.
 * Each test builds its lines with the Line helper. Lookup rows are seeded with BaseInfo and
 * history rows with Execute before the reads are checked. Line sets every code column to "01", so
 * one seeded lookup row per kind is enough to fill every name column.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Model;
using Xunit;

namespace CalmeVik.GBMMS.DAL.Tests
{
    public class InStorageDALTests : DatabaseTest
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test gets its own DAL object.
        /// </summary>
        private readonly InStorageDAL dal = new InStorageDAL();

        /// <summary>
        /// Price 2.5 and Count 4 give an InSum of 10.0 in the lookup queries. The EffectiveDate of
        /// 1753-01-01 is read back as an empty string, as asserted below.
        /// </summary>
        private static InStorage Line(string id, string barCode, string name, string typeCode, string chsCode)
        {
            return new InStorage { InStorageID = id, BarCode = barCode, Name = name, TypeCode = typeCode, ChsCode = chsCode, UnitCode = "01", SupplyFactoryCode = "01",
                ProductionFactoryCode = "01", DrugFormCode = "01", Price = 2.5f, Count = 4, InDate = new DateTime(2026, 3, 2),
                ProductionDate = new DateTime(2026, 1, 15), EffectiveDate = new DateTime(1753, 1, 1) };
        }

        [Fact]
        public void RecordsAndEditsReceiptLines()
        {
            InStorage line = Line("R1", "6901", "Gauze", "01", "SB");
            // Insert returns the number of rows written, so a single line gives 1.
            Assert.Equal(1, dal.Insert(line));
            Assert.True(dal.IsExistName("6901", "Gauze", "R1"));
            // The existence check matches on barcode, name and receipt ID together, so the same
            // item under R2 is not found.
            Assert.False(dal.IsExistName("6901", "Gauze", "R2"));

            line.Count = 9;
            // This overload takes no separate key values; the new count 9 is read back through the
            // barcode lookup.
            Assert.Equal(1, dal.Update(line));
            Assert.Equal(9, dal.GetInStorageByBarCode("6901").Rows[0]["Count"]);

            // This leaves 6901 and 6902 in R1 and 6902 in R2, so each delete below removes exactly
            // one row.
            dal.Insert(Line("R1", "6902", "Bandage", "01", "SBD"));
            dal.Insert(Line("R2", "6902", "Bandage", "01", "SBD"));
            Assert.Equal(1, dal.Delete("6902", "Bandage", "R1"));
            Assert.False(dal.IsExistName("6902", "Bandage", "R1"));
            // Only 6901 is left in R1 at this point, so deleting by receipt ID gives 1.
            Assert.Equal(1, dal.Delete("R1"));
            // The overload with no arguments removes the remaining R2 line, which leaves 6902 with
            // no rows.
            Assert.Equal(1, dal.Delete());
            Assert.Empty(dal.GetInStorageByBarCode("6902").Rows);
        }

        [Fact]
        public void UpdateMayChangeTheKeyColumns_ParametersBoundByPosition()
        {
            dal.Insert(Line("R1", "6901", "Gauze", "01", "SB"));
            InStorage changed = Line("R1", "6909", "Gauze L", "02", "SBL");
            changed.Price = 3f;

            // The old receipt ID, barcode and name are passed apart from the object, so the key
            // columns themselves can change. Every changed column is then checked on its own, so
            // values written into the wrong fields would fail the test.
            Assert.Equal(1, dal.Update(changed, "R1", "6901", "Gauze"));
            Assert.False(dal.IsExistName("6901", "Gauze", "R1"));
            DataRow row = dal.GetInStorageByBarCode("6909", "R1").Rows[0];
            Assert.Equal("Gauze L", row["Name"]);
            Assert.Equal("02", row["TypeCode"]);
            Assert.Equal("SBL", row["ChsCode"]);
            Assert.Equal(3f, row["Price"]);
        }

        [Fact]
        public void LooksUpReceiptLinesWithTheirNames()
        {
            // These seed the names that the lookup columns show: type, unit, supplier, producer
            // and form.
            BaseInfo("X", "FL", "01", "Dressings");
            BaseInfo("X", "FL", "02", "Needles");
            BaseInfo("X", "DW", "01", "Box");
            BaseInfo("X", "GY", "01", "North Supply");
            BaseInfo("X", "SC", "01", "Factory A");
            BaseInfo("X", "JX", "01", "Sheet");
            InStorage needle = Line("R1", "6903", "Needle", "02", "ZSB");
            needle.EffectiveDate = new DateTime(2028, 6, 30);
            needle.Price = 3f;
            dal.Insert(needle);
            dal.Insert(Line("R1", "6901", "Gauze", "01", "SB"));
            dal.Insert(Line("R1", "6902", "Bandage", "01", "SBD"));
            dal.Insert(Line("R2", "6901", "Gauze", "01", "SB"));

            DataTable all = dal.GetInStorage("R1");
            // Rows for R1 come back ordered by TypeCode; the R2 line is left out.
            Assert.Equal(new[] { "01", "01", "02" }, Column(all, "TypeCode"));
            DataRow gauze = all.Select("BarCode='6901'")[0];
            // InSum is Price times Count: 2.5 × 4 = 10.0.
            Assert.Equal(new object[] { "Dressings", "Box", "North Supply", "Factory A", "Sheet", 10.0 },
                new[] { gauze["Type"], gauze["Unit"], gauze["SupplyFactory"], gauze["ProductionFactory"], gauze["DrugForm"], gauze["InSum"] });
            Assert.Equal(new DateTime(2026, 3, 2), gauze["InDate"]);
            Assert.Equal("", gauze["EffectiveDate"]);
            DataRow needleRow = all.Select("BarCode='6903'")[0];
            // For the needle, 3 × 4 gives 12.0, and a real EffectiveDate comes back as a short
            // date string.
            Assert.Equal(new object[] { 12.0, new DateTime(2028, 6, 30).ToShortDateString() }, new[] { needleRow["InSum"], needleRow["EffectiveDate"] });

            Assert.Equal(new[] { "6903" }, Column(dal.GetInStorage("02", "R1"), "BarCode"));
            Assert.Equal(new[] { "Gauze" }, Column(dal.GetInStorageByBarCode("6901", "R1"), "Name"));
            // Without a receipt ID, the barcode lookup returns the line from every receipt.
            Assert.Equal(new[] { "R1", "R2" }, Column(dal.GetInStorageByBarCode("6901"), "InStorageID"));
            // the code search matches by prefix, shortest name first
            Assert.Equal(new[] { "Gauze", "Bandage" }, Column(dal.GetInStorageByChsCode("SB", "R1"), "Name"));
            // Among the four-character codes starting with 69 (6901, 6902 and 6903), the highest
            // is 6903. With a length of 5, no code qualifies and MaxCode is DBNull.
            Assert.Equal("6903", dal.GetMaxSysBarCode(4, "69").Rows[0]["MaxCode"]);
            Assert.Equal(DBNull.Value, dal.GetMaxSysBarCode(5, "69").Rows[0]["MaxCode"]);
        }

        [Fact]
        public void ListsAReceiptFromTheHistory()
        {
            BaseInfo("X", "FL", "01", "Dressings");
            BaseInfo("X", "GY", "01", "North Supply");
            // "69" + name.Length gives 695 for Gauze and 697 for Bandage, so each history row has
            // its own barcode.
            foreach (string name in new[] { "Gauze", "Bandage" })
                Execute("INSERT INTO InStorageHistory(InStorageID,BarCode,Name,TypeCode,SupplyFactoryCode,Price,[Count],InDate,EffectiveDate,InStorageDate) "
                    + "VALUES(@InStorageID,@BarCode,@Name,@TypeCode,@SupplyFactoryCode,@Price,@Count,@InDate,@EffectiveDate,@InStorageDate)",
                    "H1", "69" + name.Length, name, "01", "01", 1.5f, 4, new DateTime(2026, 3, 2), new DateTime(1753, 1, 1), new DateTime(2026, 3, 3));

            DataTable history = dal.GetInStorageByID("H1");
            // Both history rows of H1 come back, with Bandage first.
            Assert.Equal(new[] { "Bandage", "Gauze" }, Column(history, "Name"));
            DataRow row = history.Rows[0];
            // InSum is 1.5 × 4 = 6.0. InStorageDate, like a set EffectiveDate, is returned as a
            // short date string.
            Assert.Equal(new object[] { "Dressings", "North Supply", 6.0, "", new DateTime(2026, 3, 3).ToShortDateString() },
                new[] { row["Type"], row["SupplyFactory"], row["InSum"], row["EffectiveDate"], row["InStorageDate"] });
            // An unknown receipt ID gives an empty table, not null.
            Assert.Empty(dal.GetInStorageByID("H2").Rows);
        }
    }
}
