/*
 * Round-trips the menu's two ini files through their accessors in a fresh temporary folder for
 * each test: values set on one accessor and saved are read back by a second accessor built over
 * the same path. xunit makes a new instance for every test, so the constructor and Dispose give
 * each test its own empty folder and then remove it with its contents.
 */
using System;
using System.Globalization;
using System.IO;
using global::CalviVel.Utility;
using Xunit;

namespace CalviVel.Tests.Menu
{
    // The menu's setting file (Setting.ini) and template file (Template.ini) are real files.
    public class SettingFilesTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps repeated or parallel runs from sharing files.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "menu-" + Guid.NewGuid().ToString("N"));

        public SettingFilesTests()
        {
            Directory.CreateDirectory(this.folder);
        }

        public void Dispose()
        {
            Directory.Delete(this.folder, true);
        }

        [Fact]
        public void TheSettingFileKeepsWhatWasSaved()
        {
            var path = Path.Combine(this.folder, "Setting.ini");
            // No file exists at the path yet, so the accessor starts from defaults.
            var first = new SerializeIniAccessor(path, new AppSetting());
            Assert.Equal(-1, first.DefaultLanguageIdx);   // no language chosen yet: the menu picks one
            first.DefaultLanguageIdx = 3;
            first.IsLeftAlignment = true;
            first.ServerID = "127.0.0.1";
            first.AppSetting.Admin1 = "ab";
            first.AppSetting.Admin4 = "gh";
            first.AppSetting.IsSoundPlay = true;
            first.AppSetting.CurrentTemplate = 2;
            first.AppSetting.CurrentCulture = new CultureInfo("ja-JP");
            first.SaveSettingFile();

            var setting = new AppSetting();
            // The second accessor fills the AppSetting it is given, which is why the asserts below
            // read setting directly.
            var again = new SerializeIniAccessor(path, setting);
            Assert.Equal(3, again.DefaultLanguageIdx);
            Assert.True(again.IsLeftAlignment);
            Assert.Equal("127.0.0.1", again.ServerID);
            // Admin2 and Admin3 were never set and come back null rather than empty.
            Assert.Equal(new[] { "ab", null, null, "gh" }, new[] { setting.Admin1, setting.Admin2, setting.Admin3, setting.Admin4 });
            Assert.True(setting.IsSoundPlay);
            Assert.Equal(2, setting.CurrentTemplate);
            Assert.Equal("ja-JP", setting.CurrentCulture.Name);
            // Setting ServerID alone yields exactly one entry in Servers, and its value is that
            // address.
            Assert.Equal("127.0.0.1", Assert.Single(again.Servers).Value);
        }

        [Fact]
        public void TheTemplateFileKeepsEachTemplatesBoardType()
        {
            var path = Path.Combine(this.folder, "Template.ini");
            // With no file at the path, the accessor starts with a single template of Library
            // type.
            var first = new SerializeTemplateAccessor(path);
            Assert.Equal((int)global::CalviVel.Service.EMeetingBoardType.Library, Assert.Single(first.Templates).BoardType);
            first.Templates[0].BoardType = (int)global::CalviVel.Service.EMeetingBoardType.ClassOnline;
            first.Templates.Add(new TemplateInfo { BoardType = (int)global::CalviVel.Service.EMeetingBoardType.Online });
            first.SaveTemplateState();

            var again = new SerializeTemplateAccessor(path);
            // 3 and 1 are the int values of ClassOnline and Online. ConvertAll keeps list order,
            // so this checks both the changed first template and the appended one, in order.
            Assert.Equal(new[] { 3, 1 }, again.Templates.ConvertAll(t => t.BoardType));
        }
    }
}
