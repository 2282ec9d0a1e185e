/*
 * Checks that a value written by SetConfig is read back by GetConfig, with the key's description,
 * and that a failed load is retried. The assembly attribute turns off parallel test runs, since
 * these tests rename and rewrite shared tables and files.
 */
using System;
using PRIDEZO.Common;
using PRIDEZO.DAL;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PRIDEZO.Tests
{
    public class ConfigTests
    {
        [Fact]
        public void SetConfigThenGetConfigGivesTheNewValue()
        {
            string old = Config.GetConfig("INFORMMODE");
            Assert.True(Config.SetConfig("INFORMMODE", "it's 2"));
            Assert.Equal("it's 2", Config.GetConfig("INFORMMODE"));
            string description;
            Assert.Equal("it's 2", Config.GetConfig("INFORMMODE", out description));
            Assert.Equal("通知方式", description);
            Config.SetConfig("INFORMMODE", old);

            // A first load that fails leaves nothing cached, so the next call loads again.
            Assert.True(DMain.Run("alter table Config rename to ConfigAside"));
            try
            {
                Assert.ThrowsAny<Exception>(() => Config.GetConfig("INFORMMODE"));
            }
            finally
            {
                // Renaming back in finally keeps the Config table for the other tests even when
                // the assert fails.
                DMain.Run("alter table ConfigAside rename to Config");
            }
            Assert.Equal(old, Config.GetConfig("INFORMMODE"));
        }
    }
}
