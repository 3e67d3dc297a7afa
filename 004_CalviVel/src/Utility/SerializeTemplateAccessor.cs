namespace CalviVel.Utility
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;

    /// <summary>A board template (Global.Templates): the meeting/board mode it starts in.</summary>
    public class TemplateInfo
    {
        /// <summary>A CalviVel.Service.EMeetingBoardType value.</summary>
        public int BoardType { get; set; }
    }

    /// <summary>
    /// The template file (an .ini beside the program, Global.SerializeTemplateAccessor): one
    /// section per template with its board type. The templates are read when the accessor is
    /// made (one Library template when there is no file); SaveTemplateState writes them back.
    /// </summary>
    public class SerializeTemplateAccessor
    {
        private readonly string path;

        public SerializeTemplateAccessor(string path)
        {
            this.path = path;
            this.Templates = new List<TemplateInfo>();
            if (File.Exists(path))
            {
                foreach (var section in SerializeIniAccessor.ReadIni(path).Values)
                {
                    string boardType;
                    section.TryGetValue("BoardType", out boardType);
                    this.Templates.Add(new TemplateInfo { BoardType = int.Parse(boardType ?? "0", CultureInfo.InvariantCulture) });
                }
            }
            else
            {
                this.Templates.Add(new TemplateInfo { BoardType = (int)CalviVel.Service.EMeetingBoardType.Library });
            }
        }

        public List<TemplateInfo> Templates { get; private set; }

        public void SaveTemplateState()
        {
            var ini = new Dictionary<string, Dictionary<string, string>>();
            for (int i = 0; i < this.Templates.Count; i++)
            {
                ini["Template" + i] = new Dictionary<string, string>
                {
                    ["BoardType"] = this.Templates[i].BoardType.ToString(CultureInfo.InvariantCulture),
                };
            }
            SerializeIniAccessor.WriteIni(this.path, ini);
        }
    }
}
