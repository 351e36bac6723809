using DG.Tweening;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>TweenManager's tweens for Lua, and the callback rules.</summary>
    public class TweenTests
    {
        static LuaInterface.LuaFunction F(string name) { return World.Lua.GetFunction(name); }

        [Fact]
        public void TweensMoveTheirTargetsAndCallLua()
        {
            World.Boot();
            // S and C add entries to Log, U only counts its calls, and C also keeps the object it
            // is given in Target.
            World.Lua.DoString("Log = {} function S(t) Log[#Log + 1] = 'start' end function U(t) Log.updates = (Log.updates or 0) + 1 end function C(t) Log[#Log + 1] = 'done' Target = t end");
            var rect = new GameObject("panel").AddComponent<RectTransform>();
            TweenManager.DoMoveAnchorPos3D(rect, new Vector3(100, 50, 0), 0.2f, 0, F("S"), F("U"), F("C"));
            var t = new GameObject("unit").transform;
            TweenManager.DoScale(t, new Vector3(2, 2, 2), 0.2f, 1);
            TweenManager.DoRotate(t, new Vector3(0, 0, 90), 0.2f, 1);
            TweenManager.DoMoveY(t, 30, 0.2f, 1);
            var img = new GameObject("img").AddComponent<Image>();
            TweenManager.DoImgFade(img, 0, 0.2f, 1);
            // Waiting 0.3 seconds outlasts every 0.2-second tween above.
            World.Wait(0.3f);

            Assert.Equal(new Vector3(100, 50, 0), rect.anchoredPosition3D);
            Assert.Equal(new Vector3(2, 2, 2), t.localScale);
            Assert.Equal(90f, t.eulerAngles.z, 3);
            Assert.Equal(30f, t.position.y, 3);
            Assert.Equal(0f, img.color.a, 3);
            Assert.Equal("start done", World.Do<string>("return table.concat(Log, ' ')"));
            Assert.True(World.Do<int>("return Log.updates") >= 2);
            // The complete callback receives the tweened object itself.
            Assert.Same(rect, World.Do<object>("return Target"));
        }

        /// <summary>Start and complete run once each and release their functions; a paused game does not stop the tween; DoKill completes.</summary>
        [Fact]
        public void CallbackRulesPauseAndKill()
        {
            World.Boot();
            World.Lua.DoString("Log = {} function S(t) Log[#Log + 1] = 'start' end function C(t) Log[#Log + 1] = 'done' end");
            LuaInterface.LuaFunction start = F("S"), complete = F("C");
            // The time scale is zero, yet the move still finishes within the wait.
            Time.timeScale = 0;
            var t = new GameObject("unit").transform;
            TweenManager.DoMoveX(t, 10, 0.2f, 0, start, null, complete);
            World.Wait(0.3f);
            Assert.Equal(10f, t.position.x, 3);
            // After running, the start and complete functions are released and no longer alive.
            Assert.False(start.IsAlive);
            Assert.False(complete.IsAlive);

            var u = new GameObject("other").transform;
            TweenManager.DoMove(u, new Vector3(5, 5, 5), 10, 0, F("S"), null, F("C"));
            StandIn.Frame();
            // Killing the tween moves the object to its end value and still runs start and
            // complete.
            TweenManager.DoKill(u);
            Assert.Equal(new Vector3(5, 5, 5), u.position);
            Assert.Equal("start done start done", World.Do<string>("return table.concat(Log, ' ')"));

            // With a null target nothing is called, so Log keeps its four entries.
            TweenManager.DoTxtFade(null, 0, 1, 0, F("S"));
            Assert.Equal(4, World.Do<int>("return #Log"));
        }
    }
}
