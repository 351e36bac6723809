/*
 * Calls C# classes from a Lua script through their bindings and checks the effects on both sides.
 * The calls cover static SDKManager methods and an instance InitSDK, UIHelper on a grid, a
 * transform and a slider, and the + operator on an EventObject. A second test shows how bad
 * arguments and C# exceptions come back as Lua errors.
 */
using LuaFramework;
using LuaInterface;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>SDKManager, UIHelper and EventObject reached from a Lua script.</summary>
    public class LuaBindingTests
    {
        [Fact]
        public void LuaCallsTheRegisteredClasses()
        {
            World.Boot();
            // On Android, InitSDK goes through the Java bridge that AndroidJavaObject records.
            Application.platform = RuntimePlatform.Android;
            var panel = new GameObject("panel");
            var rect = panel.AddComponent<RectTransform>();
            var grid = panel.AddComponent<GridLayoutGroup>();
            // Five 50 × 40 cells in two columns make three rows.
            grid.cellSize = new Vector2(50, 40);
            grid.constraintCount = 2;
            for (int i = 0; i < 5; i++) new GameObject("cell" + i).AddComponent<RectTransform>().SetParent(rect, false);
            var slider = new GameObject("slider").AddComponent<Slider>();
            World.Lua.DoString(@"function Run(mgr, panel, slider, ev)
                local SDK, UI = LuaFramework.SDKManager, LuaFramework.UIHelper
                SDK.TapDB_setLevel(3)
                mgr:InitSDK()
                local helper = UI.New()
                UI.FindAndSetGridLayoutGroupPadding(panel, 1, 2, 3, 4)
                UI.SetGridLayoutGroupAutoHeight(panel)
                UI.SetObjAnchoredPosition3D(panel, 5, 6, 7)
                UI.SetSliderValue(slider, 0.5)
                local value = UI.GetSliderCurValue(slider)
                local added = ev + function() end
                local ok, err = pcall(UI.SetObjLocalScale, panel, 1)
                return tostring(helper), value, added == ev, err
            end");
            var ev = new EventObject("onClick");
            // The Lua function returns the helper's string form, the slider value, whether ev +
            // function returned ev itself, and the error text of the failed pcall.
            object[] r = World.Lua.GetFunction("Run").Invoke(World.Mgr<SDKManager>(), panel, slider, ev);

            Assert.Contains("TapDB.setLevel 3", SdkCalls.Calls);
            Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.GoogleIabSetup()", AndroidJavaObject.Calls);
            Assert.Equal("LuaFramework.UIHelper", r[0]);
            // The auto height is top padding 3, three rows of 40 and bottom padding 4, so 3 + 120
            // + 4 = 127, with the padding given as left, right, top, bottom.
            Assert.Equal(3 + 3 * 40 + 4, rect.sizeDelta.y);
            Assert.Equal(new Vector3(5, 6, 7), rect.anchoredPosition3D);
            Assert.Equal(0.5, r[1]);
            // Setting 0.5 leaves the slider's maximum at 1.
            Assert.Equal(1f, slider.maxValue);
            Assert.True((bool)r[2]);
            // The + records Add as the operation and stores the function.
            Assert.Equal(EventOp.Add, ev.op);
            Assert.NotNull(ev.func);
            Assert.Contains("no overload for method takes '2' arguments", (string)r[3]);
        }

        /// <summary>A wrong argument type and a C# exception come back to Lua as errors it can catch.</summary>
        [Fact]
        public void BadCallsBecomeLuaErrors()
        {
            World.Boot();
            // Outside pcall, a Lua error reaches C# as a LuaException from DoString; inside pcall
            // the message comes back as a string.
            var ex = Assert.Throws<LuaException>(() => World.Lua.DoString("LuaFramework.UIHelper.HideChild('not a transform')"));
            Assert.Contains("UnityEngine.Transform expected, got string", ex.Message);
            Assert.Contains("invalid arguments to ctor method", World.Do<string>("local ok, err = pcall(LuaFramework.UIHelper.New, 1) return err"));
            Assert.Contains("NullReferenceException", World.Do<string>("local ok, err = pcall(LuaFramework.UIHelper.SetPivot, nil, {x = 1, y = 1}) return err"));
            // The Lua state still runs code after these errors.
            Assert.Equal(1, World.Do<int>("return 1"));
        }
    }
}
