// Stand-in for the product's web service, for running the add-in here: the service's answers, worked out from the
// product catalogue in a data file (see catalogue.xml for its layout).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace WebServiceStandIn
{
    public class Catalogue
    {
        private readonly XElement data;
        private readonly string folder;
        private readonly List<string> languageCodes;

        public Catalogue(string file)
        {
            data = XElement.Load(file);
            folder = Path.GetDirectoryName(Path.GetFullPath(file));
            languageCodes = data.Element("Languages").Elements().Select(l => (string)l.Attribute("mscodexp")).ToList();
        }

        private IEnumerable<XElement> features => data.Element("Features").Elements();

        public string GetLanguages() => new XElement("Languages", data.Element("Languages").Elements()).ToString();

        public string GetSelectableFeatures(string language) => featureList(features, language);

        /// <summary>The features the given items carry, the base feature included.</summary>
        public string GetTypesUsedBy(int[] itemIDs, string language)
        {
            var used = new HashSet<string>(data.Element("Items").Elements().Where(i => itemIDs.Contains((int)i.Attribute("id")))
                .SelectMany(i => i.Elements().Select(featureName)));
            return featureList(features.Where(f => used.Contains(f.Name.LocalName)), language);
        }

        /// <summary>The feature a value of an item belongs to: an item's Value is its base feature, named by the item.</summary>
        private static string featureName(XElement value) => value.Name.LocalName == "Value" ? value.Parent.Name.LocalName : value.Name.LocalName;

        private string featureList(IEnumerable<XElement> list, string language) =>
            new XElement("Features", list.Select(f => new XElement(f.Name, f.Attribute("id"),
                new XAttribute("caption", caption(f, language)), f.Attribute("dataType")))).ToString();

        /// <summary>The caption in the language, else in the catalogue's first language.</summary>
        private string caption(XElement feature, string language) =>
            (string)feature.Attribute(languageCodes.Contains(language) ? language : languageCodes[0]) ?? feature.Name.LocalName;

        /// <summary>The feature named by key or by numeric id.</summary>
        private XElement feature(string id) =>
            features.FirstOrDefault(f => f.Name.LocalName == id || (string)f.Attribute("id") == id) ?? throw new ArgumentException("Unknown feature " + id);

        /// <summary>
        /// Answers &lt;GetVersion/&gt; and &lt;Query&gt;: Select (languages, options, Feature by key or id='**' with a view),
        /// From (base feature), Where (Clause elements, all must hold). The result lists the feature definitions, one per
        /// language, then one element per item with the values of the chosen features in the chosen languages.
        /// </summary>
        public string ExecuteQuery(string query)
        {
            var q = XElement.Parse(query);
            if (q.Name == "GetVersion")
                return new XElement("Version", typeof(Catalogue).Assembly.GetName().Version.ToString()).ToString();
            if (q.Name != "Query")
                throw new ArgumentException("Unknown query " + q.Name);

            var select = q.Element("Select");
            var languages = ((string)select.Attribute("languages") ?? "").Split(',').Where(l => l != "").DefaultIfEmpty(languageCodes[0]).ToList();
            bool viewOrder = ((string)select.Attribute("options") ?? "").Contains("IncludeFeatureViewOrder");
            var baseFeature = feature((string)q.Element("From")?.Attribute("id"));
            var chosen = new List<XElement> { baseFeature };
            foreach (var f in select.Elements("Feature"))
            {
                string id = (string)f.Attribute("id");
                var add = id == "**"
                    ? features.Where(x => ((string)x.Attribute("views")).Split(' ').Contains((string)f.Attribute("view")))
                    : new[] { feature(id) };
                chosen.AddRange(add.Where(x => !chosen.Contains(x)));
            }

            var result = new XElement("Result", new XElement("Features", chosen.SelectMany(f => languages.Select(l =>
                new XElement(f.Name, new XAttribute("caption", caption(f, l)), f.Attribute("dataType"), new XAttribute("language", l), f.Attribute("unit"))))));
            string baseKey = baseFeature.Name.LocalName;
            var clauses = q.Element("Where")?.Elements("Clause").ToList() ?? new List<XElement>();
            foreach (var item in data.Element("Items").Elements(baseKey).Where(i => clauses.All(c => matches(i, c))))
            {
                var row = new XElement(item.Name, item.Attribute("id"));
                for (int n = 0; n < chosen.Count; n++)
                {
                    string key = chosen[n] == baseFeature ? "Value" : chosen[n].Name.LocalName;
                    foreach (var v in item.Elements(key).Where(v => v.Attribute("language") == null || languages.Contains((string)v.Attribute("language"))))
                        row.Add(new XElement(v.Name, v.Attributes(), viewOrder ? new XAttribute("viewOrder", n + 1) : null, v.Value));
                }
                result.Add(row);
            }
            return result.ToString();
        }

        /// <summary>
        /// ID IN (Value…), ID = value, or *.StringText Match value: every word of the value occurs in one of the item's
        /// String or Text values (any language, ignoring case).
        /// </summary>
        private bool matches(XElement item, XElement clause)
        {
            string id = (string)clause.Attribute("id"), op = ((string)clause.Attribute("operator") ?? "").ToUpperInvariant(), value = (string)clause.Attribute("value");
            int itemID = (int)item.Attribute("id");
            if (id == "ID" && op == "IN") return clause.Elements("Value").Any(v => (int)v == itemID);
            if (id == "ID" && op == "=") return int.Parse(value) == itemID;
            if (id == "*.StringText" && op == "MATCH")
            {
                var texts = item.Elements().Where(v =>
                {
                    string type = (string)feature(featureName(v)).Attribute("dataType");
                    return type == "String" || type == "Text";
                }).Select(v => v.Value).ToList();
                return value.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                    .All(w => texts.Any(t => t.IndexOf(w, StringComparison.OrdinalIgnoreCase) >= 0));
            }
            throw new ArgumentException($"Unsupported clause {id} {op}");
        }

        /// <summary>The picture as PNG, shrunk to fit within size ("WxH") if given; null for an unknown id.</summary>
        public byte[] GetImage(Guid id, string size)
        {
            var entry = data.Element("Images").Elements().FirstOrDefault(i => Guid.Parse((string)i.Attribute("id")) == id);
            if (entry == null) return null;
            using (var source = Image.FromFile(Path.Combine(folder, (string)entry.Attribute("file"))))
            {
                double scale = 1;
                if (!string.IsNullOrEmpty(size))
                {
                    var wh = size.Split('x').Select(int.Parse).ToArray();
                    scale = Math.Min(1, Math.Min((double)wh[0] / source.Width, (double)wh[1] / source.Height));
                }
                using (var image = new Bitmap(source, Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale))))
                using (var stream = new MemoryStream())
                {
                    image.Save(stream, ImageFormat.Png);
                    return stream.ToArray();
                }
            }
        }
    }
}
