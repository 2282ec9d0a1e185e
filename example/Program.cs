/*
 * Walks one sale end to end against the database and an SMTP host named by the first argument,
 * falling back to the local machine. It stores an account and its sender mailbox, a product and
 * three generated cards. It then takes two cards, marks them used, mails their text to a buyer,
 * logs the send and lists the logged e-mails. Each step prints its result, and later steps use the
 * Ids that Save set on the entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIDEZO.Common;
using PRIDEZO.Common.Inform;
using PRIDEZO.Entity;

// The main flow of the two libraries, as a caller would run it.
// Usage: mono Example.exe SMTP-HOST
class Program
{
    static void Main(string[] args)
    {
        string smtpHost = args.Length > 0 ? args[0] : "127.0.0.1";

        var account = new Account { AccountName = "demo-shop", AddTime = DateTime.Now };
        // Save runs before the sender fields are set, so SaveInformEmail then writes them to the
        // row Save created, found through account.Id.
        Console.WriteLine("Account saved, Id " + account.Save());
        account.Inform_SenderEmail = "shop@example.com";
        account.Inform_SenderName = "Demo shop";
        account.Inform_SenderUserLoginName = "shop";
        account.Inform_SenderUserPassword = "secret";
        account.Inform_SenderSMTPServerUrl = smtpHost;
        Console.WriteLine("Sender mailbox saved: " + account.SaveInformEmail(false));

        var product = new Product { AccountId = account.Id, ProductName = "Card", ProductFullName = "Game card 100", AddTime = DateTime.Now };
        Console.WriteLine("Product saved, Id " + product.Save());

        var card = new ChargeCard();
        string cards = string.Join("\n", Enumerable.Range(0, 3).Select(i => card.ProduceCardNo() + "," + card.ProduceCardPassword()));
        // Each line is number, comma, password, matching the ',' separator passed to Add.
        Console.WriteLine("Three cards imported: " + card.Add(product.Id, cards, ',', true));

        List<ChargeCard> taken;
        int left;
        card.GetTopUnUsedChargeCard(product.Id, 2, out taken, out left);
        Console.WriteLine("Took " + taken.Count + " cards, " + left + " left");
        Console.WriteLine("Marked used: " + ChargeCard.UpdateUsed("buyer", "order-1", taken.Select(c => c.Id).ToList()));

        // The taken cards become one text joined with HTML line breaks, which the e-mail Content
        // then carries.
        string text = taken.ToStr("<br/>");
        Console.WriteLine("Buyer's text: " + text);

        var email = new Email();
        email.SendAndSave(new EmailArgs
        {
            ServerUrl = account.Inform_SenderSMTPServerUrl,
            SenderEmail = account.Inform_SenderEmail,
            SenderName = account.Inform_SenderName,
            SenderUserLoginName = account.Inform_SenderUserLoginName,
            SenderUserPassword = account.Inform_SenderUserPassword,
            Receiver = new List<InformReceiver> { new EmailReceiver("buyer@example.com", "Buyer") },
            Subject = "Your cards for order-1",
            Content = text,
        }, account.Id, true);

        int count = 0;
        var inform = new EmailInform();
        foreach (EmailInform row in inform.DataTableToEntity(inform.GetList(null, null, 0, 0, ref count, "EmailInformList")))
        {
            Console.WriteLine(string.Format("E-mail {0} to {1}: \"{2}\", status {3} {4}", row.Id, row.Receiver, row.Subject, row.Status, row.Remark));
        }

        Console.WriteLine("CheckRegisterCode(\"AAAA\"): " + Register.CheckRegisterCode("AAAA"));
    }
}
