/*
 * Loads and saves the user's settings as a simple ini file. The constructor reads the file once,
 * if it exists, through ReadIni and Get, filling its own properties and the AppSetting passed in.
 * SaveSettingFile rebuilds every section from the current values and overwrites the whole file
 * through WriteIni. ReadIni and WriteIni are shared with the template accessor, so the format
 * rules here apply to both files.
 */
namespace CalviVel.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    /// <summary>
    /// The user's settings (Global.AppSetting): the admin activation code in four parts, the
    /// operation sound, the chosen template and the UI culture.
    /// </summary>
    public class AppSetting
    {
        public string Admin1 { get; set; }

        public string Admin2 { get; set; }

        public string Admin3 { get; set; }

        public string Admin4 { get; set; }

        public bool IsSoundPlay { get; set; }

        public int CurrentTemplate { get; set; }

        /// <summary>
        /// Defaults to the UI culture at the time the AppSetting is created, and keeps that value
        /// when the file names no culture.
        /// </summary>
        public CultureInfo CurrentCulture { get; set; } = CultureInfo.CurrentUICulture;
    }

    /// <summary>
    /// The setting file (an .ini beside the program, Global.SerializeIniAccessor): the language
    /// index chosen on first start (-1 until then), the toolbar alignment, the chosen server and
    /// the AppSetting values. It is read when the accessor is made; SaveSettingFile writes it all.
    /// </summary>
    public class SerializeIniAccessor
    {
        private const string SettingSection = "Setting";
        private const string AppSettingSection = "AppSetting";
        private const string ServersSection = "Servers";

        private readonly string path;

        public SerializeIniAccessor(string path, AppSetting appSetting)
        {
            this.path = path;
            this.AppSetting = appSetting;
            // Without a file nothing is read: the property defaults stay, and the AppSetting
            // passed in is left as it was.
            if (File.Exists(path))
            {
                var ini = ReadIni(path);
                // A missing key gives -1, while a value that is not an integer makes int.Parse
                // throw, so the constructor fails.
                this.DefaultLanguageIdx = int.Parse(Get(ini, SettingSection, "DefaultLanguageIdx") ?? "-1", CultureInfo.InvariantCulture);
                // Only the exact text True counts, matching what bool.ToString writes on save;
                // true in lower case reads as false.
                this.IsLeftAlignment = Get(ini, SettingSection, "IsLeftAlignment") == bool.TrueString;
                this.ServerID = Get(ini, SettingSection, "ServerID");
                appSetting.Admin1 = Get(ini, AppSettingSection, "Admin1");
                appSetting.Admin2 = Get(ini, AppSettingSection, "Admin2");
                appSetting.Admin3 = Get(ini, AppSettingSection, "Admin3");
                appSetting.Admin4 = Get(ini, AppSettingSection, "Admin4");
                appSetting.IsSoundPlay = Get(ini, AppSettingSection, "IsSoundPlay") == bool.TrueString;
                appSetting.CurrentTemplate = int.Parse(Get(ini, AppSettingSection, "CurrentTemplate") ?? "0", CultureInfo.InvariantCulture);
                var culture = Get(ini, AppSettingSection, "CurrentCulture");
                if (culture != null)
                {
                    // A name that is not a known culture makes the CultureInfo constructor throw
                    // here.
                    appSetting.CurrentCulture = new CultureInfo(culture);
                }
                Dictionary<string, string> servers;
                // When a file is present, a missing [Servers] section leaves an empty list,
                // replacing the one-entry default set by the property initializer.
                this.Servers = ini.TryGetValue(ServersSection, out servers) ? servers.ToList() : new List<KeyValuePair<string, string>>();
            }
        }

        /// <summary>
        /// The meeting servers to choose from ([Servers]: name=ID); a new file lists this machine.
        /// </summary>
        public List<KeyValuePair<string, string>> Servers { get; private set; } = new List<KeyValuePair<string, string>>
        {
            new KeyValuePair<string, string>("本机", "127.0.0.1"),
        };

        public AppSetting AppSetting { get; private set; }

        public int DefaultLanguageIdx { get; set; } = -1;

        public bool IsLeftAlignment { get; set; }

        public string ServerID { get; set; }

        public void SaveSettingFile()
        {
            // Every value is written out, not merged with the file's existing contents. Null
            // values, such as an unset ServerID, are dropped by WriteIni, and two servers with the
            // same name make ToDictionary throw.
            var ini = new Dictionary<string, Dictionary<string, string>>
            {
                [SettingSection] = new Dictionary<string, string>
                {
                    ["DefaultLanguageIdx"] = this.DefaultLanguageIdx.ToString(CultureInfo.InvariantCulture),
                    ["IsLeftAlignment"] = this.IsLeftAlignment.ToString(),
                    ["ServerID"] = this.ServerID,
                },
                [AppSettingSection] = new Dictionary<string, string>
                {
                    ["Admin1"] = this.AppSetting.Admin1,
                    ["Admin2"] = this.AppSetting.Admin2,
                    ["Admin3"] = this.AppSetting.Admin3,
                    ["Admin4"] = this.AppSetting.Admin4,
                    ["IsSoundPlay"] = this.AppSetting.IsSoundPlay.ToString(),
                    ["CurrentTemplate"] = this.AppSetting.CurrentTemplate.ToString(CultureInfo.InvariantCulture),
                    ["CurrentCulture"] = this.AppSetting.CurrentCulture?.Name,
                },
                [ServersSection] = this.Servers.ToDictionary(p => p.Key, p => p.Value),
            };
            WriteIni(this.path, ini);
        }

        #region ini file

        /// <summary>Sections of "key=value" lines; a key without a value (null) is not written.</summary>
        internal static void WriteIni(string path, Dictionary<string, Dictionary<string, string>> ini)
        {
            var lines = new List<string>();
            foreach (var section in ini)
            {
                // Each section is a header line followed by its key=value lines, and an empty
                // section still gets its header.
                lines.Add("[" + section.Key + "]");
                lines.AddRange(section.Value.Where(p => p.Value != null).Select(p => p.Key + "=" + p.Value));
            }
            File.WriteAllLines(path, lines);
        }

        internal static Dictionary<string, Dictionary<string, string>> ReadIni(string path)
        {
            // Section and key names are matched without regard to case, so Get finds [setting] or
            // serverid with any casing.
            var ini = new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);
            Dictionary<string, string> section = null;
            // Lines before the first header, and lines without an equals sign, are skipped.
            foreach (var raw in File.ReadAllLines(path))
            {
                var line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // A repeated header starts a fresh dictionary that replaces the earlier
                    // section, dropping its keys.
                    ini[line.Substring(1, line.Length - 2)] = section;
                }
                else if (section != null && line.Contains("="))
                {
                    var at = line.IndexOf('=');
                    // The line is split at the first equals sign and both sides are trimmed: "
                    // Admin1 = ab=c " gives key Admin1 and value ab=c. A repeated key keeps its
                    // last value.
                    section[line.Substring(0, at).Trim()] = line.Substring(at + 1).Trim();
                }
            }
            return ini;
        }

        internal static string Get(Dictionary<string, Dictionary<string, string>> ini, string section, string key)
        {
            Dictionary<string, string> values;
            string value;
            // Returns null when the section or key is absent, and callers pick their own defaults
            // with ??.
            return ini.TryGetValue(section, out values) && values.TryGetValue(key, out value) ? value : null;
        }

        #endregion
    }
}
