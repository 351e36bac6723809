/*
 * Unity view component that forwards its lifecycle and click events by name through
 * Util.CallMethod, using the GameObject's name as the target. It also lets scripts add and remove
 * UI listeners through UIEventManager. Awake refreshes the fonts of its texts. OnDestroy unloads
 * the bundle named in abName when set, clears memory and then sends OnDestroy. BindLangText sets a
 * Text from LangManager and remembers the language id bound to each Text.
 */
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using UnityEngine.UI;

namespace LuaFramework {
    public class LuaBehaviour : View {
        public static Dictionary<string, Dictionary<string, Font>> fonts = new Dictionary<string, Dictionary<string, Font>>();

        [HideInInspector]
        public string abName = string.Empty;

        private string data;
        public int param1 = 0;
        public int param2 = 0;
        public int param3 = 0;
        public int param4 = 0;
        /// <summary>
        /// Last language id bound to each Text; entries are added or replaced but never removed
        /// here.
        /// </summary>
        private Dictionary<Text, string> LangTexts = new Dictionary<Text, string>();
        protected void Awake() {
            Util.RefreshTextFont(gameObject);
        }

        protected void Start() {

        }

        /// <summary>
        /// 销毁自己
        /// </summary>
        public void Destroy() {
            // Calls are routed by this GameObject's name, so renaming the object changes which
            // target receives them.
            Util.CallMethod(name, "Destroy");
        }

        /// <summary>
        /// 单击事件
        /// </summary>
        protected void OnClick() {
            Util.CallMethod(name, "OnClick");
        }

        /// <summary>
        /// 单击事件
        /// </summary>
        /// <param name="go"></param>
        protected void OnClickEvent(GameObject go) {
            Util.CallMethod(name, "OnClick", go);
        }

        /// <summary>
        /// An empty or null lookup result leaves both the text and any earlier binding unchanged;
        /// otherwise the text is set and the id replaces any previous one for that Text.
        /// </summary>
        public void BindLangText(Text txt, string lang_id) {
            if (txt == null)
            {
                return;
            }
            string lang = LangManager.getLang(lang_id);
            if (!string.IsNullOrEmpty(lang)) {
                txt.text = lang;
                if (LangTexts.ContainsKey(txt))
                {
                    LangTexts[txt] = lang_id;
                }
                else
                {
                    LangTexts.Add(txt, lang_id);
                }
            }
        }

    
        /// <summary>
        /// Attaches to the object's Button; if the object has none, GetComponent returns null and
        /// that null is passed on.
        /// </summary>
        public void AddClick(GameObject go, LuaFunction luafunc) {
            if (go == null || luafunc == null) return;
            this.AddEventListener(go.GetComponent<Button>(), luafunc);
        }

        /// <summary>
        /// Like AddClick but also passes an optional table along with the callback.
        /// </summary>
        public void AddClick2(GameObject go, LuaFunction luafunc, LuaTable luat = null) {
            if (go == null || luafunc == null) return;
            this.AddEventListener(go.GetComponent<Button>(), luafunc, luat);
        }

      

        public void RemoveClick(GameObject go) {
            if (go == null) return;
            this.RemoveEventListener(go.GetComponent<Button>());
        }
        public bool HasEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            
            return UIEventManager.HasEventListener(uiBehaviour, luafunc);
        }

        public bool HasEventListener(UIBehaviour uiBehaviour) {
            return UIEventManager.HasEventListener(uiBehaviour);
        }

        /// <summary>
        /// Calls with two arguments resolve to this overload rather than the one with an optional
        /// parameter, and it passes a null table explicitly.
        /// </summary>
        public void AddEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            AddEventListener(uiBehaviour, luafunc, null);
        }

        public void AddInputListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            UIEventManager.AddInputListener(uiBehaviour, luafunc);
        }

        public void AddEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc, LuaTable table = null) {
            UIEventManager.AddEventListener(uiBehaviour, luafunc, table);
        }

        
        public void RemoveEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            UIEventManager.RemoveEventListener(uiBehaviour, luafunc);
        }

        public void RemoveEventListener(UIBehaviour uiBehaviour) {
            UIEventManager.RemoveEventListener(uiBehaviour);
        }

        /// <summary>
        /// 添加自定义事件监听
        /// </summary>
        /// <param name="triggerObj"></param>
        /// <param name="eventID"></param>
        /// <param name="luaf"></param>
        public void AddEventTriggerListener(GameObject triggerObj, EventTriggerType eventID, LuaFunction luaf) {
            // Without an EventTrigger on the object, GetComponent returns null and that null is
            // passed on unchanged.
            EventTrigger trigger = triggerObj.GetComponent<EventTrigger>();
            AddEventTriggerListener(trigger, eventID, luaf);
        }
        public void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventID, LuaFunction luaf) {
            UIEventManager.AddEventTriggerListener(trigger, eventID, luaf);
        }

        public void RemoveEventTriggerListener(GameObject triggerObj, EventTriggerType eventID) {
            UIEventManager.RemoveEventTriggerListener(triggerObj, eventID);
        }
        public void RemoveEventTriggerListener(EventTrigger trigger, EventTriggerType eventID) {
            UIEventManager.RemoveEventTriggerListener(trigger, eventID);
        }

        public void ClearClick() {
        }
        /// <summary>
        /// 当销毁时回调
        /// </summary>
        protected void OnDestroy() {
            // Order: the bundle is unloaded and memory cleared before OnDestroy is sent by name.
            ClearClick();
            if (!string.IsNullOrEmpty(abName))
            {
                ResManager.UnloadAssetBundle(abName, false);
            }                
            Util.ClearMemory();
            Util.CallMethod(name, "OnDestroy");
        }
    }
}
