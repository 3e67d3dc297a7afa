/*
 * Keeps a tree of named elements and maps slash paths onto it, so settings are read and written
 * through handlers registered by key instead of being stored in the tree. Binders and write
 * handlers must be registered first: AddLateBinder puts read binders on elements, and
 * AddLateBinderHandler stores write handlers by key for the whole schema. Set and Get resolve a
 * path into a Target. They then take the binder or handler of the nearest data source or, for a
 * collection item, of its attribute key. Items live in a separate table, outside the tree's child
 * lists.
 */
namespace VPCommonTool
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>Reads a late-bound value: the data it is asked for and the reading context.</summary>
    public delegate object BindedDataHandler(SchemaData[] data, DataContexte context);

    /// <summary>Writes a late-bound value.</summary>
    public delegate void BindedDataSetHandler(SchemaData[] data, object value);

    /// <summary>
    /// 配置结构：a tree of schema elements (the layout of a configuration file) with late binders.
    /// A binder added to an element under a plain key ("Server") makes a data source: a child
    /// element of that name whose children are read through the binder and written through the
    /// handler of the same key. A dotted key ("Item.value") binds an attribute of the items an
    /// element collects ("/add[Item.key='x']" selects or creates them).
    /// </summary>
    public class Schema
    {
        /// <summary>
        /// Roots searched by FindElement, in order; starts with RootElement alone, and inserting
        /// beside a parentless sibling adds to it.
        /// </summary>
        private readonly List<SchemaElement> topLevel = new List<SchemaElement>();
        /// <summary>
        /// Write handlers by key, shared by all elements: the data-source name ("Server") for plain
        /// elements or the attribute key ("Item.value") for items.
        /// </summary>
        private readonly Dictionary<string, BindedDataSetHandler> setters = new Dictionary<string, BindedDataSetHandler>();
        /// <summary>
        /// Items per collection element; each item's SchemaData has its own element, which no child
        /// list holds.
        /// </summary>
        private readonly Dictionary<SchemaElement, List<SchemaData>> items = new Dictionary<SchemaElement, List<SchemaData>>();

        public Schema()
        {
            this.RootElement = new SchemaElement("settings", "");
            this.topLevel.Add(this.RootElement);
        }

        public SchemaElement RootElement { get; private set; }

        public void InsertBefore(SchemaElement element, SchemaElement sibling)
        {
            this.Insert(element, sibling, 0);
        }

        public void InsertAfter(SchemaElement element, SchemaElement sibling)
        {
            this.Insert(element, sibling, 1);
        }

        public void AppendChildElement(SchemaElement parent, SchemaElement child)
        {
            parent.AddChild(child);
        }

        public void AppendChildElement(string parentName, SchemaElement child)
        {
            this.AppendChildElement(this.FindElement(parentName), child);
        }

        public void AddLateBinder(string elementName, string key, BindedDataHandler handler)
        {
            // A second call with the same key replaces the binder. The data-source child is added
            // once and only for undotted keys, so "Item.key" on "add" adds no child.
            var element = this.FindElement(elementName);
            element.Binders[key] = handler;
            if (!key.Contains(".") && element.FindChildElement(key) == null)
                element.AddChild(new SchemaElement(key, "") { IsDataSource = true });
        }

        public void AddLateBinderHandler(string key, BindedDataSetHandler handler)
        {
            this.setters[key] = handler;
        }

        /// <summary>The first element of that name, searched depth-first from the top.</summary>
        public SchemaElement FindElement(string name)
        {
            // Depth-first, each root included, so a path's first segment may name an element at
            // any depth, such as "Server" under "settings".
            var element = this.topLevel.Select(e => e.FindDescendant(name)).FirstOrDefault(e => e != null);
            if (element == null)
                throw new KeyNotFoundException("No schema element is named " + name);
            return element;
        }

        internal void Set(string path, object value)
        {
            // Resolve may create missing elements below a data source and missing items; the
            // handler gets a one-element array holding the addressed data.
            var target = this.Resolve(path, true);
            this.SetterFor(target).Invoke(new[] { target.Data }, value);
        }

        internal object Get(string path, DataContexte context)
        {
            var target = this.Resolve(path, false);
            return target == null ? null : this.BinderFor(target).Invoke(new[] { target.Data }, context);
        }

        /// <summary>Stores an item of a collection element under its key, as the file gives it.</summary>
        internal void SetItem(string collectionName, string key, string valueBinder, object value)
        {
            var collection = this.FindElement(collectionName);
            List<SchemaData> list;
            // The item is matched by its element's name against the key, with no binder call as
            // Resolve makes; a missing valueBinder handler makes the indexer throw
            // KeyNotFoundException.
            this.items.TryGetValue(collection, out list);
            var data = list?.FirstOrDefault(d => d.Element.MetaData == key) ?? this.CreateItem(collection, key);
            this.setters[valueBinder](new[] { data }, value);
        }

        private void Insert(SchemaElement element, SchemaElement sibling, int offset)
        {
            // A parentless sibling is a root, so the element goes into topLevel; offset 0 places
            // it before the sibling, 1 right after.
            var list = sibling.MyParent == null ? this.topLevel : sibling.MyParent.ChildList;
            element.MyParent = sibling.MyParent;
            list.Insert(list.IndexOf(sibling) + offset, element);
        }

        private SchemaData CreateItem(SchemaElement collection, string key)
        {
            List<SchemaData> list;
            if (!this.items.TryGetValue(collection, out list))
                this.items[collection] = list = new List<SchemaData>();
            // An item hangs beside the data sources, under the collection's parent.
            var element = new SchemaElement(key.Substring(key.LastIndexOf('/') + 1), "") { MyParent = collection.MyParent };
            // The element above takes the part of the key past its last '/', so "User/x" yields
            // "x"; the item's value starts null.
            var data = new SchemaData(element, null);
            list.Add(data);
            return data;
        }

        /// <summary>
        /// Each segment is an element name, a name with a [key='value'] predicate that selects an
        /// item, or a dotted binder key that becomes the attribute and must come last.
        /// "/add[Item.key='language_name']/Item.value" gives element add, the item whose Item.key
        /// binder returns "language_name", and attribute "Item.value".
        /// </summary>
        private Target Resolve(string path, bool create)
        {
            SchemaElement element = null;
            SchemaData item = null;
            string attribute = null;
            foreach (var segment in Split(path))
            {
                if (attribute != null)
                    throw new ArgumentException("An attribute ends the path: " + path);
                string name = segment, predicateKey = null, predicateValue = null;
                int bracket = segment.IndexOf('[');
                if (bracket >= 0)
                {
                    name = segment.Substring(0, bracket);
                    // Drops the closing ']': "add[Item.key='x']" gives predicate "Item.key='x'",
                    // then key "Item.key" and value "x" once spaces and quotes are trimmed.
                    string predicate = segment.Substring(bracket + 1, segment.Length - bracket - 2);
                    int eq = predicate.IndexOf('=');
                    predicateKey = predicate.Substring(0, eq).Trim();
                    predicateValue = predicate.Substring(eq + 1).Trim().Trim('\'', '"');
                }

                // A dotted name counts as an attribute only when the current element has a binder
                // under it; otherwise it is looked up as a child like any name.
                if (element != null && element.Binders.ContainsKey(name) && name.Contains("."))
                {
                    attribute = name;
                    continue;
                }
                // The first segment is found anywhere in the tree; later ones only among direct
                // children.
                var next = element == null ? this.FindElement(name) : element.FindChildElement(name);
                if (next == null)
                {
                    // Elements are created only when writing and only under a data source;
                    // FindElement has already thrown if the first segment names nothing.
                    if (!create || element.DataSource == null)
                        return null;
                    next = new SchemaElement(name, "");
                    element.AddChild(next);
                }
                element = next;
                item = null;
                if (predicateKey != null)
                {
                    List<SchemaData> list;
                    this.items.TryGetValue(element, out list);
                    var context = new DataContexte(this);
                    // Each stored item is read through the predicate key's binder and compared
                    // with Equals, so the binder must return a string equal to the predicate
                    // value.
                    item = list?.FirstOrDefault(d => Equals(element.Binders[predicateKey](new[] { d }, context), predicateValue));
                    if (item == null)
                    {
                        if (!create)
                            return null;
                        item = this.CreateItem(element, predicateValue);
                    }
                }
            }
            return new Target { Element = element, Item = item, Attribute = attribute };
        }

        private BindedDataHandler BinderFor(Target target)
        {
            // With no attribute, the element's first undotted key is used, and First throws when
            // there is none.
            if (target.Item != null)
                return target.Element.Binders[target.Attribute ?? PlainKey(target.Element.Binders.Keys)];
            var source = target.Element.DataSource ?? throw new InvalidOperationException(target.Element.MetaData + " has no data source");
            // The binder sits on the data source's parent under the source's name:
            // SelectedLanguage under Server reads through the "Server" binder of settings.
            return source.MyParent.Binders[source.MetaData];
        }

        private BindedDataSetHandler SetterFor(Target target)
        {
            if (target.Item != null)
                return this.setters[target.Attribute ?? PlainKey(target.Element.Binders.Keys)];
            var source = target.Element.DataSource ?? throw new InvalidOperationException(target.Element.MetaData + " has no data source");
            return this.setters[source.MetaData];
        }

        private static string PlainKey(IEnumerable<string> keys)
        {
            return keys.First(k => !k.Contains("."));
        }

        // Splits at '/' outside quotes: "/add[Item.key='User/x']/Item.value" has two segments.
        private static IEnumerable<string> Split(string path)
        {
            var current = new System.Text.StringBuilder();
            char quote = '\0';
            foreach (char c in path)
            {
                if (quote != '\0')
                {
                    if (c == quote) quote = '\0';
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '/')
                {
                    // Empty segments from a leading '/' or "//" are skipped, so "/Server//x" gives
                    // "Server" and "x".
                    if (current.Length > 0) yield return current.ToString();
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            if (current.Length > 0) yield return current.ToString();
        }

        private class Target
        {
            /// <summary>
            /// Element is the last element reached, Item the item its predicate selected if any,
            /// Attribute a trailing dotted key.
            /// </summary>
            public SchemaElement Element;
            public SchemaData Item;
            public string Attribute;

            // What the binder is handed: the item, or the element addressed in a data source.
            public SchemaData Data => this.Item ?? new SchemaData(this.Element, this.Element.Value);
        }
    }

    /// <summary>An element of the schema: its name (MetaData), default value and children.</summary>
    public class SchemaElement
    {
        /// <summary>
        /// Children in insertion order; names may repeat, and lookups return the first.
        /// </summary>
        internal readonly List<SchemaElement> ChildList = new List<SchemaElement>();
        /// <summary>
        /// Read binders by key: plain keys for data sources below this element, dotted keys for
        /// item attributes.
        /// </summary>
        internal readonly Dictionary<string, BindedDataHandler> Binders = new Dictionary<string, BindedDataHandler>();

        public SchemaElement(string name, object value)
        {
            this.MetaData = name;
            this.Value = value;
        }

        public string MetaData { get; private set; }

        public object Value { get; private set; }

        public SchemaElement MyParent { get; internal set; }

        /// <summary>The children by name.</summary>
        public Dictionary<string, SchemaElement> MyChildren
        {
            // Built anew on each read; of children sharing a name only the first is kept.
            get { return this.ChildList.GroupBy(c => c.MetaData).ToDictionary(g => g.Key, g => g.First()); }
        }

        /// <summary>The name of the data source the element belongs to ("" outside any).</summary>
        public string FormatDataSource
        {
            // A SelectedLanguage element under the Server data source gives "Server"; the root
            // gives "".
            get { return this.IsDataSource ? this.MetaData : this.DataSource?.MetaData ?? ""; }
        }

        internal bool IsDataSource { get; set; }

        internal SchemaElement DataSource
        {
            get
            {
                for (var e = this; e != null; e = e.MyParent)
                    if (e.IsDataSource) return e;
                return null;
            }
        }

        public SchemaElement FindChildElement(string name)
        {
            return this.ChildList.FirstOrDefault(c => c.MetaData == name);
        }

        internal SchemaElement FindDescendant(string name)
        {
            if (this.MetaData == name)
                return this;
            return this.ChildList.Select(c => c.FindDescendant(name)).FirstOrDefault(e => e != null);
        }

        internal void AddChild(SchemaElement child)
        {
            child.MyParent = this;
            this.ChildList.Add(child);
        }
    }

    /// <summary>An element that describes the file (such as configSections) and holds no setting.</summary>
    public class MetaElement : SchemaElement
    {
        public MetaElement(string name, object value) : base(name, value)
        {
        }
    }

    /// <summary>A value handed to a binder, with the element it belongs to.</summary>
    public class SchemaData
    {
        public SchemaData(SchemaElement element, object originValue)
        {
            this.Element = element;
            this.OriginValue = originValue;
        }

        public SchemaElement Element { get; private set; }

        public object OriginValue { get; set; }
    }

    /// <summary>The context a value is read in.</summary>
    public class DataContexte
    {
        public DataContexte(Schema schema)
        {
            this.Schema = schema;
        }

        public Schema Schema { get; private set; }
    }
}
