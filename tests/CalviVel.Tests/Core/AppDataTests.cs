/*
 * Checks that AppData writes its accounts and recent files to AppData.dat in the program's base
 * directory and reads them back through a fresh instance. Dispose deletes that file after each
 * test, so one test's data never reaches the next. The first test saves two accounts and a recent
 * file, then reloads them. It checks the current account, that each password is kept only as the
 * fourth argument asked, and that the password text never appears in the file as written. The
 * second test expects plain JSON to be refused.
 */
using System;
using System.IO;
using System.Linq;
using global::CalviVel.Data;
using Xunit;

namespace CalviVel.Tests.Core
{
    // AppData keeps the accounts and recent files in an encrypted file beside the program.
    public class AppDataTests : IDisposable
    {
        private static readonly string DataFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppData.dat");

        public void Dispose()
        {
            File.Delete(DataFile);
        }

        [Fact]
        public void SavedAccountsAndRecentFilesLoadAgain()
        {
            var data = new AppData();
            data.Init();
            var accounts = new AppData.AccountManager(data);
            // The account added with true keeps its password after loading; the one added with
            // false loads with a null password.
            accounts.AddAccount("13800000001", "remembered-pwd", null, true);
            accounts.AddAccount("13800000002", "forgotten-pwd", null, false);
            data.Constants.RecentFiles.Add(new AppData.Constant.RecentFile { FileName = "board.vpd", Date = "2020-01-01" });
            Assert.True(data.Save());

            var loaded = new AppData();
            Assert.True(loaded.Load());
            var manager = new AppData.AccountManager(loaded);
            // The account added last, 13800000002, becomes the current account after loading.
            manager.LoadCurrentAccount();
            Assert.Equal("13800000002", manager.CurrentAccount.Mobile);
            Assert.Null(manager.CurrentAccount.Password);
            Assert.Equal("remembered-pwd", manager.GetAccount("13800000001").Password);
            Assert.Equal("board.vpd", loaded.Constants.RecentFiles.Single().FileName);
            Assert.DoesNotContain("remembered-pwd", File.ReadAllText(DataFile));
        }

        [Fact]
        public void AFileItCannotDecryptLoadsNothing()
        {
            // The file is written as plain JSON, not encrypted, so Load returns false and leaves
            // CurrentAccountName null.
            File.WriteAllText(DataFile, "{\"CurrentAccountName\":\"plain\"}");

            var data = new AppData();
            Assert.False(data.Load());
            Assert.Null(data.CurrentAccountName);
        }
    }
}
