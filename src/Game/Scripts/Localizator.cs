/*
 * Loads localized strings from an XML resource named by the game's language and looks them up by
 * key.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Xml;
using UnityEngine;

namespace MelsaVo
{
    public static class Localizator
    {
        private static Dictionary<string, string> texts = new Dictionary<string, string>();

        public static void Initialize()
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(((TextAsset)Resources.Load(Game.Instance.Language)).text);

            texts = new Dictionary<string, string>();
            foreach (XmlElement text in doc.DocumentElement.GetElementsByTagName("text"))
            {
                // When a key repeats, the last element's text is kept.
                texts[text.GetAttribute("key")] = text.InnerText;
            }
        }

        public static string GetText(string key)
        {
            // Throws KeyNotFoundException for an unknown key, including any call made before
            // Initialize.
            return texts[key];
        }

        public static string GetRegexText(string key, string pattern, string replacement)
        {
            // Replaces every match of pattern in the localized text; for example, pattern "N" with
            // replacement "5" swaps each N for 5.
            return Regex.Replace(GetText(key), pattern, replacement);
        }
    }
}
