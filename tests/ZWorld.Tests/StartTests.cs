/*
 * Runs the start as the host does: World.Fresh and StartMain extract, compare files.txt against
 * the CDN, download what changed and start Lua. Main forwards the back key and, on a phone, the
 * pause state to Lua, and AppConst.SetBeta chooses the beta CDN. RunUntil is given 20 wherever the
 * whole start has to finish.
 */
using System.IO;
using LuaFramework;
using UnityEngine;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>The whole start as the host runs it, and the update rules.</summary>
    public class StartTests
    {
        [Fact]
        public void FirstStartExtractsUpdatesAndStartsLua()
        {
            World.Fresh();
            Scene scene = World.StartMain();
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK, 20));

            // After the start, the local files.txt matches the CDN's list.
            Assert.Equal(File.ReadAllText(Path.Combine(World.CdnRoot, "cdn/files.txt")), File.ReadAllText(Util.DataPath + "files.txt"));
            Assert.True(File.Exists(Util.DataPath + "music/music_bgm_main.unity3d"));
            Assert.True(World.Do<bool>("return Game.started"));
            Assert.Equal("Loading resources...", scene.LoadTips.text);
            Assert.Equal("v1.0.0.3", AppConst.version);
            Assert.False(scene.SystemTips.activeSelf);
        }

        /// <summary>The back key asks Lua to quit once Lua runs; a pause on a phone reaches Lua too.</summary>
        [Fact]
        public void BackKeyAndPauseReachLua()
        {
            World.Boot();
            // Replaces Game.QuitGame and OnApplicationPause with recorders, so each call adds one
            // entry to Seen.
            World.Lua.DoString("Seen = {} function Game.QuitGame() Seen[#Seen + 1] = 'quit' end function Game.OnApplicationPause(p) Seen[#Seen + 1] = p end");
            new GameObject("Main").AddComponent<Main>();
            // Waits until Main exists before sending input.
            StandIn.RunUntil(() => AppConst.socketType == 0 && Main.Instance != null);
            StandIn.PressKey(KeyCode.Escape);
            StandIn.Frame();
            // The first pause happens off a phone and must not reach Lua, so only "quit" and a
            // single True are expected.
            StandIn.Pause(true);
            Application.platform = RuntimePlatform.Android;
            StandIn.Pause(true);
            Assert.Equal("quit True", World.Do<string>("return table.concat(Seen, ' ')"));
            Assert.Contains("TapDB.onStop", SdkCalls.Calls);
        }

        /// <summary>A later start copies nothing and downloads only the file whose md5 changed on the CDN.</summary>
        [Fact]
        public void UpdateDownloadsOnlyChangedFiles()
        {
            World.Fresh();
            // The test works on a copy of the CDN, so its edits do not affect other tests.
            string cdn = World.CopyOfCdn();
            // Filling DataPath with the CDN files makes this start look like a later one, with
            // nothing left to extract.
            World.CopyDir(Path.Combine(cdn, "cdn"), Util.DataPath);
            // The file's content changes but its md5 stays the same in both lists, so the update
            // has to keep the local edit.
            File.WriteAllText(Util.DataPath + "center1.unity3d", "edited here, same md5 in both lists");
            string list = Path.Combine(cdn, "cdn/files.txt");
            File.WriteAllText(Path.Combine(cdn, "cdn/front1.unity3d"), "front1: Image\n");
            // The list entry for front1 gets the md5 of the new content, which makes it the only
            // file whose md5 differs.
            File.WriteAllText(list, File.ReadAllText(list).Replace("front1.unity3d|c2708c0c9e4691a13fa53c939a627106", "front1.unity3d|" + Md5("front1: Image\n")));

            Scene scene = World.StartMain();
            bool released = false;
            // released records whether the extraction tips were ever shown while the start ran.
            Assert.True(StandIn.RunUntil(() => { released |= scene.LoadTips.text.StartsWith(StartLoading.Release_Tips); return AppConst.LuaOK; }, 20));

            Assert.False(released);
            Assert.Equal("front1: Image\n", File.ReadAllText(Util.DataPath + "front1.unity3d"));
            Assert.Equal("edited here, same md5 in both lists", File.ReadAllText(Util.DataPath + "center1.unity3d"));
            Assert.Equal(File.ReadAllText(list), File.ReadAllText(Util.DataPath + "files.txt"));
        }

        /// <summary>A beta build of type 4 takes the beta CDN hosts even when meta-data "web" kept SetCdn from making any.</summary>
        [Fact]
        public void BetaTypeFourWithoutRotatedHosts()
        {
            World.Fresh();
            AppConst.socketType = 4;
            // A null cdnHosts matches a start where meta-data "web" stopped SetCdn from making a
            // list.
            AppConst.cdnHosts = null;
            AppConst.cdnIdx = AppConst.cdnHostErrorCount = 0;
            AppConst.SetBeta();
            Assert.Equal("http://cdn2.zworld.example/assets/GPBeta/", AppConst.WebUrl);
        }

        static string Md5(string text)
        {
            using (var md5 = System.Security.Cryptography.MD5.Create())
                return System.BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
        }
    }
}
