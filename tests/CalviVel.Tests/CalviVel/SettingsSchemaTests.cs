/*
 * Builds a settings schema by hand and bootstraps the shared static PublicSettings.Context with
 * it, so each test starts by calling Seed again. The schema puts a configuration element before
 * the root, a configSections meta element after it, and an appSettings element under it.
 * appSettings has late binders and handlers that route the Server and User paths to their data
 * nodes, and add items whose key and value come from delegates. The tests set values by path and
 * read them back through the same paths. The second test shows that an item's key changes once the
 * User node holds a setting with the same name.
 */
using System.Linq;
using VPCommonTool;
using Xunit;

namespace CalviVel.Tests.CalviVel
{
    // The settings schema App.LoadUserDefaultSettings builds (App itself is a WPF Application and
    // does not load under Mono, so the same schema is built here with the same calls).
    public class SettingsSchemaTests
    {
        private static PublicSettings Seed()
        {
            var schema = new Schema();
            var server = new ServerDataNode();
            var user = new UserDataNode();
            var configuration = new SchemaElement("configuration", "");
            schema.InsertBefore(configuration, schema.RootElement);
            schema.InsertAfter(new MetaElement("configSections", ""), configuration);
            schema.AppendChildElement(configuration, new SchemaElement("appSettings", ""));
            schema.AddLateBinder("appSettings", "Server", server.GetValue);
            schema.AddLateBinder("appSettings", "User", user.GetValue);
            schema.AddLateBinderHandler("Server", server.SetValue);
            schema.AddLateBinderHandler("User", user.Set);
            schema.AppendChildElement("appSettings", new SchemaElement("add", ""));
            // An item's key is computed on each read. The binder takes the User element beside the
            // item and looks for a User child with the same MetaData as the item. If there is
            // none, the key is the MetaData alone, as in "language_name". If there is one, the key
            // is FormatDataSource + "/" + MetaData, which the second test expects to read as
            // "User/language_name".
            schema.AddLateBinder("add", "Item.key", (data, context) =>
            {
                var user_ = data[0].Element.MyParent.FindChildElement("User");
                var se = user_.MyChildren.Values.FirstOrDefault(t => t.MetaData == data[0].Element.MetaData);
                return se == null ? data[0].Element.MetaData : user_.FormatDataSource + "/" + data[0].Element.MetaData;
            });
            // The item's value is held in the element's OriginValue, so whatever Item.value is set
            // to reads back unchanged.
            schema.AddLateBinder("add", "Item.value", (data, context) => data[0].OriginValue);
            schema.AddLateBinderHandler("Item.value", (data, value) => data[0].OriginValue = value);
            // Seed returns the same Context object it just bootstrapped, not a copy.
            PublicSettings.Context.bootstrap(schema);
            return PublicSettings.Context;
        }

        [Fact]
        public void SetValueIsReadBackFromItsSource()
        {
            var settings = Seed();
            settings.Set("/add[Item.key='language_name']/Item.value", "en-US");
            settings.Set("/Server/SelectedLanguage", "zh-CN");

            Assert.Equal("en-US", settings.Get("/add[Item.key='language_name']/Item.value"));
            Assert.Equal("zh-CN", settings.Get("/Server/SelectedLanguage"));
            // A key that no item has reads as null rather than throwing.
            Assert.Null(settings.Get("/add[Item.key='missing']/Item.value"));
        }

        [Fact]
        public void LateBoundKeyFollowsTheUserSource()
        {
            var settings = Seed();
            settings.Set("/add[Item.key='language_name']/Item.value", "en-US");

            // Once the user source holds the same setting, the item's key is computed as "User/...".
            settings.Set("/User/language_name", "fr-FR");

            // The old key finds no item, so the read gives null even though the value was set just
            // before.
            Assert.Null(settings.Get("/add[Item.key='language_name']/Item.value"));
            Assert.Equal("en-US", settings.Get("/add[Item.key='User/language_name']/Item.value"));
            Assert.Equal("fr-FR", settings.Get("/User/language_name"));
        }
    }
}
