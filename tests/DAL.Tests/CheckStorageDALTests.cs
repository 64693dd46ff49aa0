/*
 * Checks CheckStorageDAL's stock-take listings for ordinary and herbal items against one month of
 * seeded data; each assertion names the expected codes or column values. The constructor seeds
 * lookups, items, batches and consumption rows so that every item falls into exactly one case:
 * counted, not counted, excluded by a trailing '*', or excluded by IsUnSell. Each test reads only
 * through the DAL, on the fresh database that DatabaseTest provides.
 */
using System;
using System.Data;
using Xunit;

namespace CalmeVik.GBMMS.DAL.Tests
{
    /// <summary>
    /// The stock-take of March 2026: 6901 and C1 were counted ('P…' rows in the period); 6902 and C2 have only a row that is no
    /// stock-take and one before the period; items whose code ends in '*' and IsUnSell items are left out of every listing
    /// </summary>
    public class CheckStorageDALTests : DatabaseTest
    {
        /// <summary>
        /// Start and End are midnights bounding the period, and a row dated End still falls inside
        /// it.
        /// </summary>
        private static readonly DateTime Start = new DateTime(2026, 3, 1), End = new DateTime(2026, 3, 31);
        private readonly CheckStorageDAL dal = new CheckStorageDAL();

        public CheckStorageDALTests()
        {
            // GY 01 and GY 02 are two suppliers under both groups, so a batch's SupplyFactoryCode
            // decides which supplier name a listing shows.
            foreach (string type in new[] { "X", "Z" })
            {
                BaseInfo(type, "FL", "01", "Dressings");
                BaseInfo(type, "DW", "01", "Box");
                BaseInfo(type, "GY", "01", "Old Supply");
                BaseInfo(type, "GY", "02", "New Supply");
            }
            BaseInfo("X", "SC", "01", "Factory A");
            BaseInfo("Z", "CD", "01", "Sichuan");
            // P000 is also a P consumption, but its retail rows are dated before Start, so only
            // FindCheckStorage, which takes no period, returns them.
            foreach (string[] consumption in new[] { new[] { "P001", "Li" }, new[] { "C001", "Wang" }, new[] { "P000", "Zhao" } })
                Execute("INSERT INTO Consumption(ID,Worker) VALUES(@ID,@Worker)", consumption);
            // IsUnSell -1 excludes 6905, and the trailing '*' excludes 6904*; 6903 has neither a
            // batch nor a retail row.
            foreach (object[] item in new[] { new object[] { "6901", "Gauze", "01", "SB", 0 }, new object[] { "6902", "Bandage", "01", "SBD", 0 },
                new object[] { "6903", "Needle", "02", "ZSB", 0 }, new object[] { "6904*", "Gauze old", "01", "SBO", 0 }, new object[] { "6905", "Swab", "01", "SBS", -1 } })
                Execute("INSERT INTO MdcRoom(BarCode,Name,TypeCode,ChsCode,IsUnSell,UnitCode,ProductionFactoryCode) VALUES(@BarCode,@Name,@TypeCode,@ChsCode,@IsUnSell,@UnitCode,@ProductionFactoryCode)",
                    item[0], item[1], item[2], item[3], item[4], "01", "01");
            foreach (object[] item in new[] { new object[] { "C1", "Ginseng", "RS", 0 }, new object[] { "C2", "Angelica", "DG", 0 },
                new object[] { "C3*", "Angelica old", "DGO", 0 }, new object[] { "C4", "Licorice", "DGC", -1 } })
                Execute("INSERT INTO MdcChsRoom(ID,Name,ChsCode,IsUnSell,TypeCode,UnitCode,ProductionAreaCode) VALUES(@ID,@Name,@ChsCode,@IsUnSell,@TypeCode,@UnitCode,@ProductionAreaCode)",
                    item[0], item[1], item[2], item[3], "01", "01", "01");
            // 6901 gets two batches, the later one with a different price, supplier and price
            // code, so the tests can tell which batch a column comes from; its Count is expected
            // to be 10 + 5 = 15.
            foreach (object[] batch in new[] { new object[] { "6901", new DateTime(2026, 1, 5), 10, 2f, "01", "K1", new DateTime(2027, 1, 1) },
                new object[] { "6901", new DateTime(2026, 2, 1), 5, 3f, "02", "K2", new DateTime(1753, 1, 1) },
                new object[] { "6902", new DateTime(2026, 1, 10), 7, 1.5f, "01", "K3", new DateTime(2027, 6, 30) } })
                Execute("INSERT INTO MdcBatch(BarCode,InStorageDate,[Count],InPrice,SupplyFactoryCode,PriceCode,EffectiveDate) VALUES(@BarCode,@InStorageDate,@Count,@InPrice,@SupplyFactoryCode,@PriceCode,@EffectiveDate)", batch);
            // Herbal item C1 has the same shape: 100 + 50 = 150, with the later batch Z2 coming
            // from supplier 02.
            foreach (object[] batch in new[] { new object[] { "C1", new DateTime(2026, 1, 5), 100, 0.2f, "01", "Z1" }, new object[] { "C1", new DateTime(2026, 2, 1), 50, 0.3f, "02", "Z2" } })
                Execute("INSERT INTO MdcChsBatch(ID,InStorageDate,[Count],InPrice,SupplyFactoryCode,PriceCode) VALUES(@ID,@InStorageDate,@Count,@InPrice,@SupplyFactoryCode,@PriceCode)", batch);
            // Every retail row has Count -4 and InPrice 3.5f; a counted listing shows CheckCount
            // 4, with the sign flipped.
            foreach (object[] retail in new[] { new object[] { "P001", "6901", End }, new object[] { "C001", "6902", new DateTime(2026, 3, 11) },
                new object[] { "P000", "6902", new DateTime(2026, 2, 28) }, new object[] { "P001", "6904*", End }, new object[] { "P001", "6905", End } })
                Execute("INSERT INTO Retail(ConsumptionID,BarCode,RetailDate,[Count],InPrice) VALUES(@ConsumptionID,@BarCode,@RetailDate,@Count,@InPrice)", retail[0], retail[1], retail[2], -4, 3.5f);
            // The herbal rows are dated Start, the first day of the period, to show that the lower
            // bound is inclusive.
            foreach (object[] retail in new[] { new object[] { "P001", "C1", Start }, new object[] { "C001", "C2", new DateTime(2026, 3, 11) },
                new object[] { "P000", "C2", new DateTime(2026, 2, 28) }, new object[] { "P001", "C3*", Start }, new object[] { "P001", "C4", Start } })
                Execute("INSERT INTO RetailChs(ConsumptionID,ChsMdcID,RetailDate,[Count],InPrice) VALUES(@ConsumptionID,@ChsMdcID,@RetailDate,@Count,@InPrice)", retail[0], retail[1], retail[2], -4, 3.5f);
        }

