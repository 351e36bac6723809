/*
 * Routes Unity UI events to Lua functions. Behaviours keeps a list of function and optional
 * self-table pairs for each control. The first registration hooks one C# listener, which passes
 * each event to every entry in the list. Removing the last entry unhooks the control. EventTrigger
 * handlers are kept apart, one per trigger and event type. Removed control entries wait in Clears
 * until LateUpdate disposes them. Button clicks and PointerDown triggers are throttled by
 * AppConst.clickInterval.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using LuaInterface;

/// <summary>
/// 界面事件管理器，监听各种事件辅助查找对象
/// </summary>
namespace LuaFramework {
    public class UIEventManager : Manager {
        private string data;

        [HideInInspector]
        public string abName = string.Empty;

        /// <summary>
        /// Shared by all buttons, so the interval applies across different buttons, not only
        /// repeats of one.
        /// </summary>
        float lastClickTime = 0f;

        private Dictionary<GameObject, LuaFunction> buttons = new Dictionary<GameObject, LuaFunction>();

        /// <summary>
        /// A control is a key here exactly while its C# hook is attached.
        /// </summary>
        private Dictionary<UIBehaviour, List<LuaTableAndFunction>> Behaviours = new Dictionary<UIBehaviour, List<LuaTableAndFunction>>();

        /// <summary>
        /// Each trigger holds at most one handler per event type; adding another for the same type
        /// replaces the first.
        /// </summary>
        private Dictionary<EventTrigger, Dictionary<EventTriggerType, TriggerFunction> > TriggerHandlers = new Dictionary<EventTrigger, Dictionary<EventTriggerType, TriggerFunction> >();   //TriggerEvent必须uinty5.3以上的版本才有

        private Dictionary<Text, string> LangTexts = new Dictionary<Text, string>();

        //缓存需要清理的LuaTable, Uibehaviour在移除监听后会缓存Luatable和luaFunction, 在Lateupdate时清除, 为兼容把table和function分类
        private List<LuaTableAndFunction> Clears = new List<LuaTableAndFunction>();

        //替换按钮音效
        private Dictionary<UIBehaviour, string> buttonSounds = new Dictionary<UIBehaviour, string>();

        /// <summary>
        /// Shared by every trigger and by both OnTrigger and OnTriggerEx.
        /// </summary>
        float lastTriggerTime = -100f;

        /// <summary>
        /// A null table means the function is called without a self argument.
        /// </summary>
        private struct LuaTableAndFunction {
            public LuaTable table;
            public LuaFunction luaf;
        }

        /// <summary>
        /// The Entry is kept so removal can empty the callback that was added to the trigger.
        /// </summary>
        private struct TriggerFunction {
            public EventTrigger trigger;
            public EventTriggerType eventID;
            public EventTrigger.Entry eventEntry;
            public LuaFunction luaf;
            public LuaTable luat;
        }

        public UIEventManager() {
        }

        /// <summary>
        /// If the object has no Button, AddEventListener gets null and nothing is registered.
        /// </summary>
        public void AddClick(GameObject go, LuaFunction luafunc) {
            if(go == null || luafunc == null) return;
            AddEventListener(go.GetComponent<Button>(), luafunc);
        }

        /// <summary>
        /// The table is passed to the function as its first argument on each click.
        /// </summary>
        public void AddClick2(GameObject go, LuaFunction luafunc, LuaTable luat = null) {
            if(go == null || luafunc == null) return;
            AddEventListener(go.GetComponent<Button>(), luafunc, luat);
        }

        /// <summary>
        /// Drops every function registered for the button, not only one.
        /// </summary>
        public void RemoveClick(GameObject go) {
            if(go == null) return;
            RemoveEventListener(go.GetComponent<Button>());
        }

        public bool HasEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            if(Behaviours.ContainsKey(uiBehaviour)) {
                List<LuaTableAndFunction> list = Behaviours[uiBehaviour];
                return CheckLuaFunIsRegister(list, luafunc);
            }
            return false;
        }

        /// <summary>
        /// True while the control has at least one registered function, since the last removal also
        /// drops the key.
        /// </summary>
        public bool HasEventListener(UIBehaviour uiBehaviour) {
            if(uiBehaviour == null) return false;
            if(Behaviours.ContainsKey(uiBehaviour)) {
                return true;
            }
            return false;
        }

        public void AddEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            AddEventListener(uiBehaviour, luafunc, null);
        }

        /// <summary>
        /// Same flow as AddEventListener, but with no self table. The InputField hook is
        /// onValueChanged, and it only applies if this call is what hooks the control.
        /// </summary>
        public void AddInputListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            if(uiBehaviour == null || luafunc == null) return;
            List<LuaTableAndFunction> list = null;
            if(Behaviours.ContainsKey(uiBehaviour)) {
                list = Behaviours[uiBehaviour];
            } else {
                list = new List<LuaTableAndFunction>();
                // The inputChangeEvent flag makes an InputField report every keystroke through
                // onValueChanged instead of only onEndEdit. The flag counts when the component is
                // hooked up: the first time it is seen, or again when its only function is
                // registered again.
                InitBehaviourEvent(uiBehaviour, true);
                Behaviours[uiBehaviour] = list;
            }
            
            // Registering a function that is already present removes it and adds it again. This
            // keeps one entry and moves it to the end of the call order.
            if(CheckLuaFunIsRegister(list, luafunc)) RemoveEventListener(uiBehaviour, luafunc);
            if(!Behaviours.ContainsKey(uiBehaviour)) {
                InitBehaviourEvent(uiBehaviour, true);
                Behaviours[uiBehaviour] = list;
            }
            var instance = new LuaTableAndFunction();
            instance.luaf = luafunc;
            list.Add(instance);
        }     

        public void AddEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc, LuaTable table = null) {
            if(uiBehaviour == null || luafunc == null) return;
            List<LuaTableAndFunction> list = null;
            if(Behaviours.ContainsKey(uiBehaviour)) {
                list = Behaviours[uiBehaviour];
            } else {
                list = new List<LuaTableAndFunction>();
                InitBehaviourEvent(uiBehaviour);
                Behaviours[uiBehaviour] = list;
            }
            // Removal can empty the list and drop the control from Behaviours, so the check below
            // restores both.
            if(CheckLuaFunIsRegister(list, luafunc)) RemoveEventListener(uiBehaviour , luafunc);
            if(!Behaviours.ContainsKey(uiBehaviour)) {
                InitBehaviourEvent(uiBehaviour);
                Behaviours[uiBehaviour] = list;
            }
            var instance = new LuaTableAndFunction();
            instance.luaf = luafunc;
            instance.table = table;
            list.Add(instance);
        }

        /// <summary>
        /// A control of any other type gets no hook, so functions stored for it are never called
        /// from here.
        /// </summary>
        private void InitBehaviourEvent(UIBehaviour uiBehaviour, bool inputChangeEvent = false) {
            if(uiBehaviour is Button) {
                var button = uiBehaviour as Button;
                button.onClick.AddListener(() => { ClickListener(button); });
            } else if(uiBehaviour is ScrollRect) {
                var ui = uiBehaviour as ScrollRect;
                ui.onValueChanged.AddListener((Vector2 vect2) => { ValueChangeListener(vect2, uiBehaviour); });
            } else if(uiBehaviour is Toggle) {
                var ui = uiBehaviour as Toggle;
                ui.onValueChanged.AddListener((bool bl) => { ValueChangeListener(bl, uiBehaviour); });
            } else if(uiBehaviour is MyToggle) {
                var ui = uiBehaviour as MyToggle;
                ui.onValueChanged.AddListener((bool bl) => { ValueChangeListener(bl, uiBehaviour); });
            } else if(uiBehaviour is Dropdown) {
                var ui = uiBehaviour as Dropdown;
                ui.onValueChanged.AddListener((int bl) => { ValueChangeListener(bl, uiBehaviour); });
            } else if(uiBehaviour is InputField) {
                var ui = uiBehaviour as InputField;
                if(inputChangeEvent) {
                    ui.onValueChanged.AddListener((string str) => { ValueChangeListener(str, uiBehaviour); });
                } else {
                    ui.onEndEdit.AddListener((string str) => { ValueChangeListener(str, uiBehaviour); });
                }

            }
        }

        /// <summary>
        /// Linear scan comparing with ==; finds the first match only.
        /// </summary>
        private bool CheckLuaFunIsRegister(List<LuaTableAndFunction> list, LuaFunction luafunc) {
            for(int i = 0; i < list.Count; i++) {
                if(list[i].luaf == luafunc) {
                    return true;
                }
            }
            return false;
        }

        public void SetButtonSound(UnityEngine.UI.Button button, string sound) {
            // The name gets the "common/" prefix here, so callers pass only the name of the clip;
            // an empty name is kept empty, so the button stays silent.
            buttonSounds[button] = string.IsNullOrEmpty(sound) ? sound : "common/" + sound;
        }

        /// <summary>
        /// After removal the button plays the default click sound again.
        /// </summary>
        public void RemoveButtonSound(UnityEngine.UI.Button button) {
            if(button != null && buttonSounds.ContainsKey(button)) {
                buttonSounds.Remove(button);
            }
        }

        /// <summary>
        /// Example with an interval of 0.5: after a click is accepted at 10.0, a click on any
        /// button at 10.3 is dropped, sound included, and one at 10.6 goes through.
        /// </summary>
        private void ClickListener(Button button) {
            if(Time.time - lastClickTime < AppConst.clickInterval && Time.timeScale > 0)
                return;
            lastClickTime = Time.time;

            // Default clip, used unless SetButtonSound stored another; a stored empty or null name
            // plays nothing.
            string sound = "common/u_000_001-1";

            if(buttonSounds.ContainsKey(button)) {
                sound = buttonSounds[button];
            }
            if(!string.IsNullOrEmpty(sound)) {
                SoundManager.PlayEffectSound(sound, "common", 0);
            }

            if(Behaviours.ContainsKey(button)) {
                List<LuaTableAndFunction> list = Behaviours[button];//不能直接遍历list,有可能list会被修改(函数内修改了点击事件，导致该函数地址改变)
                LuaTableAndFunction[] funcs = new LuaTableAndFunction[list.Count];
                list.CopyTo(funcs);
                int count = funcs.Length;
                for(int i = 0; i < count; i++) {
                    var obj = funcs[i];
                    var luaFunc = obj.luaf;
                    var luatable = obj.table;
                    // A Lua function gets (button), or (table, button) when a table was given.
                    if(luaFunc != null) {
                        if(luatable == null) {
                            luaFunc.Call(button);
                        } else {
                            luaFunc.Call(luatable, button);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// As in ClickListener, the loop runs over a copy, so a callback that changes the list for
        /// the same control does not change the loop as it runs.
        /// </summary>
        private void ValueChangeListener(object value, UIBehaviour ui) {
            if(Behaviours.ContainsKey(ui)) {
                LuaTableAndFunction[] list = Behaviours[ui].ToArray();
                for(int i = 0; i < list.Length; i++) {
                    var obj = list[i];
                    var luaFunc = obj.luaf;
                    var luatable = obj.table;
                    if(luaFunc != null) {
                        if(luatable == null) {
                            // A Lua function gets (control, value), or (table, control, value)
                            // when a table was given. The value is the event's argument: a
                            // Vector2, bool, int or string.
                            luaFunc.Call(ui, value);
                        } else {
                            luaFunc.Call(luatable, ui, value);
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Only the first matching entry is removed. It is queued in Clears rather than disposed
        /// here, so a function that removes itself during its own call is not disposed while it
        /// runs.
        /// </summary>
        public void RemoveEventListener(UIBehaviour uiBehaviour, LuaFunction luafunc) {
            List<LuaTableAndFunction> list = null;
            if(Behaviours.ContainsKey(uiBehaviour)) {
                list = Behaviours[uiBehaviour];
                for(int i = 0, count = list.Count; i < count; i++) {
                    if(list[i].luaf == luafunc) {
                        Clears.Add(list[i]);
                        list.RemoveAt(i);
                        break;
                    }
                }
                // When the last function goes, the control is unhooked and dropped from
                // Behaviours.
                if(list.Count == 0) {
                    RemoveBehaviourHandler(uiBehaviour);
                }
            }
        }

        public void RemoveEventListener(UIBehaviour uiBehaviour) {
            if(uiBehaviour != null) {
                RemoveBehaviourHandler(uiBehaviour);
            }
        }



        /// <summary>
        /// RemoveAllListeners clears every runtime listener on the event, including any added
        /// outside this class. An InputField has both events cleared since either may have been
        /// hooked. The entries go to Clears for disposal in LateUpdate. With remove false, the key
        /// is left in place, so RemoveAllListener can call this while enumerating Behaviours and
        /// clear the dictionary afterwards.
        /// </summary>
        private void RemoveBehaviourHandler(UIBehaviour uiBehaviour, bool remove = true) {
            if(uiBehaviour == null) return;
            List<LuaTableAndFunction> list = null;
            if(Behaviours.ContainsKey(uiBehaviour)) {
                list = Behaviours[uiBehaviour];
            }
            if(list != null) {
                if(uiBehaviour is Button) {
                    Button ui = uiBehaviour as Button;
                    ui.onClick.RemoveAllListeners();
                } else if(uiBehaviour is ScrollRect) {
                    ScrollRect ui = uiBehaviour as ScrollRect;
                    ui.onValueChanged.RemoveAllListeners();
                } else if(uiBehaviour is Toggle) {
                    Toggle ui = uiBehaviour as Toggle;
                    ui.onValueChanged.RemoveAllListeners();
                } else if(uiBehaviour is MyToggle) {
                    MyToggle ui = uiBehaviour as MyToggle;
                    ui.onValueChanged.RemoveAllListeners();
                } else if(uiBehaviour is Dropdown) {
                    Dropdown ui = uiBehaviour as Dropdown;
                    ui.onValueChanged.RemoveAllListeners();
                } else if(uiBehaviour is InputField) {
                    InputField ui = uiBehaviour as InputField;
                    ui.onEndEdit.RemoveAllListeners();
                    ui.onValueChanged.RemoveAllListeners();
                }
                for(int j = 0; j < list.Count; j++) {
                    Clears.Add(list[j]);
                }
                list.Clear();
                if(remove) {
                    Behaviours.Remove(uiBehaviour);
                }
            }
        }

        public void AddEventTriggerListenerEx(GameObject triggerObj,EventTriggerType eventID, LuaFunction luaf,LuaTable luat) {
            EventTrigger triggerEve = triggerObj.GetComponent<EventTrigger>();
            AddEventTriggerListenerEx(triggerEve, eventID, luaf, luat);
        }

        /// <summary>
        /// The Lua function is called with (trigger, eventID, eventData, table), with the table
        /// last.
        /// </summary>
        public void AddEventTriggerListenerEx(EventTrigger trigger,EventTriggerType eventID, LuaFunction luaf,LuaTable luat) {
            if(trigger==null) {
                return;
            }
            var entry = new EventTrigger.Entry();
            entry.eventID = eventID;
            entry.callback.AddListener( (eventData) => { OnTriggerEx(trigger, luaf, eventID, eventData,luat); });
            // The new entry is added before any old handler is removed. RemoveEventTriggerListener
            // only touches the stored old entry, so the new one is unaffected. It also deletes the
            // key, so the Add below cannot hit a duplicate.
            trigger.triggers.Add(entry);
            var func = new TriggerFunction()
            {
                eventID = eventID,
                luaf = luaf,
                luat = luat,
                eventEntry = entry
            };
            Dictionary<EventTriggerType, TriggerFunction> obj;
            if(TriggerHandlers.TryGetValue(trigger, out obj)) {
                if(obj.ContainsKey(eventID)) { 
                    RemoveEventTriggerListener(trigger, eventID );
                }
                obj.Add(eventID, func);
            } else {
                obj = new Dictionary<EventTriggerType, TriggerFunction>();
                obj.Add(eventID, func);
                TriggerHandlers.Add(trigger, obj);
            }
        }

        public void AddEventTriggerListener(GameObject triggerObj, EventTriggerType eventID, LuaFunction luaf) {
            EventTrigger triggerEve = triggerObj.GetComponent<EventTrigger>();
            AddEventTriggerListener(triggerEve, eventID, luaf);
        }

        /// <summary>
        /// Same as the Ex overload but with no table; the Lua function gets (trigger, eventID,
        /// eventData).
        /// </summary>
        public void AddEventTriggerListener(EventTrigger trigger, EventTriggerType eventID, LuaFunction luaf) {
            if(trigger == null) {
                return;
            }
            var entry = new EventTrigger.Entry();
            entry.eventID = eventID;
            entry.callback = new EventTrigger.TriggerEvent();
            entry.callback.AddListener((eventData) => { OnTrigger(trigger, luaf, eventID, eventData); } );
            trigger.triggers.Add(entry);
            var func = new TriggerFunction()
            {
                eventID = eventID,
                luaf = luaf,
                eventEntry = entry
            };
            Dictionary<EventTriggerType, TriggerFunction> obj;
            if(TriggerHandlers.TryGetValue(trigger, out obj)) {
                if(obj.ContainsKey(eventID)) {
                    RemoveEventTriggerListener(trigger, eventID);
                }
                obj.Add(eventID, func);
            } else {
                obj = new Dictionary<EventTriggerType, TriggerFunction>();
                obj.Add(eventID, func);
                TriggerHandlers.Add(trigger, obj);
            }
        }

        private void OnTrigger(EventTrigger trigger, LuaFunction luaf, EventTriggerType eventID, BaseEventData eventData) {
            // Only PointerDown is throttled, through a timer separate from the button clicks. As
            // for button clicks, the throttle is skipped while paused (timeScale 0), since
            // Time.time stops moving then. The starting value of -100 lets the first press through.
            if(eventID == EventTriggerType.PointerDown) {
                if(Time.time - lastTriggerTime < AppConst.clickInterval && Time.timeScale > 0)
                    return;
                lastTriggerTime = Time.time;
            }
            if(luaf != null) {
                luaf.Call( trigger, eventID, eventData);
            }
        }

        /// <summary>
        /// Uses the same throttle and timer as OnTrigger.
        /// </summary>
        private void OnTriggerEx(EventTrigger trigger, LuaFunction luaf, EventTriggerType eventID, BaseEventData eventData, LuaTable luat) {
            if(eventID == EventTriggerType.PointerDown) {
                if(Time.time - lastTriggerTime < AppConst.clickInterval && Time.timeScale > 0)
                    return;
                lastTriggerTime = Time.time;
            }
            if(luaf != null) {
                luaf.Call(trigger, eventID, eventData, luat);
            }
        }

        public void RemoveEventTriggerListener(GameObject triggerObj, EventTriggerType eventID) {
            EventTrigger triggerEve = triggerObj.GetComponent<EventTrigger>();
            RemoveEventTriggerListener(triggerEve, eventID);
        }

        /// <summary>
        /// Does nothing for a trigger or event type that has no handler.
        /// </summary>
        public void RemoveEventTriggerListener(EventTrigger trigger, EventTriggerType eventID) {
            Dictionary<EventTriggerType, TriggerFunction> obj;
            if(TriggerHandlers.TryGetValue(trigger, out obj)) {//如果添加是执行命令，将命令移除
                TriggerFunction function;
                if(obj.TryGetValue(eventID, out function)) {
                    RemoveTriggerListener(function);
                }
                obj.Remove(eventID);
            }
        }

        /// <summary>
        /// The trigger's Lua function is disposed at once, unlike control entries, which wait for
        /// LateUpdate. The emptied Entry stays in the trigger's list.
        /// </summary>
        private void RemoveTriggerListener(TriggerFunction triggerFun) {
            EventTrigger.Entry entry = triggerFun.eventEntry;
            LuaFunction luaf = triggerFun.luaf;
            entry.callback.RemoveAllListeners();
            if(luaf != null) {
                luaf.Dispose();
            }
        }

        /// <summary>
        /// Control entries are queued for LateUpdate disposal, while trigger functions are disposed
        /// immediately.
        /// </summary>
        public void RemoveAllListener()
        {
            Dictionary<UIBehaviour, List<LuaTableAndFunction>>.Enumerator enumerator = Behaviours.GetEnumerator();
            while(enumerator.MoveNext())
            {
                RemoveBehaviourHandler( enumerator.Current.Key,false);
            }
            Behaviours.Clear();
            Dictionary<EventTrigger, Dictionary<EventTriggerType, TriggerFunction>>.Enumerator triggerEnumerator = TriggerHandlers.GetEnumerator();
            while(triggerEnumerator.MoveNext()) {
                Dictionary<EventTriggerType, TriggerFunction>.Enumerator functionEnumerator = triggerEnumerator.Current.Value.GetEnumerator();
                while(functionEnumerator.MoveNext()) {
                    RemoveTriggerListener(functionEnumerator.Current.Value);
                }
            }
            TriggerHandlers.Clear();
        }


        public void ClearClick() {

        }

        /// <summary>
        /// 清理已移除监听缓存下来的LuaFunction和LuaTable
        /// </summary>
        void LateUpdate() {
            if(Clears.Count > 0) {
                for(int i = 0; i < Clears.Count; i++) {
                    var table = Clears[i];
                    var func = Clears[i].luaf;
                    var luat = Clears[i].table;
                    // luaf is never null here, because both add methods reject a null function.
                    func.Dispose();
                    func = null;
                    if(luat != null) {
                        luat.Dispose();
                        luat = null;
                    }
                }
                Clears.Clear();
            }
        }
    }
}
