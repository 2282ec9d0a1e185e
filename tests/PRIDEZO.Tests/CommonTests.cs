/*
 * Checks the PRIDEZO.Common helpers against files in the Config folder beside the test binaries:
 * the database password kept in Config.dat, object files, the paths and connection strings Config
 * builds, both ciphers' round trips, the log file, and the extension methods with their empty
 * inputs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PRIDEZO.Common;
using PRIDEZO.Common.Inform;
using Xunit;

namespace PRIDEZO.Tests
{
    public class CommonTests
    {
        private static readonly string ConfigFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config");

        [Fact]
        public void DBPasswordRoundTripsThroughConfigDat()
        {
            // Setting twice shows SetDBPassword succeeds whether or not Config.dat already exists;
            // the password read back is 16 characters from Const.Varchar and is the same on every
            // read.
            Assert.True(Config.SetDBPassword());
            Assert.True(File.Exists(Path.Combine(ConfigFolder, "Config.dat")));
            string password = Config.GetDBPassword();
            Assert.Equal(16, password.Length);
            Assert.All(password, c => Assert.Contains(c, Const.Varchar));
            Assert.Equal(password, Config.GetDBPassword());
            Assert.True(Config.SetDBPassword());
        }

        [Fact]
        public void SaveObjectThenReadObject()
        {
            var value = new Dictionary<string, int> { { "a", 1 }, { "b", 2 } };
            Config.SaveObject(value, "object.dat");
            Assert.Equal(value, Config.ReadObject("object.dat"));
        }

        [Fact]
        public void PathsNameTheProgramFolderAndItsDatabases()
        {
            string folder = Config.GetCurrentDirectoryPath();
            Assert.StartsWith(AppDomain.CurrentDomain.BaseDirectory, folder);
            // The paths are expected to use backslashes on every platform; SQLiteAccess turns them
            // into the local separator before opening the database.
            Assert.EndsWith("\\", folder);
            Assert.Equal(folder + "Config\\", Config.GetConfigDirectoryPath());
            Assert.Equal("Data Source=" + folder + "Config\\data\\db.s3db;Version=3;", Config.GetConnectionString());
            Assert.Equal("Data Source=" + folder + "Config\\data\\Log.s3db;Version=3;", Config.GetLogConnectionString());
        }

        [Fact]
        public void CommonCryptoRoundTrip()
        {
            string text = "卡号 a+b/c=d?e_f-g.h*i! ~~~???";
            string encoded = CommonCrypto.Encode(text);
            Assert.StartsWith("KUAIFAENCODE001", encoded);
            // The encoded text must begin with the fixed prefix and contain no +, / or =, although
            // the plain text holds each of them.
            Assert.DoesNotContain("+", encoded);
            Assert.DoesNotContain("/", encoded);
            Assert.DoesNotContain("=", encoded);
            Assert.Equal(text, CommonCrypto.Decode(encoded));
        }

        [Fact]
        public void TripleDESRoundTripInStringAndByteForms()
        {
            string text = "密码 Secret-123!";
            string cipher = TripleDESCrypto.EncryptText(text);
            Assert.NotEqual(text, cipher);
            Assert.Equal(text, TripleDESCrypto.DecryptText(cipher));

            byte[] key = Encoding.UTF8.GetBytes("0123456789abcdefABCDEFGH");
            byte[] iv = Encoding.UTF8.GetBytes("12345678");
            byte[] bytes = TripleDESCrypto.EncryptText(text, key, iv);
            // Trailing NUL characters are trimmed before comparing, so padding left by the
            // byte-array decryption does not fail the test.
            Assert.Equal(text, TripleDESCrypto.DecryptText(bytes, key, iv).TrimEnd('\0'));
        }

        [Fact]
        public void WriteLogLeavesReadableLines()
        {
            string marker = Guid.NewGuid().ToString();
            Log.WriteLog("plain " + marker);
            Log.WriteLog(new InvalidOperationException("boom " + marker), "failed " + marker);
            string log = File.ReadAllText(Path.Combine(ConfigFolder, "Log.txt"));
            Assert.Contains("plain " + marker, log);
            // The exception overload must write both the caller's message and the exception's own
            // message into the log.
            Assert.Contains("failed " + marker, log);
            Assert.Contains("boom " + marker, log);
        }

        [Fact]
        public void ExtensionHelpersAndTheirEmptyCases()
        {
            Assert.Equal("1,2,3", new List<int> { 1, 2, 3 }.ToString(','));
            Assert.Equal("a; b", new List<string> { "a", "b" }.ToString("; "));
            Assert.Equal(string.Empty, new List<int>().ToString(','));
            // A null list gives an empty string rather than throwing.
            Assert.Equal(string.Empty, ((List<int>)null).ToString(","));

            Assert.Equal(42, "42".ToInt());
            // ToInt is expected to give int.MinValue for text that is not a number, and GetMax
            // gives int.MinValue for an empty list.
            Assert.Equal(int.MinValue, "4x2".ToInt());

            Assert.Equal("x;y", Extension.ListToString(new List<string> { "x", "y" }, ";"));
            Assert.Equal(string.Empty, Extension.ListToString<string>(null, ";"));

            Assert.Equal(9, Extension.GetMax<int>(new List<int> { 3, 9, -1 }));
            Assert.Equal(int.MinValue, Extension.GetMax<int>(new List<int>()));

            var receivers = new List<InformReceiver> { new InformReceiver("a@b.c", "A"), new EmailReceiver("d@e.f", "D") };
            // Each receiver is written as its address and name, and receivers are joined by the
            // separator; an EmailReceiver prints the same way as a plain InformReceiver.
            Assert.Equal("Receiver:a@b.c ; ReceiverName:A|Receiver:d@e.f ; ReceiverName:D",
                Extension.InformReceiverToString<InformReceiver>(receivers, "|"));

            Assert.Equal("smtp.qq.com", Const.SMTPServers["qq.com"]);
            Assert.Equal(new DateTime(1900, 1, 1), Const.DateTimeDefaultValue);
        }
    }
}
