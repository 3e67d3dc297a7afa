// Stands in for Prism 4's UriQuery.
namespace Microsoft.Practices.Prism
{
    using System;
    using System.Collections.Generic;

    public class UriQuery
    {
        private readonly Dictionary<string, string> entries = new Dictionary<string, string>(StringComparer.Ordinal);

        public UriQuery(string query)
        {
            if (string.IsNullOrEmpty(query))
                return;
            foreach (var pair in query.TrimStart('?').Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string key = Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq));
                string value = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
                this.entries[key] = value;
            }
        }

        /// <summary>The value of the named parameter, or null when the URI does not carry it.</summary>
        public string this[string key]
        {
            get
            {
                string value;
                return this.entries.TryGetValue(key, out value) ? value : null;
            }
        }
    }
}
