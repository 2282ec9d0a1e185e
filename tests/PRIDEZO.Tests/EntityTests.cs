/*
 * Round-trip tests that save, load, update, list and delete the data entities, checking the
 * results both through the entity methods and through raw DMain.Get queries. Each test builds its
 * values with Unique and filters with Where, both imported from AccountTests. Most of the tests
 * delete the rows they inserted before they finish. Several values carry an apostrophe, so quoted
 * text has to survive saving, filtering and loading intact.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using PRIDEZO.DAL;
using PRIDEZO.Entity;
using Xunit;
using static PRIDEZO.Tests.AccountTests;

namespace PRIDEZO.Tests
{
    public class EntityTests
    {
        [Fact]
        public void BlackListSaveUpdateLoadListAndDelete()
        {
            string name = Unique("bad'buyer ");
            // Saving a new BlackList returns 0 rather than an id, so the entry is loaded back by
            // account and name to learn its Id.
            Assert.Equal(0, new BlackList { AccountId = 9, BlackName = name, Remark = "r" }.Save());
            var entry = new BlackList();
            Assert.True(entry.Load(9, name));
            entry.Remark = "changed";
            // Once Id is set, Save takes the update path and returns that Id.
            Assert.Equal(entry.Id, entry.Save());
            // Update accepts a lower-case column name. An unknown column or a null name makes it
            // return false instead of throwing.
            Assert.True(entry.Update("remark", "upd'ated"));
            Assert.False(entry.Update("AccountName", "x"));
            Assert.False(entry.Update(null, "x"));

            var byId = new BlackList();
            Assert.True(byId.Load(entry.Id));
            Assert.Equal("upd'ated", byId.Remark);
            int count = 0;
            // GetList takes filters, an order, two paging arguments (0 here), a ref total that it
            // fills, and a list name. DataTableToEntity maps each row back to an entity.
            DataTable table = byId.GetList(Where("BlackName", name), null, 0, 0, ref count, "BlackList");
            Assert.Equal(name, byId.DataTableToEntity(table).Single().BlackName);

            Assert.True(byId.Delete(byId.Id));
            Assert.False(new BlackList().Load(byId.Id));
        }

        [Fact]
        public void AccountLogSaveLoadListAndDelete()
        {
            var log = new AccountLog { AccountId = 4, Subject = Unique("登录 "), Remark = "it's ok", AddTime = DateTime.Now };
            // Unlike BlackList, AccountLog.Save returns the new id, which must be positive.
            int id = log.Save();
            Assert.True(id > 0);
            // Load with no argument reads the row named by the Id property.
            var loaded = new AccountLog { Id = id };
            Assert.True(loaded.Load());
            Assert.Equal(log.Subject, loaded.Subject);
            Assert.Equal("it's ok", loaded.Remark);

            int count = 0;
            DataTable table = loaded.GetList(Where("Subject", log.Subject), null, 0, 0, ref count, "AccountLogList");
            Assert.Equal(id, loaded.DataTableToEntity(table).Single().Id);
            Assert.True(loaded.Delete(id));
            Assert.False(loaded.Load(id));
        }

        [Fact]
        public void ChatToolNoticesKeepToTheirOwnTables()
        {
            // QQInform and WWInform share the ChatToolInform code, but each stores to the table
            // named by its TableName. One instance is reused for save, reload and delete.
            foreach (ChatToolInform notice in new ChatToolInform[] { new QQInform(), new WWInform() })
            {
                string subject = Unique(notice.TableName + " '");
                notice.AccountId = 5;
                notice.Receiver = "buyer";
                notice.Subject = subject;
                notice.Status = 1;
                // As with BlackList, saving a new notice returns 0, so the id is read from the
                // listed row.
                Assert.Equal(0, notice.Save());

                int count = 0;
                DataTable table = notice.GetList(Where("Subject", subject), null, 0, 0, ref count, notice.TableName);
                Assert.Equal(1, count);
                int id = int.Parse(table.Rows[0]["Id"].ToString());
                Assert.True(notice.Load(id));
                Assert.Equal(subject, notice.Subject);
                Assert.Equal(1, notice.Status);
                // Counts rows with this subject in the other notice table and expects none. The
                // subject's apostrophe is doubled for the SQL literal.
                Assert.Equal("0", DMain.Get(string.Format("select count(*) from {0} where Subject='{1}'",
                    notice is QQInform ? "WWInform" : "QQInform", subject.Replace("'", "''"))).Rows[0][0].ToString());
                Assert.True(notice.Delete(id));
                Assert.False(notice.Load(id));
            }
        }

        [Fact]
        public void RemarkNoticesSaveLoadListAndDelete()
        {
            var remark = new RemarkInform { AccountId = 6, Receiver = "buyer", Subject = Unique("备注 "), Remark = "note'", Status = 2 };
            Assert.Equal(0, remark.Save());
            int count = 0;
            DataTable table = remark.GetList(Where("Subject", remark.Subject), null, 0, 0, ref count, "RemarkInformList");
            int id = int.Parse(table.Rows[0]["Id"].ToString());
            var loaded = new RemarkInform();
            Assert.True(loaded.Load(id));
            Assert.Equal("note'", loaded.Remark);
            Assert.Equal(2, loaded.Status);
            // Delete also accepts a list of ids.
            Assert.True(loaded.Delete(new List<int> { id }));
            Assert.False(loaded.Load(id));
        }

        [Fact]
        public void SharedListFiltersSortsAndSkipsEmptyFilters()
        {
            string subject = Unique("list ");
            for (int i = 1; i <= 3; i++)
            {
                // The logs get AccountId 1, 2, 3 and AddTime 1 to 3 January 2020, in insert order.
                new AccountLog { AccountId = i, Subject = subject, AddTime = new DateTime(2020, 1, i) }.Save();
            }
            var filters = Where("Subject", subject);
            // The same AccountId > 1 filter is offered twice, and a Remark filter with an empty
            // value once. The list must end at three entries, and the empty Remark filter must not
            // narrow the query.
            new EntityBase.Filter { FilterParam1 = "AccountId", FilterParam2 = ">", FilterParam3 = "1", FilterParam4 = "" }.CheckAndAdd2List(filters);
            new EntityBase.Filter { FilterParam1 = "AccountId", FilterParam2 = ">", FilterParam3 = "1", FilterParam4 = "" }.CheckAndAdd2List(filters);
            new EntityBase.Filter { FilterParam1 = "Remark", FilterParam2 = "=", FilterParam3 = "", FilterParam4 = "" }.CheckAndAdd2List(filters);
            Assert.Equal(3, filters.Count);

            var log = new AccountLog();
            int count = 0;
            DataTable table = log.GetList(filters, "AccountId asc", 0, 0, ref count, null);
            // AccountId > 1 leaves 2 of the 3 rows, and ascending order returns them as 2 then 3.
            Assert.Equal(2, count);
            Assert.Equal(new[] { 2, 3 }, log.DataTableToEntity(table).Select(l => l.AccountId));
            // With no order given, the rows come back in reverse insert order: 3, then 2.
            table = log.GetList(filters, null, 0, 0, ref count, null);
            Assert.Equal(new[] { 3, 2 }, log.DataTableToEntity(table).Select(l => l.AccountId));
            // A filter on a missing column makes GetList return null and resets count from 2 to 0.
            Assert.Null(log.GetList(Where("NoSuchColumn", "x"), null, 0, 0, ref count, null));
            Assert.Equal(0, count);
        }

        [Fact]
        public void ReverseSignFlipsOnlyTheChosenRowsThatMatch()
        {
            var ids = new List<int>();
            for (int i = 0; i < 3; i++)
            {
                ids.Add(new AccountLog { AccountId = 8, Subject = Unique("sign ") }.Save());
            }
            var log = new AccountLog();
            // ReverseSign negates Sign on the listed ids that also meet the condition. The first
            // call takes the first two from 1 to -1. On the full list only the third still has
            // Sign>0, so all three end at -1.
            Assert.True(log.ReverseSign(ids.Take(2).ToList(), "Sign>0"));
            Assert.True(log.ReverseSign(ids, "Sign>0"));
            Func<int, string> sign = id => DMain.Get("select Sign from AccountLog where Id=" + id).Rows[0][0].ToString();
            Assert.Equal(new[] { "-1", "-1", "-1" }, ids.Select(sign));
            // 1=1 matches any row, so only the first id flips back to 1.
            Assert.True(log.ReverseSign(ids.Take(1).ToList(), "1=1"));
            Assert.Equal(new[] { "1", "-1", "-1" }, ids.Select(sign));
            // A condition on a missing column, or a null id list, gives false. An empty list
            // counts as success.
            Assert.False(log.ReverseSign(ids, "NoSuchColumn=1"));
            Assert.False(log.ReverseSign(null, "1=1"));
            Assert.True(log.ReverseSign(new List<int>(), "1=1"));
        }

        [Fact]
        public void LoginParamsAreNamedParameters()
        {
            // The indexer maps parameter names to properties: top_appkey to AppKey, top_session to
            // SessionKey, top_sign to Signature, visitor_nick to UserNick, and refresh_token to
            // Refresh_Token.
            var login = new LoginParams { AppKey = "k", SessionKey = "s", Signature = "g", UserNick = "n", Refresh_Token = "r" };
            Assert.Equal("k", login["top_appkey"]);
            Assert.Equal("s", login["top_session"]);
            Assert.Equal("g", login["top_sign"]);
            Assert.Equal("n", login["visitor_nick"]);
            Assert.Equal("r", login["refresh_token"]);
            // Writing through the indexer updates the property, and an unknown name reads as null.
            login["top_appkey"] = "k2";
            Assert.Equal("k2", login.AppKey);
            Assert.Null(login["missing"]);
            login.AddParameters(new Dictionary<string, string> { { "a", "1" }, { "b", "2" } });
            Assert.Equal("2", login["b"]);
            // AddParameter throws ArgumentException for a name that AddParameters already added.
            Assert.Throws<ArgumentException>(() => login.AddParameter("a", "again"));
        }
    }
}
