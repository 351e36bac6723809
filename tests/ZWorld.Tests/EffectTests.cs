/*
 * Drives EffectManager through battle and UI effects. Creation loads the bundle asynchronously and
 * hands the instances, with the caller's table, to a Lua function. The tests then check layer,
 * bundle bookkeeping, playback speed, removal after a time, UI sorting and size, and disposal.
 */
using LuaFramework;
using UnityEngine;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>Battle and UI effects through EffectManager.</summary>
    public class EffectTests
    {
        static EffectManager Effects { get { return World.Mgr<EffectManager>(); } }
        static ResourceManager Res { get { return World.Mgr<ResourceManager>(); } }

        [Fact]
        public void EffectsAreMadeSizedSortedAndRemovedWhenFinished()
        {
            Scene scene = World.Boot();
            World.Lua.DoString("Made = nil function OnEffects(list, t) Made = list Tag = t.tag end");
            // A count of 2 makes two instances, handed over in one list together with the table.
            Effects.CreateEffect("effect/eff_fire", "eff_fire", World.Lua.GetFunction("OnEffects"), World.Do<LuaInterface.LuaTable>("return { tag = 'x' }"), 2);
            Assert.True(StandIn.RunUntil(() => World.Do<object>("return Made") != null));
            var made = World.Do<GameObject[]>("return Made");
            Assert.Equal(2, made.Length);
            Assert.Equal("x", World.Do<string>("return Tag"));
            Assert.Equal("Battle", LayerMask.LayerToName(made[0].layer));
            Assert.Equal("effect/eff_fire.unity3d", made[0].GetComponent<ResGCBehaviour>().abName);
            // The bundle counts one reference for the request, not one per instance.
            Assert.Equal(1, Res.GetLoadedAssetBundle("effect/eff_fire.unity3d").m_ReferencedCount);

            Effects.ResetSpeed(made[0], 2);
            // ResetSpeed with 2 sets simulatedTime to 2 on the first instance.
            Assert.Equal(2f, made[0].GetComponent<ParticleSystem>().simulatedTime);

            World.Wait(5.5f);
            Assert.True(made[0] == null && made[1] == null);
            // After 5.5 s both instances are gone and the count has dropped to -1, one release for
            // each of the two against the single reference, and the bundle is queued for unload.
            Assert.Equal(-1, Res.GetLoadedAssetBundle("effect/eff_fire.unity3d").m_ReferencedCount);
            Assert.Contains(Res.GetLoadedAssetBundle("effect/eff_fire.unity3d"), Res.WaitForUnLoads);

            var parent = new GameObject("panel");
            parent.layer = LayerMask.NameToLayer("UI");
            parent.transform.SetParent(scene.Forward.transform);
            // The expected start size of 1.25 is checked with the canvas height set to 600.
            Util.CanvasHeight = 600;
            World.Lua.DoString("Made = nil");
            Effects.CreateUIEffect("eff_fire", parent, World.Lua.GetFunction("OnEffects"), World.Do<LuaInterface.LuaTable>("return { tag = 'ui' }"));
            Assert.True(StandIn.RunUntil(() => World.Do<object>("return Made") != null));
            GameObject ui = World.Do<GameObject[]>("return Made")[0];
            Assert.Same(parent.transform, ui.transform.parent);
            // The UI effect takes its parent's layer down to the child glow, and its renderer
            // sorts at 2.
            Assert.Equal("UI", LayerMask.LayerToName(ui.transform.Find("glow").gameObject.layer));
            Assert.Equal(2, ui.GetComponentInChildren<ParticleSystemRenderer>().sortingOrder);
            Assert.Equal(1.25f, ui.GetComponent<ParticleSystem>().main.startSize.constant, 3);

            Effects.DisposeEffect("eff_fire", ui);
            // DisposeEffect destroys the instance, which reads as null after one frame.
            StandIn.Frame();
            Assert.True(ui == null);
        }
    }
}