        [Fact]
        public void ListsItemsNotYetCounted()
        {
            // 6902's only row in the period is under a C consumption, and 6903 has none; 6904*,
            // 6905 and the counted 6901 drop out.
            Assert.Equal(new[] { "6902", "6903" }, Column(dal.GetUnCheckStorage(Start, End), "BarCode"));
            Assert.Equal(new[] { "6903" }, Column(dal.GetUnCheckStorage("02", Start, End), "BarCode"));
            Assert.Equal(new[] { "6902" }, Column(dal.GetUnCheckStorageByBarCode("6902", Start, End), "BarCode"));
            Assert.Empty(dal.GetUnCheckStorageByBarCode("6901", Start, End).Rows);
            // by prefix: SBD, not ZSB; SB was counted
            Assert.Equal(new[] { "6902" }, Column(dal.GetUnCheckStorageByCode("SB", Start, End), "BarCode"));
            // GetUnCheckStorageItem takes no period, so the counted 6901 is still found; 6905 is
            // not, because IsUnSell applies here too.
            Assert.Equal(new[] { "6901" }, Column(dal.GetUnCheckStorageItem("6901"), "BarCode"));
            Assert.Empty(dal.GetUnCheckStorageItem("6905").Rows);
        }

        [Fact]
        public void ListsItemsCounted()
        {
            DataTable counted = dal.GetCheckStorage(Start, End);
            Assert.Equal(new[] { "6901" }, Column(counted, "BarCode"));
            DataRow row = counted.Rows[0];
            // Traced: CheckCount 4 comes from Count -4, Worker from consumption P001, InPrice 3.5f
            // from the retail row, Count from 10 + 5, SupplyFactory from the later batch's code
            // 02, and Type from X FL 01.
            Assert.Equal(new object[] { 4, "Li", 3.5f, 15, "New Supply", "Dressings" },
                new[] { row["CheckCount"], row["Worker"], row["InPrice"], row["Count"], row["SupplyFactory"], row["Type"] });
            Assert.Single(dal.GetCheckStorage("01", Start, End).Rows);
            Assert.Empty(dal.GetCheckStorage("02", Start, End).Rows);
            Assert.Single(dal.GetCheckStorageByBarCode("6901", Start, End).Rows);
            // Prefix S matches SB, SBD, SBO and SBS, but only SB's item 6901 was counted in the
            // period.
            Assert.Equal(new[] { "6901" }, Column(dal.GetCheckStorageByCode("S", Start, End), "BarCode"));
            Assert.Equal(new[] { "6902" }, Column(dal.FindCheckStorage("and Retail.ConsumptionID='P000'"), "BarCode"));
            // Looks up a batch by item and entry date; the earlier batch has supplier 01, which is
            // Old Supply.
            DataRow batch = dal.GetCheckBatchStorageItem("6901", new DateTime(2026, 1, 5)).Rows[0];
            Assert.Equal(new object[] { 10, 2f, "K1", "Old Supply" }, new[] { batch["Count"], batch["InPrice"], batch["PriceCode"], batch["SupplyFactory"] });
        }

