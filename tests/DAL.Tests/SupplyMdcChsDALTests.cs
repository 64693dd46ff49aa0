/*
 * Covers SupplyMdcChsDAL, the supplier's herbal catalogue. New IDs come from GetMaxID plus one.
 * Reads and deletes take a raw where-clause string, and an empty string lists every row. The
 * lookup columns resolve seeded unit, area and supplier codes to their names.
 */
using System;
using System.Data;
using CalmeVik.GBMMS.Model;
using Xunit;

namespace CalmeVik.GBMMS.DAL.Tests
{
    public class SupplyMdcChsDALTests : DatabaseTest
    {
        [Fact]
        public void KeepsTheSupplierHerbalCatalogue()
        {
            SupplyMdcChsDAL dal = new SupplyMdcChsDAL();
            BaseInfo("Z", "DW", "01", "Gram");
            BaseInfo("Z", "CD", "01", "Sichuan");
            BaseInfo("Z", "GY", "01", "Herb Trading");
            // On an empty table GetMaxID returns 0, so the first item gets ID 1.
            Assert.Equal(0, dal.GetMaxID());
            foreach (string name in new[] { "Ginseng", "Angelica" })
            {
                SupplyMdcChs item = new SupplyMdcChs { ID = (dal.GetMaxID() + 1).ToString(), Name = name, ChsCode = "RS", Price = 12f, UnitCode = "01",
                    Standards = "slice", ProductionAreaCode = "01", SupplyFactoryCode = "01", LoginDate = new DateTime(2026, 3, 2) };
                Assert.Equal(1, dal.InsertSupplyMdcChs(item));
            }
            Assert.Equal(2, dal.GetMaxID());

            SupplyMdcChs angelica = new SupplyMdcChs { ID = "2", Name = "Angelica", ChsCode = "DG", Price = 8.5f, UnitCode = "01",
                ProductionAreaCode = "01", SupplyFactoryCode = "01", LoginDate = new DateTime(2026, 3, 5) };
            // The update is keyed on ID 2; it changes the code, the price and the date of that
            // item.
            Assert.Equal(1, dal.UpdateSupplyMdcChs(angelica));

            // The filter is passed as SQL text, including its where keyword.
            DataRow row = dal.GetSupplyMdcChs("where ChsCode='DG'").Rows[0];
            Assert.Equal(new object[] { "Angelica", 8.5f, "Gram", "Sichuan", "Herb Trading", new DateTime(2026, 3, 5) },
                new[] { row["Name"], row["Price"], row["Unit"], row["ProductionArea"], row["SupplyFactory"], row["LoginDate"] });

            Assert.Equal(1, dal.DeleteSupplyMdcChs("where ID=1"));
            Assert.Equal(new[] { "Angelica" }, Column(dal.GetSupplyMdcChs(""), "Name"));

            // the ID is a number: 10 is above 2
            angelica.ID = "10";
            dal.InsertSupplyMdcChs(angelica);
            // A text maximum would give 2, because "2" sorts after "10".
            Assert.Equal(10, dal.GetMaxID());
        }
    }
}
