/*
 * STAND-IN for the WinRT class Windows.ApplicationModel.Resources.ResourceLoader, which only
 * Windows has, for the test build alone. GetForCurrentView("/<Name>/Resources") reads
 * <Name>/Resources.resw beside the test assembly (the test project copies the gadgets' files
 * there); a key "A/B" reads the entry "A.B", and a missing key gives "".
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Windows.ApplicationModel.Resources
{
    public sealed class ResourceLoader
    {
        private readonly Dictionary<string, string> _strings = new Dictionary<string, string>();

        private ResourceLoader(string path)
        {
            if (!File.Exists(path)) return;
            foreach (var data in XDocument.Load(path).Root.Elements("data"))
            {
                _strings[(string)data.Attribute("name")] = (string)data.Element("value") ?? "";
            }
        }

        public static ResourceLoader GetForCurrentView(string name)
        {
            return new ResourceLoader(Path.Combine(AppContext.BaseDirectory, name.Trim('/') + ".resw"));
        }

        public string GetString(string resource)
        {
            return _strings.TryGetValue(resource.Replace('/', '.'), out var value) ? value : "";
        }
    }
}
