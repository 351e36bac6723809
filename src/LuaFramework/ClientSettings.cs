/*
 * Holds parsed JSON settings and language tables in static fields for the whole client. The Write
 * methods fill these fields from text, and the getters read them by key. settings and
 * local_settings are separate documents. langObj and langObj2 are two language sources, and
 * langObj2 takes priority once loaded. Empty input yields an empty JSON object, and missing keys
 * give empty strings, "1" or a caller default.
 */
using LuaFramework;
using System;
using UnityEngine;

namespace LuaFramework
{
    public class ClientSettings
    {
        public static bool NeedUpdate;

        private static MyJson.IJsonNode settings;

        private static MyJson.IJsonNode local_settings;

        /// <summary>
        /// These fields hold key names, not values, for passing to GetKey. Each one equals its own
        /// field name.
        /// </summary>
        public static string BundleVersion = "BundleVersion"; /*bundle版本*/
        public static string UpdateMode = "UpdateMode";
        public static string ResVersion = "ResVersion";  /*原始资源版本*/
        public static string LuaBundleMode = "LuaBundleMode";  /*是独立bundle包还是打包到一起*/
        public static string AUTH_TOKEN = "AUTH_TOKEN";  /*验证口令*/

        public static MyJson.IJsonNode langObj;

        public static MyJson.IJsonNode langObj2;

        /// <summary>
        /// There is no catch here. If Parse throws, the exception reaches the caller and settings
        /// keeps its earlier value.
        /// </summary>
        public static void WriteSettings(string text)
        {
            string jsonStr = text;

            Debug.Log("ReadVersionSetttings:" + jsonStr);
            if (!string.IsNullOrEmpty(jsonStr))
            {
                settings = MyJson.Parse(jsonStr);
            }
            else
            {
                settings = new MyJson.JsonNode_Object();
            }
        }

        /// <summary>
        /// Call WriteSettings before this method. Unlike GetValue, it does not check settings for
        /// null.
        /// </summary>
        public static string GetKey(string key)
        {
            MyJson.IJsonNode node = settings.Get(key);
            if (node != null)
            {
                return node.AsString();
            }
            return string.Empty;
        }


        public static void WriteLocalSettings(string text)
        {
            string jsonStr = text;
            Debug.Log("WriteLocalSettings:" + jsonStr);
            if (!string.IsNullOrEmpty(jsonStr))
            {
                local_settings = MyJson.Parse(jsonStr);
            }
            else
            {
                local_settings = new MyJson.JsonNode_Object();
            }
        }

       
            
        /// <summary>
        /// A parse failure is logged together with the input text, and langObj keeps its earlier
        /// value, which may be null.
        /// </summary>
        public static void WriteLangSetttings(string text)
        {
            string jsonStr = text;
            try
            {
                Debug.Log("WriteLangSetttings:" + jsonStr);
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    langObj = MyJson.Parse(jsonStr);
                }
                else
                {
                    langObj = new MyJson.JsonNode_Object();
                }
            }
            catch (Exception e)
            {
                Debug.Log(jsonStr);
                Debug.Log(e.Message);
            }
          
        }

        /// <summary>
        /// Fails the same way as WriteLangSetttings but logs nothing before parsing.
        /// </summary>
        public static void WriteLangSetttings2(string text)
        {
            string jsonStr = text;
            try
            {
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    langObj2 = MyJson.Parse(jsonStr);
                }
                else
                {
                    langObj2 = new MyJson.JsonNode_Object();
                }
            }
            catch (Exception e)
            {
                Debug.Log(jsonStr);
                Debug.Log(e.Message);
            }

        }

        /// <summary>
        /// Falls back to "1" when "type" is absent. Like GetKey, it needs local_settings to be
        /// written first.
        /// </summary>
        public static string GetSocketType()
        {
            MyJson.IJsonNode node = local_settings.Get("type");
            if (node != null)
            {
                return node.AsString();
            }
            return "1";
        }

        /// <summary>
        /// Returns an empty string before WriteLocalSettings has run, and also for a missing key.
        /// </summary>
        public static string GetValue(string key)
        {
            if (local_settings == null)
            {
                return string.Empty;
            }
            MyJson.IJsonNode node = local_settings.Get(key);
            if (node != null)
            {
                return node.AsString();
            }
            return string.Empty;
        }

        /// <summary>
        /// 根据key获取语言包值
        /// </summary>
        public static string getMessageByLang(string message, string defaultMess = "")
        {
            // Once langObj2 is loaded, only this flat key-to-string map is consulted. A missing
            // key or a non-string value returns defaultMess and never falls back to langObj.
            if (ClientSettings.langObj2 != null)
            {
                MyJson.IJsonNode node = ClientSettings.langObj2.Get(message);
              
                
                if (node != null && node.type == MyJson.jsontype.Value_String)
                {
                    return node.AsString();
                }
            }
            else
            {
                // langObj maps each key to an object keyed by language code, and the code comes
                // from PlayerPrefs, which is empty if unset. For {"ok":{"en":"OK"}} with Language
                // "de", the "en" fallback returns "OK".
                string lang = PlayerPrefs.GetString("Language");
                if (ClientSettings.langObj != null)
                {
                    MyJson.IJsonNode datanode = langObj.Get(message);
                    if (datanode != null)
                    {
                        MyJson.IJsonNode textNode = datanode.Get(lang);
                        if (textNode == null)
                        {
                            textNode = datanode.Get("en");
                        }
                        if (textNode != null)
                        {
                            return textNode.AsString();
                        }
                    }
                }
            }
          
            // Reached on every miss in either lookup path.
            return defaultMess;
        }
	}
}
