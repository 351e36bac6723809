using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using LuaFramework;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Job 3: the full package on a first start with open_gameload 1.</summary>
    public class PackageTests
    {
        [Fact]
        public void PackageIsDownloadedUnpackedAndUpdated()
        {
            World.Fresh();
            World.Server.Status["open_gameload"] = 1;
            var scene = World.StartMain();
            bool sawProgress = false, sawRelease = false;
            Assert.True(StandIn.RunUntil(() =>
            {
                sawProgress |= scene.LoadTips.text.StartsWith("Loading compressed package... ");
                sawRelease |= scene.LoadTips.text.StartsWith(StartLoading.Release_Tips);
                return AppConst.LuaOK;
            }, 20));
            Assert.True(sawProgress);
            Assert.False(sawRelease);
            Assert.Equal(File.ReadAllText(Path.Combine(World.CdnRoot, "cdn/files.txt")), File.ReadAllText(Util.DataPath + "files.txt"));
            Assert.True(File.Exists(Util.DataPath + "effect/eff_fire.unity3d"));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "zwroldLib")));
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
                zip.Add(new World.TextSource("escaped"), "../outside.txt");
                zip.CommitUpdate();
            }
            World.Server.Status["open_gameload"] = 1;
            World.StartMain();
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK, 20));
            Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "outside.txt")));
            Assert.Contains(StandIn.Logs, l => l.Contains("Skip zip entry outside data path"));
        }
    }
}
