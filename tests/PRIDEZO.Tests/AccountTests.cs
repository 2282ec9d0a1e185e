/*
 * Checks Account's persistence against the test database: inserting and updating through Save,
 * loading by Id or by name, the partial savers that write one group of columns, Update by name,
 * deletion, and the list query with its UI columns. Unique gives each test its own account names,
 * so rows left from earlier runs do not clash. Stored inserts a plain account and asserts that it
 * got a positive Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using PRIDEZO.DAL;
using PRIDEZO.Entity;
using Xunit;

namespace PRIDEZO.Tests
{
    public class AccountTests
    {
        internal static string Unique(string prefix)
        {
            return prefix + Guid.NewGuid().ToString("N");
        }

        internal static List<EntityBase.Filter> Where(string column, string value)
        {
            // Builds one filter whose four parts read as the column, =', the value and a closing
            // quote, matching rows whose column equals value.
            return new List<EntityBase.Filter> { new EntityBase.Filter { FilterParam1 = column, FilterParam2 = "='", FilterParam3 = value, FilterParam4 = "'" } };
        }

        internal static Account Stored(string name)
        {
            var account = new Account { AccountName = name };
            Assert.True(account.Save() > 0);
            return account;
        }

        [Fact]
        public void SaveInsertsThenUpdatesAndLoadReadsEveryFlag()
        {
            // The name contains an apostrophe, so the round trip shows that quotes in values
            // survive, and every flag but one is true, so each column is checked against its
            // default.
            var account = new Account
            {
                AccountType = 2, AccountName = Unique("O'Neil "), AccountPassword = "pw", TaobaoLoginParams = "key|secret",
                AutoDelivery = true, ChatToolDelivery = true, RemarkDelivery = true, AccountEmailDelivery = true,
                MessageBoxEmailDelivery = true, ScanUnDeliveryOrderCycle = 60, AutoEvaluate = true,
                NoticeMinimumNumberOfInventory = 5, InventoryNotice_Software = false, AddTime = new DateTime(2020, 1, 31, 8, 5, 0),
            };
            int id = account.Save();
            Assert.True(id > 0);
            Assert.Equal(id, account.Id);

            var loaded = new Account();
            Assert.True(loaded.Load(id));
            Assert.Equal(account.AccountName, loaded.AccountName);
            Assert.Equal(2, loaded.AccountType);
            Assert.Equal("pw", loaded.AccountPassword);
            Assert.True(loaded.AutoDelivery);
            Assert.True(loaded.ChatToolDelivery);
            Assert.True(loaded.RemarkDelivery);
            Assert.True(loaded.AccountEmailDelivery);
            Assert.True(loaded.MessageBoxEmailDelivery);
            Assert.True(loaded.AutoEvaluate);
            Assert.False(loaded.InventoryNotice_Software);
            Assert.Equal(60, loaded.ScanUnDeliveryOrderCycle);
            Assert.Equal(5, loaded.NoticeMinimumNumberOfInventory);
            Assert.Equal(account.AddTime, loaded.AddTime);
            // TaobaoLoginParams is stored as one string; Load is expected to split it at '|' into
            // app key and secret.
            Assert.Equal("key", loaded.TaobaoLoginParams_AppKey);
            Assert.Equal("secret", loaded.TaobaoLoginParams_AppSecret);

            loaded.AutoDelivery = false;
            loaded.AccountType = 1;
            loaded.AddTime = DateTime.Now;
            // Saving an entity that already has an Id is expected to update that row and return
            // the same Id rather than insert.
            Assert.Equal(id, loaded.Save());
            var byName = new Account { AccountName = account.AccountName };
            Assert.True(byName.Load());
            Assert.Equal(id, byName.Id);
            Assert.False(byName.AutoDelivery);
            Assert.Equal(1, byName.AccountType);
            // AddTime keeps its first value after an update that changed it, so the update is
            // expected not to write AddTime.
            Assert.Equal(account.AddTime, byName.AddTime);
        }

        [Fact]
        public void IdZeroOrMinusOneInsertsAndLoadPrefersId()
        {
            Account first = Stored(Unique("a"));
            // Id -1, like 0, is expected to mean a new row, and the test relies on new Ids being
            // larger than earlier ones.
            var second = new Account { Id = -1, AccountName = Unique("b") };
            int id = second.Save();
            Assert.True(id > first.Id);

            // Id and name point at different rows; Load with no argument is expected to use the
            // Id, giving the first account's name.
            var account = new Account { Id = first.Id, AccountName = second.AccountName };
            Assert.True(account.Load());
            Assert.Equal(first.AccountName, account.AccountName);
            // A fresh entity, an Id with no row and a null name must each make Load return false
            // rather than throw.
            Assert.False(new Account().Load());
            Assert.False(new Account().Load(int.MaxValue));
            Assert.False(new Account().Load((string)null));
        }

        [Fact]
        public void SavePaiPaiLeavesBlankCellsAtTheirDefaults()
        {
            // SavePaiPai sets only the type, name and PaiPai login string; the asserts check that
            // the Taobao key stays null and the other columns load with their defaults of 15, 30,
            // 300 and false.
            var account = new Account { AccountType = 2, AccountName = Unique("pp"), PaipaiLoginParams = "id|key|token" };
            int id = account.SavePaiPai();
            Assert.True(id > 0);

            var loaded = new Account();
            Assert.True(loaded.Load(account.AccountName));
            Assert.Equal(id, loaded.Id);
            Assert.Equal("id", loaded.PaipaiLoginParams_appOAuthID);
            Assert.Equal("key", loaded.PaipaiLoginParams_secretOAuthKey);
            Assert.Equal("token", loaded.PaipaiLoginParams_AccessToken);
            Assert.Null(loaded.TaobaoLoginParams_AppKey);
            Assert.Equal(15, loaded.ScanUnDeliveryOrder_First_Days);
            Assert.Equal(30, loaded.ScanUnDeliveryOrder_SecondMore_Minute);
            Assert.Equal(300, loaded.ScanUnEvaluateOrderCycle);
            Assert.Equal(false, loaded.EvaluateType);

            loaded.PaipaiLoginParams = "id2|key2|token2";
            Assert.Equal(id, loaded.SavePaiPai());
            Assert.True(loaded.Load(id));
            Assert.Equal("token2", loaded.PaipaiLoginParams_AccessToken);
            // An Id with no row gives -1 instead of inserting.
            Assert.Equal(-1, new Account { Id = int.MaxValue, AccountName = "none" }.SavePaiPai());
        }

        [Fact]
        public void SaveEvaluateParamsStoresOneTwoOrNull()
        {
            Account account = Stored(Unique("ev"));
            // Each case pairs an EvaluateType with the text its column should hold: true stores 1,
            // false stores 2, and null leaves the column empty or NULL, both of which print as an
            // empty string and load as false.
            var cases = new[] { Tuple.Create((bool?)true, "1"), Tuple.Create((bool?)false, "2"), Tuple.Create((bool?)null, "") };
            foreach (var c in cases)
            {
                account.EvaluateType = c.Item1;
                account.EvaluateContent = "好评'";
                account.ScanUnEvaluateOrderCycle = 120;
                account.ScanUnEvaluateOrder_First_Days = 3;
                account.ScanUnEvaluateOrder_SecondMore_Minute = 9;
                Assert.True(account.SaveEvaluateParams());
                Assert.Equal(c.Item2, DMain.Get("select EvaluateType from Account where Id=" + account.Id).Rows[0][0].ToString());
                var loaded = new Account();
                Assert.True(loaded.Load(account.Id));
                Assert.Equal(c.Item1 ?? false, loaded.EvaluateType);
                Assert.Equal("好评'", loaded.EvaluateContent);
                Assert.Equal(120, loaded.ScanUnEvaluateOrderCycle);
                Assert.Equal(3, loaded.ScanUnEvaluateOrder_First_Days);
                Assert.Equal(9, loaded.ScanUnEvaluateOrder_SecondMore_Minute);
            }
            // A fresh account has no row to update, so the save must report false.
            Assert.False(new Account().SaveEvaluateParams());
        }

        [Fact]
        public void SaveDeliveryOrderCycleParamAndUpdateByName()
        {
            Account account = Stored(Unique("dl"));
            account.ScanUnDeliveryOrder_First_Days = 7;
            account.ScanUnDeliveryOrder_SecondMore_Minute = 45;
            Assert.True(account.SaveDeliveryOrderCycleParam());
            // Update takes a column name and a value and, as the next line shows, finds the row by
            // AccountName; false means no row matched.
            Assert.True(account.Update("AccountPassword", "new'pw"));
            Assert.False(new Account { AccountName = Unique("missing") }.Update("AccountPassword", "x"));

            var loaded = new Account();
            Assert.True(loaded.Load(account.Id));
            Assert.Equal(7, loaded.ScanUnDeliveryOrder_First_Days);
            Assert.Equal(45, loaded.ScanUnDeliveryOrder_SecondMore_Minute);
            Assert.Equal("new'pw", loaded.AccountPassword);
        }

        [Fact]
        public void SaveInformEmailForOneOrForAll()
        {
            Account one = Stored(Unique("m1"));
            Account other = Stored(Unique("m2"));
            one.Email = "one@example.com";
            one.Inform_SenderEmail = "sender@example.com";
            one.Inform_SenderName = "Shop";
            one.Inform_SenderUserLoginName = "sender";
            one.Inform_SenderUserPassword = "pw";
            one.Inform_SenderSMTPServerUrl = "127.0.0.1";
            one.Inform_CopyToMe = true;
            Assert.True(one.SaveInformEmail(false));
            var loaded = new Account();
            Assert.True(loaded.Load(one.Id));
            Assert.Equal("sender@example.com", loaded.Inform_SenderEmail);
            Assert.Equal("127.0.0.1", loaded.Inform_SenderSMTPServerUrl);
            Assert.True(loaded.Inform_CopyToMe);
            Assert.True(other.Load(other.Id));
            // Saving for one account leaves the other accounts' sender fields as empty strings,
            // not null.
            Assert.Equal("", other.Inform_SenderEmail);

            one.Inform_SenderEmail = "all@example.com";
            Assert.True(one.SaveInformEmail(true));
            // After the save for all accounts no row may hold another sender address; SQLite's 'is
            // not' is null-safe, so rows with NULL count too.
            Assert.Equal("0", DMain.Get("select count(*) from Account where Inform_SenderEmail is not 'all@example.com'").Rows[0][0].ToString());
            // A fresh account's save for all accounts is expected to return false.
            Assert.False(new Account().SaveInformEmail(true));
        }

        [Fact]
        public void DeleteByIdAndByNames()
        {
            Account a = Stored(Unique("d'1"));
            Account b = Stored(Unique("d'2"));
            Account c = Stored(Unique("d3"));
            Assert.True(a.Delete(a.Id));
            // The instance only serves as the caller: a's row is already gone, yet it deletes b
            // and c by name, and a null name in the list must not make the call fail.
            Assert.True(a.Delete(new List<string> { b.AccountName, c.AccountName, null }));
            Assert.False(a.Load(a.Id));
            Assert.False(b.Load(b.AccountName));
            Assert.False(c.Load(c.Id));
            // An empty name list deletes nothing and returns false.
            Assert.False(a.Delete(new List<string>()));
        }

        [Fact]
        public void AccountListCountsProductsAndDescribesTypes()
        {
            Account account = Stored(Unique("list"));
            account.AccountType = 2;
            account.Save();
            new Product { AccountId = account.Id, ProductName = "p1" }.Save();
            new Product { AccountId = account.Id, ProductName = "p2" }.Save();

            int count = 0;
            // Two products were added, so ProductsCount must read 2, and the unique name filter
            // leaves exactly one row counted into count.
            DataTable table = account.GetList(Where("AccountName", account.AccountName), null, 0, 0, ref count, "AccountList");
            Assert.Equal(1, count);
            Assert.Equal("2", table.Rows[0]["ProductsCount"].ToString());
            account.ProcessDataTableAdapt2UIList(table, "AccountList");
            Assert.Equal("拍拍", table.Rows[0]["AccountType_Desc"]);
            List<Account> accounts = account.DataTableToEntity(table);
            Assert.Equal(account.Id, accounts[0].Id);
            Assert.Empty(account.DataTableToEntity(null));

            var types = new DataTable();
            types.Columns.Add("AccountType");
            types.Rows.Add("1");
            types.Rows.Add("3");
            // A table with only an AccountType column and a null list name still gets
            // AccountType_Desc; type 3 has no description of its own and takes the fallback one.
            account.ProcessDataTableAdapt2UIList(types, null);
            Assert.Equal("淘宝", types.Rows[0]["AccountType_Desc"]);
            Assert.Equal("其它", types.Rows[1]["AccountType_Desc"]);
        }
    }
}