        [Fact]
        public void ListsHerbalItemsNotYetCounted()
        {
            // C1 was counted, C3* and C4 are excluded, and C2's only row in the period is under
            // C001.
            Assert.Equal(new[] { "C2" }, Column(dal.GetChsUnCheckStorage(Start, End), "ID"));
            Assert.Equal(new[] { "C2" }, Column(dal.GetChsUnCheckStorage("01", Start, End), "ID"));
            Assert.Empty(dal.GetChsUnCheckStorage("02", Start, End).Rows);
            Assert.Equal(new[] { "C2" }, Column(dal.GetUnCheckChsStorageByID("C2", Start, End), "ID"));
            Assert.Empty(dal.GetUnCheckChsStorageByID("C1", Start, End).Rows);
            // Prefix D matches DG, DGO and DGC; only DG's item C2 is neither excluded nor counted.
            Assert.Equal(new[] { "C2" }, Column(dal.GetUnCheckChsStorageByCode("D", Start, End), "ID"));
            // The one-argument overload looks up a single item with no period, so the counted C1
            // is returned.
            Assert.Equal(new[] { "C1" }, Column(dal.GetChsUnCheckStorage("C1"), "ID"));
        }

        [Fact]
        public void ListsHerbalItemsCounted()
        {
            DataTable counted = dal.GetCheckChsStorage(Start, End);
            Assert.Equal(new[] { "C1" }, Column(counted, "ID"));
            DataRow row = counted.Rows[0];
            // ProductionArea Sichuan comes from Z CD 01, and Count is 100 + 50.
            Assert.Equal(new object[] { 4, "Li", 3.5f, 150, "New Supply", "Sichuan" },
                new[] { row["CheckCount"], row["Worker"], row["InPrice"], row["Count"], row["SupplyFactory"], row["ProductionArea"] });
            Assert.Single(dal.GetCheckChsStorage("01", Start, End).Rows);
            Assert.Empty(dal.GetCheckChsStorage("02", Start, End).Rows);
            Assert.Single(dal.GetCheckChsStorageByID("C1", Start, End).Rows);
            Assert.Equal(new[] { "C1" }, Column(dal.GetCheckChsStorageByCode("R", Start, End), "ID"));
            Assert.Equal(new[] { "C2" }, Column(dal.FindCheckChsStorage("and RetailChs.ConsumptionID='P000'"), "ID"));
            DataRow batch = dal.GetCheckBatchChsStorageItem("C1", new DateTime(2026, 2, 1)).Rows[0];
            Assert.Equal(new object[] { 50, 0.3f, "Z2", "New Supply" }, new[] { batch["Count"], batch["InPrice"], batch["PriceCode"], batch["SupplyFactory"] });
        }

        [Fact]
        public void TheLatestBatchGivesPricesAndSupplier_CountIsTheSumOfBatches()
        {
            DataRow gauze = dal.GetUnCheckStorageItem("6901").Rows[0];
            // The later 6901 batch supplies the price, price code, supplier and entry date, and
            // its EffectiveDate is expected to come back as an empty string.
            Assert.Equal(new object[] { 3f, "K2", "02", "New Supply", new DateTime(2026, 2, 1), 15, "" },
                new[] { gauze["InPrice"], gauze["PriceCode"], gauze["SupplyFactoryCode"], gauze["SupplyFactory"], gauze["InStorageDate"], gauze["Count"], gauze["EffectiveDate"] });
            DataTable unCounted = dal.GetUnCheckStorage(Start, End);
            // EffectiveDate is text: 6902's value must equal ToShortDateString in the current
            // culture.
            Assert.Equal(new DateTime(2027, 6, 30).ToShortDateString(), unCounted.Rows[0]["EffectiveDate"]);
            DataRow needle = unCounted.Rows[1];
            // 6903 has no batch, so Count is 0 rather than null, while InPrice and SupplyFactory
            // stay DBNull.
            Assert.Equal(new object[] { 0, DBNull.Value, DBNull.Value }, new[] { needle["Count"], needle["InPrice"], needle["SupplyFactory"] });
            DataRow ginseng = dal.GetChsUnCheckStorage("C1").Rows[0];
            Assert.Equal(new object[] { 0.3f, "Z2", "New Supply", 150 }, new[] { ginseng["InPrice"], ginseng["PriceCode"], ginseng["SupplyFactory"], ginseng["Count"] });
        }

        [Fact]
        public void APeriodIsWholeDays()
        {
            // Both bounds fall on End, with the start later than the end by the clock; the test
            // expects only the dates to matter, so 6901's row dated End is inside the period.
            DateTime evening = End.AddHours(18), morning = End.AddHours(6);
            Assert.Equal(new[] { "6901" }, Column(dal.GetCheckStorage(evening, morning), "BarCode"));
            Assert.DoesNotContain("6901", Column(dal.GetUnCheckStorage(evening, morning), "BarCode"));
            // Runs the same check on the herbal rows dated Start.
            Assert.Equal(new[] { "C1" }, Column(dal.GetCheckChsStorage(Start.AddHours(18), Start.AddHours(6)), "ID"));
        }
    }
}
