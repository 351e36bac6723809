using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>Job 1: the whole start as the host runs it.</summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartExtractsUpdatesAndStartsLua()
        {
            World.Fresh();
            Scene scene = Scene.Build();
            new GameObject("Main").AddComponent<Main>();
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK, 20));

            Assert.Equal(File.ReadAllText(Path.Combine(World.CdnRoot, "cdn/files.txt")), File.ReadAllText(Util.DataPath + "files.txt"));
            Assert.True(File.Exists(Util.DataPath + "music/music_bgm_main.unity3d"));
            Assert.Equal(true, World.Do<bool>("return Game.started"));
            Assert.Equal("Loading resources...", scene.LoadTips.text);
            Assert.False(scene.SystemTips.activeSelf);
        }
    }
}
