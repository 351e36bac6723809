using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using MsgPack;
using MsgPack.Serialization;

namespace LuaFramework {
    /// <summary>
    /// Static helpers shared by the managers: paths, Lua calls, object tree helpers and logging.
    /// </summary>
    public class Util {
        public static float CanvasWidth = AppConst.GAME_WIDTH;
        public static float CanvasHeight = AppConst.GAME_HEIGHT;

        private static Dictionary<string, Font> fonts = new Dictionary<string, Font>();

        /// <summary>
        /// Writable data folder, ending in "zworld/".
        /// </summary>
        public static string DataPath {
            get { return Application.persistentDataPath + "/" + AppConst.AppName.ToLower() + "/"; }
        }

        /// <summary>
        /// Read-only bundled content (StreamingAssets), ending in '/'.
        /// </summary>
        public static string AppContentPath() {
            return Application.streamingAssetsPath + "/";
        }

        /// <summary>
        /// Base URL of the asset bundles: the data folder when updating, else the bundled content.
        /// </summary>
        public static string GetRelativePath() {
            if (AppConst.UpdateMode) {
                return "file://" + DataPath;
            }
            return "file://" + AppContentPath();
        }

        /// <summary>
        /// Calls the Lua function module.func with the arguments and returns its results; null
        /// while Lua is not running.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args) {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>("LuaManager");
            if (luaMgr == null) return null;
            return luaMgr.CallFunction(module + "." + func, args);
        }

        public static void LogOnScreen(string str) {
            Debug.Log(str);
        }

        public static void ClearMemory() {
            GC.Collect();
            Resources.UnloadUnusedAssets();
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>("LuaManager");
            if (luaMgr != null) {
                luaMgr.LuaGC();
            }
        }

        public static GameObject Child(GameObject go, string subnode) {
            if (go == null) return null;
            Transform tran = go.transform.Find(subnode);
            if (tran == null) return null;
            return tran.gameObject;
        }

        /// <summary>
        /// Destroys the children of parent except the one with the given name.
        /// </summary>
        public static void ClearChild(Transform parent, string name) {
            if (parent == null) return;
            for (int i = parent.childCount - 1; i >= 0; i--) {
                GameObject child = parent.GetChild(i).gameObject;
                if (child.name != name) {
                    UnityEngine.Object.Destroy(child);
                }
            }
        }

        /// <summary>
        /// Puts go and everything under it on the named layer.
        /// </summary>
        public static void SetChildLayer(GameObject go, string layerName) {
            int layer = LayerMask.NameToLayer(layerName);
            go.layer = layer;
            foreach (Transform child in go.transform) {
                SetChildLayer(child.gameObject, layerName);
            }
        }

        /// <summary>
        /// Re-binds the shaders of the renderers' and graphics' materials under go by name, as
        /// shaders in bundles must be found again after loading.
        /// </summary>
        public static void RefreshShader(GameObject go) {
            RefreshModelShader(go);
            foreach (Graphic g in go.GetComponentsInChildren<Graphic>()) {
                RefreshMaterial(g.material);
            }
        }

        public static void RefreshModelShader(GameObject go) {
            foreach (Renderer r in go.GetComponentsInChildren<Renderer>()) {
                foreach (Material m in r.sharedMaterials) {
                    RefreshMaterial(m);
                }
            }
        }

        private static void RefreshMaterial(Material m) {
            if (m != null && m.shader != null) {
                m.shader = Shader.Find(m.shader.name);
            }
        }

        /// <summary>
        /// Re-binds the fonts of the Text components under go to one font object per name.
        /// </summary>
        public static void RefreshTextFont(GameObject go) {
            foreach (Text t in go.GetComponentsInChildren<Text>()) {
                if (t.font == null) continue;
                Font font;
                if (!fonts.TryGetValue(t.font.name, out font) || font == null) {
                    fonts[t.font.name] = t.font;
                    continue;
                }
                t.font = font;
            }
        }

        /// <summary>
        /// Screen aspect relative to the 1334x750 design aspect.
        /// </summary>
        public static float GetResolutionRatio() {
            float screen = (float)Screen.width / Screen.height;
            float design = (float)AppConst.GAME_WIDTH / AppConst.GAME_HEIGHT;
            return screen / design;
        }

        /// <summary>
        /// Arabic text in display order (right to left), for text drawn without bidi support.
        /// </summary>
        public static string GetRichArabicText(string text) {
            if (string.IsNullOrEmpty(text)) return text;
            string[] lines = text.Split('\n');
            for (int i = 0; i < lines.Length; i++) {
                char[] chars = lines[i].ToCharArray();
                Array.Reverse(chars);
                lines[i] = new string(chars);
            }
            return string.Join("\n", lines);
        }

        /// <summary>
        /// Asks Android for a runtime permission.
        /// </summary>
        public static void CallPermission(string permission) {
            if (Application.platform != RuntimePlatform.Android) return;
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("requestPermissions", new string[] { permission }, 1);
        }

        /// <summary>
        /// The device language as the game's codes: "zh-CN", "zh-TW", else the two-letter code.
        /// </summary>
        public static string GetLocalLang() {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            if (culture.TwoLetterISOLanguageName == "zh") {
                return culture.Name.Contains("TW") || culture.Name.Contains("HK") || culture.Name.Contains("Hant") ? "zh-TW" : "zh-CN";
            }
            if (culture.TwoLetterISOLanguageName == "iv") return "en";
            return culture.TwoLetterISOLanguageName;
        }

        public static void SelfTrackEvent(string eventName) {
            Debug.Log("track:" + eventName);
        }

        public static MessagePackObject GetFromMsgpackBytes(byte[] bytes) {
            IMessagePackSingleObjectSerializer serializer = MessagePackSerializer.Get(typeof(MessagePackObject));
            return (MessagePackObject)serializer.Unpack(new MemoryStream(bytes));
        }
    }
}
