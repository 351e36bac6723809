/*
 * Starts the game on an empty data folder against the local server and CDN with open_gameload set
 * to 1. The start then downloads the compressed package, unpacks it and goes on to Lua. The tests
 * check the progress text, the files left behind, a package that is missing and retried, and
 * entries whose paths leave the data folder.
 */
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>The full package on a first start with open_gameload 1.</summary>
    public class PackageTests
    {
        [Fact]
        public void PackageIsDownloadedUnpackedAndUpdated()
        {
            World.Fresh();
            World.Server.Status["open_gameload"] = 1;
            var scene = World.StartMain();
            bool sawProgress = false, sawRelease = false;
            // Both flags are sticky: LoadTips is sampled each frame, and AppConst.LuaOK ends the
            // wait, for up to 20 s.
            Assert.True(StandIn.RunUntil(() =>
            {
                sawProgress |= scene.LoadTips.text.StartsWith("Loading compressed package... ");
                sawRelease |= scene.LoadTips.text.StartsWith(StartLoading.Release_Tips);
                return AppConst.LuaOK;
            }, 20));
            Assert.True(sawProgress);
            // The release tip never appears on this path.
            Assert.False(sawRelease);
            // The unpacked files.txt equals the CDN copy, and the package's bundles land in the
            // data folder.
            Assert.Equal(File.ReadAllText(Path.Combine(World.CdnRoot, "cdn/files.txt")), File.ReadAllText(Util.DataPath + "files.txt"));
            Assert.True(File.Exists(Util.DataPath + "effect/eff_fire.unity3d"));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "zwroldLib")));
        }

        /// <summary>A package missing on the CDN is fetched again from Update, once a failure and with no exception, until it is there.</summary>
        [Fact]
        public void MissingPackageIsRetriedUntilItIsThere()
        {
            World.Fresh();
            // A private copy of the CDN lets the package be moved away without touching other
            // tests.
            string zip = Path.Combine(World.CopyOfCdn(), "cdn/zworld.txt");
            File.Move(zip, zip + ".away");
            World.Server.Status["open_gameload"] = 1;
            var scene = World.StartMain();
            int firstFrame = Time.frameCount;
            // With no package, three seconds pass without Lua starting.
            Assert.False(StandIn.RunUntil(() => AppConst.LuaOK, 3));
            // Each failure is restarted once, from Update: at most one download a frame.
            lock (StandIn.Logs) Assert.InRange(StandIn.Logs.FindAll(l => l.StartsWith("[Error] HttpDownLoad")).Count, 1, Time.frameCount - firstFrame + 1);
            // The progress text stays on the package stage while it waits.
            Assert.StartsWith("Loading compressed package... ", scene.LoadTips.text);
            File.Move(zip + ".away", zip);
            // Once the package is back a retry succeeds, and no exception was logged along the
            // way.
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK, 20));
            lock (StandIn.Logs) Assert.DoesNotContain(StandIn.Logs, l => l.StartsWith("[Exception]"));
        }

        /// <summary>Entries that resolve outside the data folder are skipped; the rest unpack.</summary>
        [Fact]
        public void EntriesOutsideTheDataFolderAreSkipped()
        {
            World.Fresh();
            string cdn = World.CopyOfCdn();
            string zipPath = Path.Combine(cdn, "cdn/zworld.txt");
            using (var zip = new ZipFile(zipPath))
            {
                zip.BeginUpdate();
                // One entry climbs out of the data folder; the other climbs out into a sibling
                // folder.
                zip.Add(new World.TextSource("escaped"), "../outside.txt");
                zip.Add(new World.TextSource("escaped"), "../zworld-x/a.txt");
                zip.CommitUpdate();
            }
            World.Server.Status["open_gameload"] = 1;
            World.StartMain();
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK, 20));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "outside.txt")));
            Assert.False(Directory.Exists(Path.Combine(Application.persistentDataPath, "zworld-x")));
            // Both are skipped with a log line, while the rest of the package unpacks and Lua
            // starts.
            Assert.Contains(StandIn.Logs, l => l.Contains("Skip zip entry outside data path"));
        }
    }
}
