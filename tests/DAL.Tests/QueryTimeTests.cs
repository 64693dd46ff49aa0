/*
 * Checks that long listing queries write the measured run time back into their settings. The same
 * value also appears in SQLHelper.OpenDBTime.
 */
using System;
using CalmeVik.GBMMS.DAL.Properties;
using CalmeVik.GBMMS.DBUtility;
using Xunit;

namespace CalmeVik.GBMMS.DAL.Tests
{
    public class QueryTimeTests : DatabaseTest
    {
        [Fact]
        public void LongListingsKeepTheSecondsTheyTook()
        {
            CheckStorageDAL check = new CheckStorageDAL();
            DateTime day = new DateTime(2026, 3, 1);
            Settings.Default.InStorageTime = 1;
            new InStorageDAL().GetInStorage("R1");
            // within a second of the time taken: kept
            Assert.Equal(1, Settings.Default.InStorageTime);
            Assert.Equal(1, SQLHelper.OpenDBTime);

            // The check and uncheck queries share one setting in each pair, so each pair reads the
            // same value.
            foreach ((Action run, Func<int> seconds) in new (Action, Func<int>)[] {
                (() => new InStorageDAL().GetInStorage("R1"), () => Settings.Default.InStorageTime),
                (() => check.GetUnCheckStorage(day, day), () => Settings.Default.UnCheckStorageTime),
                (() => check.GetCheckStorage(day, day), () => Settings.Default.UnCheckStorageTime),
                (() => check.GetChsUnCheckStorage(day, day), () => Settings.Default.UnCheckChsStorageTime),
                (() => check.GetCheckChsStorage(day, day), () => Settings.Default.UnCheckChsStorageTime) })
            {
                // A stored 5 seconds is far above a fast query, so it is overwritten with the
                // measured time.
                Settings.Default.InStorageTime = Settings.Default.UnCheckStorageTime = Settings.Default.UnCheckChsStorageTime = 5;
                Settings.Default.Save();
                run();
                // Reload discards changes that were never saved. Reading 0 afterwards therefore
                // shows the DAL saved the new value itself.
                Settings.Default.Reload();
                Assert.Equal(0, seconds());
                Assert.Equal(0, SQLHelper.OpenDBTime);
            }
        }
    }
}
