/*
 * Keeps translated strings in a static dictionary that Init fills from "key|value" lines; getLang
 * returns the value or an empty string.
 */
namespace LuaFramework
{
    using System.Collections.Generic;

    public class LangManager
    {
        public LangManager() { }

        /// <summary>
        /// Shared by all callers; Init adds to it without clearing, and a repeated key keeps the
        /// last value read.
        /// </summary>
        private static Dictionary <string, string> langDict = new Dictionary<string, string>();

        public static void Init(string[] contents) {
            for (int i = 0; i < contents.Length; i++)
            {
                string content = contents[i];
                if (!string.IsNullOrEmpty(content) && content.IndexOf('|') >= 0)
                {
                    string[] kv = content.Split('|');
                    // A line without '|' is skipped. Text after a second '|' is dropped.
                    langDict[kv[0]] = kv[1];
                }
            }
        }

        public static string getLang(string key) {
            if (langDict.ContainsKey(key))
            {
                return langDict[key];
            }
            // A missing key gives an empty string rather than null.
            return string.Empty;
        }

    }
}
