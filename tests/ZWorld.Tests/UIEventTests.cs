/*
 * Checks that UI components wired through the event manager reach Lua handlers, which each append
 * a short tag to a global Calls table; the tests then compare the count or the space-joined tags.
 * Each test calls Setup first, so managers and Lua state come from a fresh boot. The first test
 * covers each listener kind and a Lua-backed view. The second moves the clock and Time.timeScale
 * to see which clicks and pointer-down triggers get through. The third covers duplicate
 * registration, button sounds and removal.
 */
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>UI events to Lua through UIEventManager, LuaBehaviour and EventTriggerBehaviour.</summary>
    public class UIEventTests
    {
        /// <summary>
        /// Looked up on each access, so it always gives the manager of the world the latest Boot
        /// built.
        /// </summary>
        static UIEventManager Events { get { return World.Mgr<UIEventManager>(); } }
        static LuaFunction F(string name) { return World.Lua.GetFunction(name); }
        static int Calls() { return World.Do<int>("return #Calls"); }
        /// <summary>
        /// Joining with spaces lets one assertion check both which handlers ran and their order.
        /// </summary>
        static string Log() { return World.Do<string>("return table.concat(Calls, ' ')"); }

        static void Setup()
        {
            World.Boot();
            // Each handler turns its arguments into a tag. Click logs 'table-click' when a second
            // argument arrives. Changed logs its third argument, or its second when the third is
            // nil. Trigger appends the id and the tag of a passed table. The LoginPanel functions
            // are what the view named LoginPanel below is expected to reach.
            World.Lua.DoString(@"Calls = {}
                function Click(a, b) Calls[#Calls + 1] = b and 'table-click' or 'click' end
                function Changed(a, b, c) Calls[#Calls + 1] = tostring(c == nil and b or c) end
                function Trigger(trigger, id, data, t) Calls[#Calls + 1] = 'trigger' .. id .. (t and t.tag or '') end
                LoginPanel = {}
                function LoginPanel.OnClick(go) Calls[#Calls + 1] = go and 'panel-click-go' or 'panel-click' end
                function LoginPanel.OnDestroy() Calls[#Calls + 1] = 'panel-destroyed' end");
            // Moves the clock one click interval on, so the first click of a test is not dropped
            // by the throttle.
            World.Wait(AppConst.clickInterval);
        }

        [Fact]
        public void ClicksValuesInputTriggersAndViewsReachLua()
        {
            Setup();
            var button = new GameObject("btn").AddComponent<Button>();
            Events.AddClick(button.gameObject, F("Click"));
            button.OnPointerClick(null);
            var scroll = new GameObject("scroll").AddComponent<ScrollRect>();
            // The expected entry "(0.0, 1.0)" is the position set on the next line.
            Events.AddEventListener(scroll, F("Changed"), World.Do<LuaTable>("return {}"));
            scroll.normalizedPosition = new Vector2(0, 1);
            var toggle = new GameObject("toggle").AddComponent<MyToggle>();
            Events.AddEventListener(toggle, F("Changed"));
            toggle.isOn = true;
            var drop = new GameObject("drop").AddComponent<ZDropdown>();
            Events.AddEventListener(drop, F("Changed"));
            drop.value = 2;
            var input = new GameObject("input").AddComponent<InputField>();
            Events.AddEventListener(input, F("Changed"));
            input.text = "ab";
            // The expected log holds a single "ab" for this field, while the field registered with
            // AddInputListener logs "a" and then "ab", one entry per text change.
            input.DeactivateInputField();
            var typed = new GameObject("typed").AddComponent<InputField>();
            Events.AddInputListener(typed, F("Changed"));
            typed.text = "a";
            typed.text = "ab";
            var trigger = new GameObject("trig").AddComponent<EventTrigger>();
            Events.AddEventTriggerListener(trigger, EventTriggerType.PointerUp, F("Trigger"));
            // The handler gets the event type as its id, and PointerUp's enum value is 3, which
            // gives "trigger3".
            trigger.OnPointerUp(new PointerEventData());
            Assert.Equal("click (0.0, 1.0) true 2 ab a ab trigger3", Log());

            var view = new GameObject("LoginPanel").AddComponent<LuaBehaviour>();
            view.abName = "front1";
            bool loaded = false;
            // The view's abName must name a loaded bundle, so the test runs frames until the load
            // callback fires.
            World.Mgr<ResourceManager>().LoadPrefab("front1", "front1", o => loaded = true);
            Assert.True(StandIn.RunUntil(() => loaded));
            view.SendMessage("OnClick", null);
            // OnClick with null logs "panel-click", and OnClickEvent with the GameObject logs
            // "panel-click-go".
            view.SendMessage("OnClickEvent", view.gameObject);
            LangManager.Init(new[] { "title|Hello", "" });
            var title = new GameObject("title").AddComponent<Text>();
            view.BindLangText(title, "title");
            // An unknown key leaves the text bound by the first call unchanged, as the next
            // assertion checks.
            view.BindLangText(title, "missing");
            Assert.Equal("Hello", title.text);
            Object.Destroy(view.gameObject);
            // OnDestroy runs only after a frame passes, which adds "panel-destroyed" and queues
            // the view's bundle for unloading.
            StandIn.Frame();
            Assert.Equal("click (0.0, 1.0) true 2 ab a ab trigger3 panel-click panel-click-go panel-destroyed", Log());
            Assert.Contains(World.Mgr<ResourceManager>().GetLoadedAssetBundle("front1.unity3d"), World.Mgr<ResourceManager>().WaitForUnLoads);
        }

        /// <summary>Clicks closer than clickInterval are dropped unless the game is paused; PointerDown triggers are throttled too.</summary>
        [Fact]
        public void ClickAndPointerDownThrottling()
        {
            Setup();
            var button = new GameObject("btn").AddComponent<Button>();
            // Passing a table makes every logged click read "table-click".
            Events.AddClick2(button.gameObject, F("Click"), World.Do<LuaTable>("return {}"));
            button.OnPointerClick(null);
            // Arrives within the interval and is dropped.
            button.OnPointerClick(null);
            World.Wait(AppConst.clickInterval + 0.05f);
            button.OnPointerClick(null);
            Time.timeScale = 0;
            // With timeScale 0 this click passes even though it comes right after the previous
            // one, so the count is 3: the clicks at 86, 89 and 91.
            button.OnPointerClick(null);
            Assert.Equal(3, Calls());

            Time.timeScale = 1;
            var trigger = new GameObject("trig").AddComponent<EventTrigger>();
            Events.AddEventTriggerListenerEx(trigger.gameObject, EventTriggerType.PointerDown, F("Trigger"), World.Do<LuaTable>("return { tag = 'x' }"));
            Events.AddEventTriggerListener(trigger, EventTriggerType.PointerUp, F("Trigger"));
            trigger.OnPointerDown(new PointerEventData());
            // The second PointerDown is dropped, but both PointerUp calls below are logged, giving
            // "trigger2x trigger3 trigger3". Here 2 is PointerDown's enum value and x comes from
            // the table.
            trigger.OnPointerDown(new PointerEventData());
            trigger.OnPointerUp(new PointerEventData());
            trigger.OnPointerUp(new PointerEventData());
            Assert.Equal("table-click table-click table-click trigger2x trigger3 trigger3", Log());
            Time.timeScale = 0;
            trigger.OnPointerDown(new PointerEventData());
            // While paused, both pointer-downs pass, taking the count from 6 to 8.
            trigger.OnPointerDown(new PointerEventData());
            Time.timeScale = 1;
            Assert.Equal(8, Calls());

            var behaviour = new GameObject("handler").AddComponent<EventTriggerBehaviour>();
            // The behaviour puts its own EventTrigger on the GameObject, which the next line
            // fetches.
            behaviour.AddEventTriggerHandler(EventTriggerType.PointerClick, F("Click"));
            EventTrigger own = behaviour.GetComponent<EventTrigger>();
            own.OnPointerClick(new PointerEventData());
            own.OnPointerClick(new PointerEventData());
            Assert.Equal(9, Calls());
            // Two quick clicks give one call, and it logs "table-click", so Click gets a second
            // argument.
            Assert.Equal("table-click", World.Do<string>("return Calls[9]"));
            Time.timeScale = 0;
            own.OnPointerClick(new PointerEventData());
            own.OnPointerClick(new PointerEventData());
            Time.timeScale = 1;
            Assert.Equal(11, Calls());
        }

        /// <summary>A function registered twice is called once, survives the deferred disposal, and the last removal unhooks the component.</summary>
        [Fact]
        public void DuplicatesSoundsAndCleanup()
        {
            Setup();
            bool done = false;
            // Loads the sound bundle, and the next line clears the sounds recorded so far so that
            // only this test's clicks count.
            World.Mgr<ResourceManager>().LoadPrefab("music_common", string.Empty, o => done = true);
            Assert.True(StandIn.RunUntil(() => done));
            AudioSource.PlayedAtPoint.Clear();

            var button = new GameObject("btn").AddComponent<Button>();
            Events.AddClick(button.gameObject, F("Click"));
            Events.AddClick(button.gameObject, F("Click"));
            // Registering the same function twice gives one call per click, and one sound.
            StandIn.Frame();
            button.OnPointerClick(null);
            Assert.Equal(1, Calls());
            Assert.Single(AudioSource.PlayedAtPoint);
            Events.SetButtonSound(button, string.Empty);
            Events.RemoveButtonSound(button);
            Events.SetButtonSound(button, string.Empty);
            World.Wait(0.3f);
            button.OnPointerClick(null);
            Assert.Equal(2, Calls());
            // After the sound is set, removed and set again, the second click is logged but plays
            // no sound.
            Assert.Single(AudioSource.PlayedAtPoint);

            LuaFunction f = F("Changed");
            var toggle = new GameObject("toggle").AddComponent<Toggle>();
            Events.AddEventListener(toggle, f);
            Assert.True(Events.HasEventListener(toggle, f));
            Events.RemoveEventListener(toggle, f);
            Assert.False(Events.HasEventListener(toggle));
            Assert.Equal(0, toggle.onValueChanged.GetListenerCount());
            // Removal does not dispose the function at once; it is dead only after the next frame.
            Assert.True(f.IsAlive);
            StandIn.Frame();
            Assert.False(f.IsAlive);

            Events.RemoveAllListener();
            StandIn.Frame();
            // After RemoveAllListener and a frame, the button's onClick has no listeners left.
            Assert.Equal(0, button.onClick.GetListenerCount());
            Assert.False(Events.HasEventListener(button));
        }
    }
}
