/*
 * Reads a plist XML asset into this dictionary. Load opens the file through the activity's asset
 * manager and hands the root's dict element to ReadDict. ReadDict pairs each key element with the
 * element after it and converts that value through ReadValue, which recurses for nested dict
 * elements.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Toy_Blast;

namespace SpriteReader
{
    /// <summary>
    /// A property-list dictionary read from a sprite sheet's plist XML in the Android assets. Values
    /// are strings, booleans, numbers, or nested PLists for dict elements.
    /// </summary>
    public class PList : Dictionary<string, object>
    {
        public void Load(string file)
        {
            using (Stream stream = Activity1._instance.Assets.Open(file))
            {
                ReadDict(XDocument.Load(stream).Root.Element("dict"), this);
            }
        }

        static void ReadDict(XElement dict, PList into)
        {
            // This holds the key seen last. A repeated key is overwritten by its later value,
            // since the indexer replaces rather than adds.
            string key = null;
            foreach (XElement element in dict.Elements())
            {
                if (element.Name == "key")
                {
                    key = element.Value;
                    continue;
                }
                into[key] = ReadValue(element);
            }
        }

        static object ReadValue(XElement element)
        {
            switch (element.Name.LocalName)
            {
                case "dict":
                    PList dict = new PList();
                    ReadDict(element, dict);
                    return dict;
                case "true":
                    return true;
                case "false":
                    return false;
                case "integer":
                    return int.Parse(element.Value);
                case "real":
                    // The invariant culture makes "0.5" parse the same on a device whose locale
                    // uses a comma as decimal separator.
                    return float.Parse(element.Value, System.Globalization.CultureInfo.InvariantCulture);
                default:
                    // Any other element, such as string, is kept as its text.
                    return element.Value;
            }
        }
    }
}
