using System.IO;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>Battle visuals through BattleManager as StartUp creates it.</summary>
    public class BattleTests
    {
        /// <summary>
        /// The manager is looked up on each use rather than kept in a field, so each test gets
        /// whatever manager World holds after its own Boot.
        /// </summary>
        static BattleManager Battle { get { return World.Mgr<BattleManager>(); } }

        [Fact]
        public void CharactersMapsHurtTextFightPrefabsAndClear()
        {
            Scene scene = World.Boot();
            // Cb stores its whole argument list as one entry, so #Seen counts the callbacks
            // received so far.
            World.Lua.DoString("Seen = {} function Cb(...) Seen[#Seen + 1] = {...} end");

            Battle.LoadCharacter("R_Hero", World.Lua.GetFunction("Cb"));
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return #Seen") == 1));
            GameObject hero = Battle.CreateCharacter("R_Hero");
            Assert.Same(scene.Battle.transform, hero.transform.parent);
            // A created character is expected under the Battle object at local (0, 0, 100).
            Assert.Equal(new Vector3(0, 0, 100), hero.transform.localPosition);
            Assert.Equal("Battle", LayerMask.LayerToName(hero.transform.Find("HeadPoint").gameObject.layer));

            Battle.CreateFrontMap("1", World.Lua.GetFunction("Cb"));
            Battle.CreateCenterMap("1", World.Lua.GetFunction("Cb"));
            Battle.CreateFrontMap("9", World.Lua.GetFunction("Cb"));
            // Seen goes from 1 to 3, so two of the three map requests above have called back when
            // this wait ends.
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return #Seen") == 3));
            Assert.Same(scene.Forward.transform, scene.Forward.transform.Find("front1").parent);
            Assert.NotNull(World.Mgr<PanelManager>().MapLayer.Find("center1"));

            // Type 2 with an empty table is expected to produce a CritNum object under Forward
            // that shows the given text.
            Battle.CreateHurtTxt("-120", 2, World.Lua.GetFunction("Cb"), World.Do<LuaInterface.LuaTable>("return {}"));
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return #Seen") == 4));
            Text crit = scene.Forward.transform.Find("CritNum").GetComponent<Text>();
            Assert.Equal("-120", crit.text);
            Battle.CreateHurtTxt("-1", 0, World.Lua.GetFunction("Cb"), null);
            StandIn.RunFrames(3);
            // The type-0 call passes a null table, and after three frames no CommonHurtNum is
            // expected under Forward.
            Assert.Null(scene.Forward.transform.Find("CommonHurtNum"));

            Battle.CreateFightPrefab("eff_fire", "effect/eff_fire", World.Lua.GetFunction("Cb"));
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return #Seen") == 5));
            Battle.CreateFightPrefab("eff_fire", "effect/eff_fire", World.Lua.GetFunction("Cb"));
            // No frames are stepped between the second request and this check, so a repeated
            // prefab name must call back within the call itself.
            Assert.Equal(6, World.Do<int>("return #Seen"));
            Assert.Equal("Forward", LayerMask.LayerToName(scene.Forward.transform.Find("eff_fire").gameObject.layer));

            Transform layer = Battle.GetEffectLayer();
            Assert.Same(layer, Battle.GetEffectLayer());
            new GameObject("spark").transform.SetParent(layer);
            new GameObject("smoke").transform.SetParent(layer);
            Battle.DestroyEffect();
            // One frame is stepped before counting children because, as with Unity's Destroy,
            // removal happens at the end of a frame.
            StandIn.Frame();
            Assert.Equal(0, layer.childCount);

            new GameObject("stray").transform.SetParent(scene.Canvas.transform);
            Battle.ClearChild();
            StandIn.Frame();
            Assert.Null(scene.Forward.transform.Find("CritNum"));
            Assert.NotNull(scene.Forward.transform.Find("Load"));
            Assert.NotNull(scene.Forward.transform.Find("SystemTips"));
            Assert.Null(scene.Canvas.transform.Find("stray"));
            Assert.NotNull(scene.Battle.transform.Find("BattleCamera"));
            // ClearChild is expected to remove CritNum, the stray Canvas child and the hero, while
            // Load, SystemTips and BattleCamera stay; hero == null relies on Unity's overloaded
            // equality for destroyed objects.
            Assert.True(hero == null);
        }

        /// <summary>Queued loads run one at a time; a load that never answers is given up after three seconds.</summary>
        [Fact]
        public void CharacterQueueRunsOneAtATimeWithAWatchdog()
        {
            World.Boot();
            // Deleting the hero bundle means the first queued load never answers, so the later
            // loads can only run once the watchdog gives it up.
            File.Delete(Util.DataPath + "3dmodel/r_hero.unity3d");
            World.Lua.DoString("Order = {} Objs = {} function Got(go, t) Order[#Order + 1] = t.tag Objs[#Objs + 1] = go end");
            Battle.LoadCharacterAndCreate("R_Hero", World.Lua.GetFunction("Got"), World.Do<LuaInterface.LuaTable>("return { tag = 'a' }"));
            Battle.LoadCharacterAndCreate("front1", World.Lua.GetFunction("Got"), World.Do<LuaInterface.LuaTable>("return { tag = 'b' }"));
            Battle.LoadCharacterAndCreate("center1", World.Lua.GetFunction("Got"), World.Do<LuaInterface.LuaTable>("return { tag = 'c' }"));
            World.Wait(2.5f);
            // At 2.5 s the first load still blocks the queue, so nothing has called back yet.
            Assert.Equal(0, World.Do<int>("return #Order"));
            World.Wait(1);
            // After another second, at 3.5 s in total and past the three-second limit, b and c run
            // in order and a never reports.
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return #Order") == 2));
            Assert.Equal("b c", World.Do<string>("return table.concat(Order, ' ')"));
            GameObject map = World.Do<GameObject>("return Objs[1]");
            Assert.Equal("front1", map.name);
            Assert.NotNull(map.GetComponent<LuaFramework.AnimationEvent>());
        }

        [Fact]
        public void TweenTimelinesCallLua()
        {
            Scene scene = World.Boot();
            // C stores only its argument count, so Calls[2] == 2 and Calls[3] == 3 check how many
            // values each tween passes on completion.
            World.Lua.DoString("Calls = {} function S(t) Calls[#Calls + 1] = 'start' end function U(t) Calls.updated = true end function C(...) Calls[#Calls + 1] = select('#', ...) end");
            var mover = new GameObject("mover");
            Battle.DoMove(mover.transform, new Vector3(10, 0, 0), 0.2f, 1, World.Lua.GetFunction("S"), World.Lua.GetFunction("U"), World.Lua.GetFunction("C"), World.Do<LuaInterface.LuaTable>("return {}"));
            World.Wait(0.4f);
            // DoMove is expected to end exactly at its target within 0.4 s.
            Assert.Equal(new Vector3(10, 0, 0), mover.transform.position);
            Assert.Equal("start 2", World.Do<string>("return Calls[1] .. ' ' .. Calls[2]"));
            Assert.True(World.Do<bool>("return Calls.updated"));
            Battle.ShootEffectMove(mover.transform, Vector3.zero, 0.1f, 0, World.Lua.GetFunction("C"), World.Do<LuaInterface.LuaTable>("return {}"), World.Do<LuaInterface.LuaTable>("return {}"));
            World.Wait(0.2f);
            Assert.Equal(Vector3.zero, mover.transform.position);
            Assert.Equal(3, World.Do<int>("return Calls[3]"));

            var hurt = new GameObject("hurt");
            hurt.AddComponent<Text>();
            hurt.transform.localPosition = new Vector3(0, 5, 0);
            Battle.DoHurtTxtMove(hurt, Vector3.zero, Vector3.one, 1, 0, null, null, World.Lua.GetFunction("C"), World.Do<LuaInterface.LuaTable>("return {}"));
            var kept = new GameObject("kept");
            kept.AddComponent<Text>();
            Battle.DoHurtTxtMove2(kept, Vector3.zero, Vector3.one, 1, 0, null, null, World.Lua.GetFunction("C"), World.Do<LuaInterface.LuaTable>("return {}"));
            World.Wait(0.3f);
            Assert.Equal(Vector3.one, hurt.transform.localScale);
            Assert.Equal(1f, hurt.GetComponent<Text>().material.color.a, 3);
            World.Wait(0.7f);
            Assert.True(hurt == null);
            Assert.True(kept != null);
            // kept starts at local y 0, so the expected sum of 75 means DoHurtTxtMove2 leaves it
            // 70 units up, faded to alpha 0 and not destroyed.
            Assert.Equal(75f, 5 + kept.transform.localPosition.y, 3);
            Assert.Equal(0f, kept.GetComponent<Text>().material.color.a, 3);
            // Five entries: 'start', then 2 and 3 from the two moves, then one from each hurt-text
            // tween.
            Assert.Equal(5, World.Do<int>("return #Calls"));
        }

        [Fact]
        public void CanvasSizeFollowsAResizeForType1100()
        {
            World.Boot();
            World.Lua.DoString("Codes = {} Network.OnSocket = function(code) Codes[#Codes + 1] = code end");
            Screen.width = 2000;
            Screen.height = 1000;
            StandIn.RunFrames(2);
            // With a 2000 x 1000 screen and the default socket type, the canvas height is expected
            // to be 750.
            Assert.Equal(750f, Util.CanvasHeight);

            AppConst.socketType = 1100;
            StandIn.RunFrames(3);
            Assert.Equal(1334f, Util.CanvasWidth);
            Assert.Equal(667f, Util.CanvasHeight);
            // After switching to type 1100, the canvas is expected to be 1334 x 667, and Lua's
            // Network.OnSocket to receive 20000009 as its first code.
            Assert.Equal(20000009, World.Do<int>("return Codes[1]"));

            Screen.width = 1000;
            StandIn.RunFrames(2);
            Assert.Equal(750f, Util.CanvasHeight);
            // After narrowing the screen to 1000 x 1000, the canvas is expected to be 750 x 750.
            Assert.Equal(750f, Util.CanvasWidth);
        }
    }
}
