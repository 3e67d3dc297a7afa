namespace VPCommonTool
{
    using System.Configuration;

    /// <summary>
    /// 公共设置：the process's settings: the language, the application name and the settings
    /// schema, read and written by path ("/Server/SelectedLanguage",
    /// "/add[Item.key='language_name']/Item.value").
    /// </summary>
    public class PublicSettings
    {
        private static readonly PublicSettings context = new PublicSettings();

        private Schema schema;

        public static PublicSettings Context
        {
            get { return context; }
        }

        public string Lang { get; set; } = "zh-CN";

        public string AppName { get; set; }

        /// <summary>The schema settings are kept in; a bare one until bootstrap gives another.</summary>
        public Schema Schema
        {
            get { return this.schema ?? (this.schema = new Schema()); }
        }

        /// <summary>Writes a value, creating the addressed entry when it is missing.</summary>
        public void Set(string path, object value)
        {
            this.Schema.Set(path, value);
        }

        /// <summary>Reads a value through its late binder; null when the entry is missing.</summary>
        public object Get(string path)
        {
            return this.Schema.Get(path, new DataContexte(this.Schema));
        }

        /// <summary>
        /// 载入配置文件：takes the schema and loads the appSettings of the program's configuration
        /// file into its "add" items, over the defaults set before.
        /// </summary>
        public void bootstrap(Schema schema)
        {
            this.schema = schema;
            var settings = ConfigurationManager.AppSettings;
            foreach (string key in settings.AllKeys)
                schema.SetItem("add", key, "Item.value", settings[key]);
        }
    }

    /// <summary>Settings that come from the server, kept in memory by name.</summary>
    public class ServerDataNode
    {
        private readonly System.Collections.Generic.Dictionary<string, object> values = new System.Collections.Generic.Dictionary<string, object>();

        public object GetValue(SchemaData[] data, DataContexte context)
        {
            object value;
            return data != null && this.values.TryGetValue(data[0].Element.MetaData, out value) ? value : null;
        }

        public void SetValue(SchemaData[] data, object value)
        {
            if (data == null) return;
            this.values[data[0].Element.MetaData] = value;
        }
    }

    /// <summary>Settings of this machine, kept in memory by name.</summary>
    public class LocalDataNode : ServerDataNode
    {
    }

    /// <summary>Settings of the signed-in user, kept in memory by name.</summary>
    public class UserDataNode : ServerDataNode
    {
        public void Set(SchemaData[] data, object value)
        {
            this.SetValue(data, value);
        }
    }
}
