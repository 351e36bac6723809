/*
 * Runs the start scene into each blocking popup and checks its text and buttons: no network, a
 * server error, maintenance, a newer app version, and a package entry that cannot be written. Each
 * scenario resets state with World.Fresh, sets the server status it needs, and waits until
 * SystemTips is shown.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using UnityEngine;
using Xunit;
using ZWorld.Example;

namespace ZWorld.Tests
{
    /// <summary>The blocking popups of the start.</summary>
    public class PopupTests
    {
        /// <summary>
        /// Starts the main scene and pumps frames for up to 20 s until the condition holds, failing
        /// otherwise.
        /// </summary>
        static Scene Run(System.Func<Scene, bool> until)
        {
            Scene scene = World.StartMain();
            Assert.True(StandIn.RunUntil(() => until(scene), 20));
            return scene;
        }

        [Fact]
        public void NoNetworkShowsAPopupThatQuits()
        {
            World.Fresh();
            // Without network the popup comes before any request: no status call shows in the
            // logs.
            Application.internetReachability = NetworkReachability.NotReachable;
            Scene scene = Run(s => s.SystemTips.activeSelf);
            Assert.Equal(StartLoading.NET_STATE1, scene.PopupText.text);
            // On this popup the first button quits.
            scene.Btn1.OnPointerClick(null);
            Assert.True(StandIn.QuitRequested);
            Assert.DoesNotContain(StandIn.Logs, l => l.Contains("/api/v1/server/status/"));
        }

        [Fact]
        public void ServerErrorAndMaintenanceDisableTheClient()
        {
            World.Fresh();
            // The server's error text is shown as it is, and the second button quits too.
            World.Server.Status["error"] = "Server closed for the night";
            Scene scene = Run(s => s.SystemTips.activeSelf);
            Assert.Equal("Server closed for the night", scene.PopupText.text);
            scene.Btn2.OnPointerClick(null);
            Assert.True(StandIn.QuitRequested);

            // A second Fresh clears the first scenario before the next one is set up.
            World.Fresh();
            World.Server.Status["cdn_status"] = 1;
            // With cdn_status 1, the Server_Maintain text from loading becomes the popup, and Lua
            // never starts.
            World.Server.Status["loading"] = new System.Collections.Generic.Dictionary<string, object> { ["Server_Maintain"] = "Back soon" };
            scene = Run(s => s.SystemTips.activeSelf);
            Assert.Equal("Back soon", scene.PopupText.text);
            Assert.False(AppConst.LuaOK);
        }

        [Fact]
        public void NewerAppVersionOffersTheDownload()
        {
            World.Fresh();
            World.Server.Status["ver"] = "1.2.0";
            World.Server.Status["res_ver"] = 3;
            Scene scene = Run(s => s.SystemTips.activeSelf);
            // The text opens with the part of APK_UPDATE before its first '_' and ends with the
            // current and new versions, 1.0.0 and 1.2.0.
            Assert.StartsWith(StartLoading.APK_UPDATE.Split('_')[0], scene.PopupText.text);
            Assert.EndsWith("_1.0.0_1.2.0", scene.PopupText.text);
            // The framework is not started while this popup waits.
            Assert.False(AppFacade.isStarted);

            AppConst.PackageUrl = "market://details?id=zworld";
            // The first button opens PackageUrl and leaves the app running.
            scene.Btn1.OnPointerClick(null);
            Assert.Contains("market://details?id=zworld", StandIn.OpenedUrls);
            Assert.False(StandIn.QuitRequested);
        }

        /// <summary>A package entry that cannot be written is reported as a full disk and stops the start.</summary>
        [Fact]
        public void DiskFullWhileUnpackingStopsTheStart()
        {
            World.Fresh();
            // A package made by hand holds just two entries.
            string cdn = Path.Combine(Application.persistentDataPath, "cdnroot");
            Directory.CreateDirectory(Path.Combine(cdn, "cdn"));
            using (var zip = ZipFile.Create(Path.Combine(cdn, "cdn/zworld.txt")))
            {
                zip.BeginUpdate();
                zip.Add(new World.TextSource("x"), "lua/Main.lua");
                // The second entry is a file named lua, the same path as the folder that holds
                // lua/Main.lua, so it cannot be written.
                zip.Add(new World.TextSource("a folder's name"), "lua");
                zip.CommitUpdate();
            }
            World.Server.CdnRoot = cdn;
            World.Server.Status["open_gameload"] = 1;
            World.Server.Status["res_ver"] = 3;
            World.Server.Status["loading"] = new System.Collections.Generic.Dictionary<string, object>();
            Scene scene = Run(s => s.SystemTips.activeSelf);
            // That failure shows the disk-full text, and Lua does not start.
            Assert.Equal("Disk full,Please Clear Disk", scene.PopupText.text);
            Assert.False(AppConst.LuaOK);
        }
    }
}
