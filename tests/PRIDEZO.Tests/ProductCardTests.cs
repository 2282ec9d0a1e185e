/*
 * Tests for products and their charge cards, run through the entity methods and GetList.
 * StoredProduct saves a product with a unique full name and checks that it got an id. CardsOf
 * lists every card of a product in Id order. The card tests follow a card's life: bulk import by
 * Add, picking the oldest unused cards, and marking them used under an order. They then read the
 * cards back by order, format them as message text and delete them.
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
    public class ProductCardTests
    {
        private static Product StoredProduct(int accountId)
        {
            var product = new Product { AccountId = accountId, ProductName = "Card", ProductFullName = Unique("Game card 'A' ") };
            Assert.True(product.Save() > 0);
            return product;
        }

        private static List<ChargeCard> CardsOf(int productId)
        {
            int count = 0;
            // The filter matches the product id exactly, with paging arguments of 0 and a null
            // list name.
            var filter = new List<EntityBase.Filter> { new EntityBase.Filter { FilterParam1 = "ProductId", FilterParam2 = "=", FilterParam3 = productId.ToString(), FilterParam4 = "" } };
            return new ChargeCard().DataTableToEntity(new ChargeCard().GetList(filter, "Id asc", 0, 0, ref count, null));
        }

        [Fact]
        public void ProductSaveUpdateLoadAndDelete()
        {
            Account account = Stored(Unique("shop"));
            var product = new Product { AccountId = account.Id, ProductName = "Card", ProductFullName = Unique("Q'Card "), MaxBuyLimit = 3, IsSendCard = true, IsVirtual = false };
            // Product.Save returns the new id and also writes it into Id.
            int id = product.Save();
            Assert.True(id > 0);
            Assert.Equal(id, product.Id);

            var loaded = new Product();
            Assert.True(loaded.Load(id));
            Assert.Equal(product.ProductFullName, loaded.ProductFullName);
            Assert.True(loaded.IsSendCard);
            Assert.False(loaded.IsVirtual);
            Assert.Equal(3, loaded.MaxBuyLimit);

            loaded.MaxBuyLimit = 5;
            loaded.ProductRemark = "r";
            // Saving a loaded product updates it and returns its existing id.
            Assert.Equal(id, loaded.Save());
            Assert.True(loaded.Update("ProductName", "Renamed'"));
            var byName = new Product();
            // Load by account and full name and LoadByProductFullName both find the row. A null
            // full name finds nothing.
            Assert.True(byName.Load(account.Id, product.ProductFullName));
            Assert.Equal(5, byName.MaxBuyLimit);
            Assert.Equal("Renamed'", byName.ProductName);
            var byFullName = new Product();
            Assert.True(byFullName.LoadByProductFullName(account.Id, product.ProductFullName));
            Assert.Equal(id, byFullName.Id);
            Assert.False(new Product().Load(account.Id, null));

            Product other = StoredProduct(account.Id);
            Assert.True(product.Delete(id));
            // Delete takes a single id or a list, and an empty list returns false.
            Assert.True(product.Delete(new List<int> { other.Id }));
            Assert.False(new Product().Load(id));
            Assert.False(new Product().Load(other.Id));
            Assert.False(product.Delete(new List<int>()));
        }

        [Fact]
        public void ProductListsJoinTheAccountAndDescribeFlags()
        {
            Account account = Stored(Unique("joined"));
            var product = new Product { AccountId = account.Id, ProductName = "Card", ProductFullName = "Full", IsSendCard = true };
            product.Save();

            int count = 0;
            // The filter names a column of the joined Account table. After GetList, the list
            // passed in is expected to hold two entries.
            List<EntityBase.Filter> filter = Where("Account.AccountName", account.AccountName);
            DataTable table = product.GetList(filter, null, 0, 0, ref count, "ProductsList");
            Assert.Equal(1, count);
            Assert.Equal(2, filter.Count);
            Assert.Equal(account.AccountName, table.Rows[0]["AccountName"]);
            Assert.Equal(product.Id.ToString(), table.Rows[0]["Id"].ToString());
            // ProcessDataTableAdapt2UIList adds a _Desc column for each flag. IsVirtual was never
            // set on this product, yet it reads 是 just as IsSendCard does.
            product.ProcessDataTableAdapt2UIList(table, "ProductsList");
            Assert.Equal("是", table.Rows[0]["IsSendCard_Desc"]);
            Assert.Equal("是", table.Rows[0]["IsVirtual_Desc"]);

            table = product.GetList(Where("AccountId", account.Id.ToString()), null, 0, 0, ref count, "ProductsList_ForComboBox");
            // The combo-box list returns only these four columns, in this order.
            Assert.Equal(new[] { "Id", "ProductName", "ProductFullName", "IsSendCard" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(1, count);
            // An empty order string and a null list name still fill count.
            product.GetList(Where("AccountId", account.Id.ToString()), "", 0, 0, ref count, null);
            Assert.Equal(1, count);
        }

        [Fact]
        public void AddImportsOneCardALineWithOrWithoutPasswords()
        {
            Product product = StoredProduct(1);
            var card = new ChargeCard();
            // Add splits the text into lines and skips blank ones. With the last argument false,
            // each line is a card number and the password is stored as an empty string.
            Assert.True(card.Add(product.Id, "A1\nA'2\n\n\nA3\n", ',', false));
            List<ChargeCard> cards = CardsOf(product.Id);
            Assert.Equal(new[] { "A1", "A'2", "A3" }, cards.Select(c => c.CardNo));
            Assert.All(cards, c => Assert.Equal("", c.CardPassword));

            Product other = StoredProduct(1);
            // With passwords on, each line is split on the separator into number and password.
            // \r\n endings and blank lines are handled too.
            Assert.True(card.Add(other.Id, "B1,p1\r\nB2,p2\r\n\r\n", ',', true));
            Assert.Equal(new[] { "B1:p1", "B2:p2" }, CardsOf(other.Id).Select(c => c.CardNo + ":" + c.CardPassword));
        }

        [Fact]
        public void AddIsAllOrNothing()
        {
            Product product = StoredProduct(1);
            var card = new ChargeCard();
            // When passwords are expected, a line without the separator throws
            // IndexOutOfRangeException rather than returning false.
            Assert.Throws<IndexOutOfRangeException>(() => card.Add(product.Id, "C1,p1\nC2", ',', true));
            // A NUL character in the middle line makes Add return false. No card from either call
            // is left, so lines before the bad one are not kept.
            Assert.False(card.Add(product.Id, "C1\nC\02\nC3", ',', false));
            Assert.Empty(CardsOf(product.Id));
        }

        [Fact]
        public void TopUnusedCardsComeOldestFirstAndUpdateUsedTakesThem()
        {
            Product product = StoredProduct(1);
            var years = new[] { 2020, 2019, 2021 };
            foreach (int year in years)
            {
                // Cards are saved out of date order: 2020, 2019, 2021.
                Assert.Equal(0, new ChargeCard { ProductId = product.Id, CardNo = "N" + year, CardPassword = "P" + year, AddTime = new DateTime(year, 1, 1) }.Save());
            }
            List<ChargeCard> cards;
            int remaining;
            // Asking for 2 returns the two oldest by AddTime, 2019 then 2020, and remaining is 3 −
            // 2 = 1.
            Assert.True(new ChargeCard().GetTopUnUsedChargeCard(product.Id, 2, out cards, out remaining));
            Assert.Equal(new[] { "N2019", "N2020" }, cards.Select(c => c.CardNo));
            Assert.Equal(1, remaining);

            string order = Unique("order");
            // UpdateUsed marks the ids as used by the buyer under the order. Ids that are already
            // used, or an empty list, make it return false.
            Assert.True(ChargeCard.UpdateUsed("buyer'1", order, cards.Select(c => c.Id).ToList()));
            Assert.False(ChargeCard.UpdateUsed("buyer2", Unique("order"), cards.Select(c => c.Id).ToList()));
            Assert.False(ChargeCard.UpdateUsed("buyer", order, new List<int>()));
            List<ChargeCard> used;
            // Loading by order returns every card marked under it, each with Status 1 and the
            // buyer name.
            Assert.True(new ChargeCard().Load(order, out used));
            Assert.Equal(2, used.Count);
            Assert.All(used, c => { Assert.Equal(1, c.Status); Assert.Equal("buyer'1", c.UsedUser); });

            // Only one unused card is left, so asking for 5 still returns true with that card, and
            // remaining is 1 − 5 = -4.
            Assert.True(new ChargeCard().GetTopUnUsedChargeCard(product.Id, 5, out cards, out remaining));
            Assert.Equal("N2021", cards.Single().CardNo);
            Assert.Equal(-4, remaining);
            // Mixing a used id with an unused one fails, and the unused card is not taken, since
            // the next call can still mark it alone.
            Assert.False(ChargeCard.UpdateUsed("buyer2", order, new List<int> { cards[0].Id, used[0].Id }));
            Assert.True(ChargeCard.UpdateUsed("buyer", order, new List<int> { cards[0].Id }));
            // With no unused cards, a request for 1 fails with remaining 0 − 1 = -1. A request for
            // 0 fails too.
            Assert.False(new ChargeCard().GetTopUnUsedChargeCard(product.Id, 1, out cards, out remaining));
            Assert.Equal(-1, remaining);
            Assert.False(new ChargeCard().GetTopUnUsedChargeCard(product.Id, 0, out cards, out remaining));
            // An unknown order gives false and an empty list rather than null.
            Assert.False(new ChargeCard().Load(Unique("none"), out used));
            Assert.Empty(used);
        }

        [Fact]
        public void CardSaveLoadDeleteListAndMessageText()
        {
            Product product = StoredProduct(1);
            var card = new ChargeCard();
            // ProduceCardNo gives at least 21 digits and differs between two calls.
            // ProduceCardPassword gives 10 letters or digits.
            string number = card.ProduceCardNo();
            Assert.Matches("^[0-9]{21,}$", number);
            Assert.NotEqual(number, card.ProduceCardNo());
            string password = card.ProduceCardPassword();
            Assert.Matches("^[a-zA-Z0-9]{10}$", password);

            // Saving a new card returns 0, while saving the loaded card returns its Id.
            Assert.Equal(0, new ChargeCard { ProductId = product.Id, CardNo = number, CardPassword = password, AddTime = DateTime.Now }.Save());
            var loaded = new ChargeCard();
            Assert.True(loaded.Load(product.Id, number));
            Assert.Equal(password, loaded.CardPassword);
            loaded.CardPassword = "changed";
            Assert.Equal(loaded.Id, loaded.Save());
            var byId = new ChargeCard { Id = loaded.Id };
            Assert.True(byId.Load());
            Assert.Equal("changed", byId.CardPassword);

            int count = 0;
            DataTable table = card.GetList(Where("CardNo", number), null, 0, 0, ref count, "ChargeCardList");
            Assert.Equal(1, count);
            card.ProcessDataTableAdapt2UIList(table, "ChargeCardList");
            // A freshly saved card lists with the 未使用 status description.
            Assert.Equal("未使用", table.Rows[0]["Status_Desc"]);

            // ToStr joins cards with the separator. A single card is written without a number, two
            // or more are numbered from 1, and an empty list gives an empty string.
            Assert.Equal("", new List<ChargeCard>().ToStr(";"));
            Assert.Equal("卡号：" + number + "卡密：changed", new List<ChargeCard> { byId }.ToStr(";"));
            Assert.Equal("卡号1：a卡密1：x;卡号2：b卡密2：y",
                new List<ChargeCard> { new ChargeCard { CardNo = "a", CardPassword = "x" }, new ChargeCard { CardNo = "b", CardPassword = "y" } }.ToStr(";"));

            Assert.True(card.Delete(byId.Id));
            Assert.False(new ChargeCard().Load(byId.Id));
            // A second card is added so that the list form of Delete removes more than one row.
            new ChargeCard { ProductId = product.Id, CardNo = "x1" }.Save();
            Assert.True(card.Delete(CardsOf(product.Id).Select(c => c.Id).ToList()));
            Assert.Empty(CardsOf(product.Id));
            Assert.False(card.Delete(new List<int>()));
        }
    }
}
