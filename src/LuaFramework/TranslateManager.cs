/*
 * Translates text for Lua by one of two routes. Translate starts a coroutine that sends a GET
 * request to the Google Cloud Translation v2 endpoint and hands the first translated string to a
 * LuaFunction. Translate2 instead asks the current Android activity to translate through JNI,
 * storing the C# callback in a dictionary under a growing integer key. TransBack receives
 * "text||key", runs the matching callback once and removes it. Start publishes this component as
 * the static Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using UnityEngine.Events;

namespace LuaFramework {
    public class TranslateManager : Manager {
        public static TranslateManager Instance;

        /// <summary>
        /// Counter shared by every Translate2 call. Its string form is the id that must come back
        /// after "||" for TransBack to find the callback.
        /// </summary>
        int key = 0;
        Dictionary<int, Action<string>> transDict = new Dictionary<int, Action<string>>();

        void Start() {
            Instance = this;
        }

        public void Translate2(string sourceText, string sourceLan, string targetLan, Action<string> action) {
            key++;
            transDict[key] = action;
            // Needs an Android player. The Java method's immediate return value is only logged on
            // screen, and the translated text is expected through TransBack.
            AndroidJavaClass AJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject jo = AJC.GetStatic<AndroidJavaObject>("currentActivity");
            string result = jo.Call<string>("googleTranslate", sourceText, sourceLan, targetLan, key.ToString());
            jo.Dispose();
            AJC.Dispose();
            Util.LogOnScreen(result);
        }

        void TransBack(string result) {
            // A message such as "Hola||3" splits into the text "Hola" and key 3. A message without
            // "||" makes sArray[1] throw. A key with no stored callback, such as one already used,
            // is ignored.
            string[] sArray = result.Split(new string[] { "||" }, StringSplitOptions.None);
            int key = int.Parse(sArray[1]);
            if(transDict.ContainsKey(key)) {
                transDict[key](sArray[0]);
                transDict.Remove(key);
            }
        }

        public void Translate(string sourceText, string sourceLan, string targetLan, LuaFunction luaFun, string key, string client_id) {
           StartCoroutine(Request(sourceText, luaFun, sourceLan, targetLan, key, client_id));  
        }

        /// <summary>
        /// Only sourceText is URL-escaped. target, source, key and cid are appended as given. The
        /// result is read from data.translations[0].translatedText. On a network error the message
        /// is logged and luaFun is never called; it is disposed then, or once it has been called.
        /// </summary>
        IEnumerator Request(string sourceText, LuaFunction luaFun, string sourceLan, string targetLan, string key, string client_id) { 
            string googleapis = "https://translation.googleapis.com/language/translate/v2?";
            // A null sourceText is sent as an empty q parameter.
            string url = googleapis + "q=" + WWW.EscapeURL(sourceText ?? string.Empty) + "&target=" + targetLan + "&source=" + sourceLan + "&key=" + key;
            url += "&cid=" + client_id;
            using WWW www = new WWW(url);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                Util.LogOnScreen("ERROR:" + www.error);
                if(luaFun != null) {
                    luaFun.Dispose();
                }
                yield break;
            }
            MyJson.IJsonNode jsonNode = MyJson.Parse(www.text);
            IDictionary<string, MyJson.IJsonNode> dict = jsonNode.asDict();
            // A response body without data.translations, or with an empty list, makes these
            // lookups throw. That ends the coroutine before luaFun is called or disposed.
            IList<MyJson.IJsonNode> list = dict["data"].asDict()["translations"].AsList();
            string result = list[0].asDict()["translatedText"].AsString();
            if(luaFun != null) {
                luaFun.Call<string>(result); 
                luaFun.Dispose();
            }
        }

        void TransCall(string message) {
            Util.LogOnScreen(message);
            
        }
    }
}
