/*
 * Tests e-mail sending and its log rows against the local SMTP server fixture. SmtpServer starts
 * once for the class: it makes a certificate with openssl, trusts only that certificate, launches
 * the Python server and polls port 25 until it accepts a connection. The tests send through Email,
 * read delivered messages from the maildir, and find each matching EmailInform row by its unique
 * subject.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using PRIDEZO.Common.Inform;
using PRIDEZO.Common.Inform.DBEntity;
using PRIDEZO.Entity;
using Xunit;

namespace PRIDEZO.Tests
{
    /// <summary>
    /// A real SMTP server on 127.0.0.1:25 (smtp_server.py on Debian's python3-aiosmtpd) that requires STARTTLS
    /// and the login shop/secret, and keeps every message in a maildir. Its certificate is made here, and this
    /// test process alone trusts it.
    /// </summary>
    public sealed class SmtpServer : IDisposable
    {
        /// <summary>
        /// A fresh folder per fixture, so messages from other runs are never matched; the
        /// certificate and key files sit beside it under the same name.
        /// </summary>
        public readonly string MailDir = Path.Combine(Path.GetTempPath(), "smtp-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public SmtpServer()
        {
            string cert = MailDir + ".crt", key = MailDir + ".key";
            // openssl writes a self-signed certificate valid for one day, naming the loopback IP
            // both as common name and as an IP subject alternative name, which hostname checks
            // against an IP need; WaitForExit makes sure both files exist before they are read.
            Process.Start(new ProcessStartInfo("openssl", "req -x509 -newkey rsa:2048 -nodes -days 1 -subj /CN=127.0.0.1 -addext subjectAltName=IP:127.0.0.1 -keyout " + key + " -out " + cert)
                { UseShellExecute = false, RedirectStandardError = true }).WaitForExit();
            var trusted = new X509Certificate2(cert);
            // The callback is process-wide, so every TLS connection in this test run accepts
            // exactly this certificate and no other.
            ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => trusted.Equals(certificate);
            process = Process.Start(new ProcessStartInfo("/usr/bin/python3", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "smtp_server.py") + " " + MailDir + " " + cert + " " + key) { UseShellExecute = false });
            // Up to 100 tries 100 ms apart, about ten seconds, before giving up; if the server
            // process exits early the constructor fails at once instead.
            for (int i = 0; i < 100; i++)
            {
                if (process.HasExited)
                {
                    throw new InvalidOperationException("the SMTP server did not start (is port 25 free?)");
                }
                try
                {
                    using (new TcpClient("127.0.0.1", 25)) { return; }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("the SMTP server did not answer");
        }

        public string MessageWith(string text)
        {
            // Reads every file in the maildir's new folder; SingleOrDefault gives null when no
            // message has the text and throws when more than one does.
            return Directory.GetFiles(Path.Combine(MailDir, "new")).Select(File.ReadAllText).SingleOrDefault(m => m.Contains(text));
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
        }
    }

    public class EmailTests : IClassFixture<SmtpServer>
    {
        private readonly SmtpServer server;

        public EmailTests(SmtpServer server)
        {
            this.server = server;
        }

        private static EmailArgs Args(string serverUrl, string subject)
        {
            // Two To receivers, one Cc and one Bcc, so the tests can check how each list reaches
            // the message and the log row.
            return new EmailArgs
            {
                ServerUrl = serverUrl,
                SenderEmail = "shop@example.com",
                SenderName = "Shop",
                SenderUserLoginName = "shop",
                SenderUserPassword = "secret",
                Receiver = new List<InformReceiver> { new EmailReceiver("a@example.com", "A"), new EmailReceiver("b@example.com", "B") },
                CCReceiver = new List<EmailReceiver> { new EmailReceiver("c@example.com", "C") },
                BCCReceiver = new List<EmailReceiver> { new EmailReceiver("d@example.com", "D") },
                Subject = subject,
                Content = "<b>Card 123</b>",
            };
        }

        private static EmailInform RowWithSubject(string subject)
        {
            int count = 0;
            var filter = new List<EntityBase.Filter> { new EntityBase.Filter { FilterParam1 = "Subject", FilterParam2 = "='", FilterParam3 = subject, FilterParam4 = "'" } };
            var table = new EmailInform().GetList(filter, null, 0, 0, ref count, "EmailInformList");
            // Subjects carry a GUID, so exactly one row is expected; the row is then loaded again
            // by Id to get the full entity.
            Assert.Equal(1, count);
            var row = new EmailInform();
            Assert.True(row.Load(int.Parse(table.Rows[0]["Id"].ToString())));
            return row;
        }

        [Fact]
        public void SendAndSaveDeliversEverythingAndLogsStatusOne()
        {
            string subject = "Your cards " + Guid.NewGuid();
            string file = Path.Combine(Path.GetTempPath(), "cards-" + Guid.NewGuid() + ".txt");
            File.WriteAllText(file, "attached cards");
            EmailArgs args = Args("127.0.0.1", subject);
            args.Attachments = new List<EmailAttachment> { new EmailAttachment(file) };

            Assert.True(new Email().SendAndSave(args, 7, true));

            string message = server.MessageWith(subject);
            Assert.NotNull(message);
            Assert.Contains("To: \"A\" <a@example.com>, \"B\" <b@example.com>", message);
            Assert.Contains("Cc: \"C\" <c@example.com>", message);
            // This header lists every envelope recipient, so it is where the test checks that the
            // Bcc address was sent to.
            Assert.Contains("X-RcptTo: a@example.com, b@example.com, c@example.com, d@example.com", message);
            Assert.Contains("Subject: " + subject, message);
            Assert.Contains("text/html", message);
            Assert.Contains("<b>Card 123</b>", message);
            Assert.Contains("filename=" + Path.GetFileName(file), message);
            Assert.Contains(Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes("attached cards")), message);

            EmailInform row = RowWithSubject(subject);
            // A delivered message's row must hold Email.InformValue as its status, the same value
            // a threaded send shows before its outcome is known.
            Assert.Equal(Email.InformValue, row.Status);
            Assert.Equal(7, row.AccountId);
            // Receivers are stored joined by semicolons, with Cc and Bcc each in their own column.
            Assert.Equal("a@example.com;b@example.com", row.Receiver);
            Assert.Equal("c@example.com", row.CCTo);
            Assert.Equal("d@example.com", row.BCCTo);
            Assert.Equal("<b>Card 123</b>", row.Content);
        }

        [Fact]
        public void FailedSendIsLoggedWithStatusZeroAndTheError()
        {
            string subject = "Unsent " + Guid.NewGuid();
            var email = new Email();
            // The fixture listens only on its own loopback address, so sending to another one is
            // expected to fail; Send returns false, and SendAndSave still saves a row, with status
            // 0 and the error text in Remark.
            Assert.False(email.Send(Args("127.0.0.2", subject), true));
            Assert.False(email.SendAndSave(Args("127.0.0.2", subject), 7, true));

            EmailInform row = RowWithSubject(subject);
            Assert.Equal(0, row.Status);
            Assert.Contains("发送邮件出现异常", row.Remark);
            Assert.Contains(subject, row.Remark);

            EmailArgs malformed = Args("127.0.0.1", "Malformed " + subject);
            // An address that cannot be parsed also makes the send fail, and that send is logged
            // with status 0 as well.
            malformed.Receiver.Add(new EmailReceiver("not an address", "X"));
            Assert.False(email.SendAndSave(malformed, 7, true));
            Assert.Equal(0, RowWithSubject("Malformed " + subject).Status);
        }

        [Fact]
        public void FailedThreadedSendsSetTheirOwnRowsToStatusZero()
        {
            string subject = "Threaded " + Guid.NewGuid();
            var email = new Email();
            // With the last argument false, SendAndSave is expected to return true at once and
            // send on another thread, later setting that row's status to 0 when the send fails.
            Assert.True(email.SendAndSave(Args("127.0.0.2", subject), 7, false));
            Assert.True(email.SendAndSave(Args("127.0.0.2", "Second " + subject), 7, false));
            Assert.Equal(Email.InformValue, RowWithSubject(subject).Status);

            foreach (string s in new[] { subject, "Second " + subject })
            {
                EmailInform row = null;
                // Polls each row up to 100 times 200 ms apart, about 20 seconds, until its status
                // turns 0; two sends at once check that each thread updates its own row.
                for (int i = 0; i < 100 && (row == null || row.Status != 0); i++)
                {
                    Thread.Sleep(200);
                    row = RowWithSubject(s);
                }
                Assert.Equal(0, row.Status);
                Assert.Contains(s, row.Remark);
            }
        }

        [Fact]
        public void ReceiverStrings()
        {
            var email = new Email();
            List<EmailReceiver> receivers = EmailReceiver.ListInformReceiver2ListEmailReceiver(
                new List<InformReceiver> { new InformReceiver("a@example.com", "A"), new InformReceiver("b@example.com", "B") });
            Assert.Equal("b@example.com", receivers[1].Receiver);
            Assert.Equal("B", receivers[1].ReceiverName);
            Assert.Empty(EmailReceiver.ListInformReceiver2ListEmailReceiver(null));
            Assert.Equal("a@example.com;b@example.com", email.EmailReceiversToString(receivers));
            Assert.Equal(string.Empty, email.EmailReceiversToString(new List<EmailReceiver>()));
            // The expected string puts the To addresses joined by ';' first, then Cc and then Bcc,
            // separated by '|'.
            Assert.Equal("a@example.com;b@example.com|c@example.com|d@example.com", email.EmailArgsReceiversToString(Args("127.0.0.1", "s")));
        }

        [Fact]
        public void EmailLogRowsLoadListAndDelete()
        {
            string subject = "Saved " + Guid.NewGuid();
            Assert.True(new Email().Save(new EInformLog { AccountId = 3, Receiver = "o'neil@example.com", Subject = subject, Status = 1, AddTime = DateTime.Now }));
            EmailInform row = RowWithSubject(subject);
            Assert.Equal("o'neil@example.com", row.Receiver);
            Assert.True(row.Delete(row.Id));
            Assert.False(new EmailInform().Load(row.Id));

            Assert.Equal(new List<string> { "a.b@example.com", "c_d@mail.example.cn" },
                EmailInform.GetEmailsFromText("buyer a.b@example.com, and c_d@mail.example.cn today"));
            Assert.Empty(EmailInform.GetEmailsFromText(null));
        }
    }
}
