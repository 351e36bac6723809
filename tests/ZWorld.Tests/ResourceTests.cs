/*
 * Exercises ResourceManager as the booted world creates it. It covers asynchronous prefab and
 * sprite loads with C# and Lua callbacks, and reference counts kept on each bundle and its
 * dependencies. It also covers the unload queue with its deadlines, bundles marked forever, the
 * unload-all variants and failed loads. Load is the shared helper: it asks for one asset and pumps
 * frames until the callback has delivered the objects.
 */
using System.IO;
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Asset bundles through ResourceManager as StartUp creates it.</summary>
    public class ResourceTests
    {
        static ResourceManager Res { get { return World.Mgr<ResourceManager>(); } }
        /// <summary>
        /// Returns the loaded bundle record by full name, which reads as null once the bundle is
        /// unloaded.
        /// </summary>
        static AssetBundleInfo Info(string name) { return Res.GetLoadedAssetBundle(name); }

        static Object[] Load(string ab, string asset)
        {
            Object[] got = null;
            Res.LoadPrefab(ab, asset, objs => got = objs);
            Assert.True(StandIn.RunUntil(() => got != null));
            return got;
        }

        [Fact]
        public void LoadsPrefabsSpritesAndCallsBackCSharpAndLua()
        {
            World.Boot();
            Object[] got = Load("eff_fire", "eff_fire");
            var fire = Assert.IsType<GameObject>(got[0]);
            Assert.NotNull(fire.GetComponent<ParticleSystem>());
            Assert.NotNull(fire.transform.Find("glow").GetComponent<ParticleSystemRenderer>());
            // Loading eff_fire also loads its dependency commonresources, and GetPrefab returns
            // the same cached object.
            Assert.NotNull(Info("effect/commonresources.unity3d"));
            Assert.Same(fire, Res.GetPrefab("eff_fire", "eff_fire"));

            World.Lua.DoString("function OnLoaded(objs) Loaded = objs end");
            Res.LoadPrefab("front1", new[] { "front1" }, World.Lua.GetFunction("OnLoaded"));
            Assert.True(StandIn.RunUntil(() => World.Do<object>("return Loaded") != null));
            // A Lua callback receives the loaded objects as one Object[].
            var maps = Assert.IsType<Object[]>(World.Do<object>("return Loaded"));
            Assert.Equal("front1", maps[0].name);

            var img = new GameObject("icon").AddComponent<Image>();
            img.enabled = false;
            Res.LoadSourceForImage(img, "center1", "center1");
            Assert.True(StandIn.RunUntil(() => img.sprite != null));
            // The image is enabled once the sprite is set.
            Assert.True(img.enabled);
            // An unknown bundle leaves the current sprite in place, checked right after the call.
            Res.LoadSourceForImage(img, "no_such_bundle", "x");
            Assert.Equal("center1", img.sprite.name);
        }

        /// <summary>Each request counts once on the bundle and its loaded dependencies; the last release queues them with a deadline.</summary>
        [Fact]
        public void ReferenceCountsAndTheUnloadQueue()
        {
            World.Boot();
            Load("eff_fire", "eff_fire");
            Load("eff_fire", "eff_fire");
            Assert.Equal(2, Info("effect/eff_fire.unity3d").m_ReferencedCount);
            Assert.Equal(2, Info("effect/commonresources.unity3d").m_ReferencedCount);
            // Two requests count two on the bundle and two on its dependency; shared_asset is
            // loaded but counts zero.
            Assert.Equal(0, Info("shared_asset.unity3d").m_ReferencedCount);

            Res.UnloadAssetBundle("eff_fire");
            // The first release only lowers the count, so nothing is queued.
            Assert.Empty(Res.WaitForUnLoads);
            Res.UnloadAssetBundle("eff_fire");
            AssetBundleInfo fire = Info("effect/eff_fire.unity3d");
            // The last release queues the bundle and its dependency, with a deadline GC_TIME
            // seconds from now.
            Assert.Equal(2, Res.WaitForUnLoads.Count);
            Assert.Equal(Time.time + AppConst.GC_TIME, fire.unLoadTime, 3);

            // Before the deadline, a sweep unloads nothing.
            Res.UnLoadUnUsedBundle();
            Assert.NotNull(Info("effect/eff_fire.unity3d"));
            World.Wait(AppConst.GC_TIME + 0.5f);
            Res.UnLoadUnUsedBundle();
            // After the deadline the sweep drops both records, clears the AssetBundle reference
            // and empties the queue, while shared_asset stays.
            Assert.Null(Info("effect/eff_fire.unity3d"));
            Assert.Null(Info("effect/commonresources.unity3d"));
            Assert.Null(fire.m_AssetBundle);
            Assert.Empty(Res.WaitForUnLoads);
            Assert.NotNull(Info("shared_asset.unity3d"));
        }

        [Fact]
        public void SurvivalTimeTimeScaleAndReReferencing()
        {
            World.Boot();
            Load("front1", "front1");
            Res.SetAbSurvivalTime("front1", 20);
            Time.timeScale = 0.5f;
            Res.UnloadAssetBundle("front1");
            // The survival time is scaled by the time scale: 20 × 0.5 puts the deadline 10 s
            // ahead.
            Assert.Equal(Time.time + 10, Info("front1.unity3d").unLoadTime, 3);

            // Loading a queued bundle again takes it off the queue and resets its deadline to 0.
            Load("front1", "front1");
            Assert.Empty(Res.WaitForUnLoads);
            Assert.Equal(0, Info("front1.unity3d").unLoadTime);

            Load("center1", "center1");
            Res.UnloadAssetBundle("front1");
            Res.UnloadAssetBundle("center1");
            World.Wait(11);
            // With two bundles past their deadline, a sweep limited to 1 unloads one and leaves
            // the other queued.
            Res.UnLoadUnUsedBundleCount(1);
            Assert.Single(Res.WaitForUnLoads);
        }

        [Fact]
        public void ForeverBundlesAndTheUnloadAllVariants()
        {
            World.Boot();
            Load("eff_fire", "eff_fire");
            Load("r_hero", "R_Hero");
            Load("front1", "front1");
            AssetBundleInfo shared = Info("shared_asset.unity3d");
            // Releasing a forever bundle does not queue it.
            Assert.True(shared.m_forever);
            Res.UnloadAssetBundle("shared_asset");
            Assert.DoesNotContain(shared, Res.WaitForUnLoads);

            // UnLoadAllModel drops only the 3dmodel bundle; UnLoadAllBattleEff then drops eff_fire
            // but keeps its dependency commonresources.
            Res.UnLoadAllModel();
            Assert.Null(Info("3dmodel/r_hero.unity3d"));
            Assert.NotNull(Info("effect/eff_fire.unity3d"));
            Res.UnLoadAllBattleEff();
            Assert.Null(Info("effect/eff_fire.unity3d"));
            Assert.NotNull(Info("effect/commonresources.unity3d"));

            // UnLoadOne keeps the forever bundle; UnLoadByAbName removes it and clears its
            // AssetBundle.
            Res.UnLoadOne();
            Assert.NotNull(Info("shared_asset.unity3d"));
            Res.UnLoadByAbName("shared_asset");
            Assert.Null(Info("shared_asset.unity3d"));
            Assert.Null(shared.m_AssetBundle);

            Load("front1", "front1");
            // UnLoadAllBundle empties the loaded list, front1 included.
            Res.UnLoadAllBundle();
            Assert.Empty(Res.m_LoadedAssetBundles);
        }

        /// <summary>A bundle that fails to load answers Lua with no arguments, and a broken 3dmodel file is deleted.</summary>
        [Fact]
        public void FailedLoadAnswersLuaAndDeletesABrokenModel()
        {
            World.Boot();
            string model = Util.DataPath + "/3dmodel/r_hero.unity3d";
            // Writes three bytes over the model file so that the bundle cannot load.
            File.WriteAllBytes(model, new byte[] { 1, 0, 2 });
            World.Lua.DoString("Answers = {} function OnModel(...) Answers[#Answers + 1] = select('#', ...) end");
            Res.LoadPrefab("r_hero", new[] { "R_Hero" }, World.Lua.GetFunction("OnModel"));
            Assert.True(StandIn.RunUntil(() => World.Do<int>("return #Answers") == 1));
            // The failed load calls Lua back with no arguments and deletes the file.
            Assert.Equal(0, World.Do<int>("return Answers[1]"));
            Assert.False(File.Exists(model));

            Res.LoadPrefab("no_such_bundle", new[] { "x" }, World.Lua.GetFunction("OnModel"));
            // A bundle that does not exist is answered at once, without pumping frames.
            Assert.Equal(2, World.Do<int>("return #Answers"));
        }
    }
}
