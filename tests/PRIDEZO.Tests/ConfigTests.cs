using System;
using PRIDEZO.Common;
using PRIDEZO.Entity;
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
        }

        [Fact]
        public void AccountSaveThenLoadById()
        {
            var account = new Account { AccountName = "shop " + Guid.NewGuid(), AutoEvaluate = true };
            int id = account.Save();
            Assert.True(id > 0);
            var loaded = new Account();
            Assert.True(loaded.Load(id));
            Assert.Equal(account.AccountName, loaded.AccountName);
            Assert.True(loaded.AutoEvaluate);
        }
    }
}
