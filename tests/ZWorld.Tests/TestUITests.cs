/*
 * Puts TestUI on a scene object next to a ResourceManager and a BattleManager, with the CDN files
 * copied into DataPath and UpdateMode switched on so that bundles load from there. The test then
 * checks the attack effect and where the hp bar is placed.
 */
using LuaFramework;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>The test screen on a scene object.</summary>
    public class TestUITests
    {
        [Fact]
        public void AttackButtonLoadsTheEffectAndHpBarGoesUnderTheForwardCamera()
        {
            World.Fresh();
            Scene scene = Scene.Build();
            World.CopyDir(System.IO.Path.Combine(World.CdnRoot, "cdn"), Util.DataPath);
            AppConst.UpdateMode = true;
            var go = new GameObject("TestUI");
            go.AddComponent<ResourceManager>();
            go.AddComponent<BattleManager>();
            var screen = go.AddComponent<TestUI>();
            // The object is moved to x = 10, yet the effect below is expected at world position
            // (0, 0, 1).
            go.transform.localPosition = new Vector3(10, 0, 0);
            StandIn.Frame();
            // The attack is clicked only after the bundle manifest has loaded.
            Assert.True(StandIn.RunUntil(() => go.GetComponent<ResourceManager>().m_AssetBundleManifest != null));

            // Presses the GUI button labelled "attack".
            StandIn.ClickGUI("attack");
            Assert.True(StandIn.RunUntil(() => go.transform.Find("UVAniHHRDAdd") != null));
            Transform effect = go.transform.Find("UVAniHHRDAdd");
            Assert.Equal(new Vector3(0, 0, 1), effect.position);
            Assert.NotNull(effect.GetComponent<ParticleSystem>());

            screen.CreateHpBar();
            // The hp bar is added as the last child of the Forward camera.
            Transform bar = scene.Forward.transform.GetChild(scene.Forward.transform.childCount - 1);
            Assert.NotNull(bar.GetComponent<Image>());
            Assert.Equal(new Vector3(0, 0, 3), bar.localPosition);
        }
    }
}
