using System;
using System.IO;
using LuaFramework;
using LuaInterface;
using UnityEngine;
using Xunit;
using ZWorld.Example;
using ZWorld.StandIns;

// The stand-in engine's world is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ZWorld.Tests
{
    /// <summary>
    /// A fresh engine world per test, the stand-in game server (the address in Setting.txt) and
    /// a booted client whose managers run from the example's resources.
    /// </summary>
    public static class World
    {
        public const string Cdn = "http://127.0.0.1:18080/cdn/";
        static GameServer server;
        public static string CdnRoot { get { return Path.Combine(AppContext.BaseDirectory, "www"); } }

        public static GameServer Server
        {
            get
            {
                if (server == null)
                {
                    server = new GameServer(18080, CdnRoot);
                    server.Start();
                }
                return server;
            }
        }

        /// <summary>Clears the engine, the facade and the static state a start sets.</summary>
        public static void Fresh()
        {
            StandIn.Echo = false;
            StandIn.Reset();
            AppFacade.Reset();
            string root = Path.Combine(Path.GetTempPath(), "zworld-tests");
            if (Directory.Exists(root)) Directory.Delete(root, true);
            Application.persistentDataPath = Path.Combine(root, Guid.NewGuid().ToString("N"));
            Application.platform = RuntimePlatform.LinuxPlayer;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.version = "1.0.0";
            Screen.width = 1334;
            Screen.height = 750;
            AndroidJavaObject.Answers.Clear();
            AndroidJavaObject.Calls.Clear();
            SdkCalls.Calls.Clear();
            HostMap.Hosts.Clear();
            AppConst.socketType = 0;
            AppConst.UpdateMode = false;
            AppConst.LuaOK = false;
            AppConst.resVer = AppConst.appVer = AppConst.betaVer = null;
            AppConst.open_gameload = 0;
            AppConst.cdns = null;
            AppConst.WebUrl = Cdn;
            AppConst.PackageUrl = string.Empty;
            ClientSettings.langObj = ClientSettings.langObj2 = null;
            StartLoading.Instance = null;
            Server.Gzip = Server.SplitAnswers = false;
            Server.CdnRoot = CdnRoot;
            lock (Server.Status)
            {
                Server.Status.Clear();
                Server.Status["r_ver"] = "3";
                Server.Status["ver"] = "1.0.0";
            }
        }

        /// <summary>
        /// The scene, the loading screen and AppFacade.StartUp over a data folder that already
        /// holds the CDN's files, as on a later start; returns once Lua runs.
        /// </summary>
        public static Scene Boot()
        {
            Fresh();
            Scene scene = Scene.Build();
            new StartLoading(scene.Load, scene.SystemTips);
            CopyDir(Path.Combine(CdnRoot, "cdn"), Util.DataPath);
            AppConst.UpdateMode = true;
            AppFacade.Instance.StartUp();
            Assert.True(StandIn.RunUntil(() => AppConst.LuaOK), "Lua did not start");
            return scene;
        }

        /// <summary>Builds the scene and adds Main, as the host does.</summary>
        public static Scene StartMain()
        {
            Scene scene = Scene.Build();
            new GameObject("Main").AddComponent<Main>();
            return scene;
        }

        public static T Mgr<T>() where T : class { return AppFacade.Instance.GetManager<T>(typeof(T).Name); }
        public static LuaState Lua { get { return Mgr<LuaManager>().State; } }

        /// <summary>Runs Lua code and gives back its first result.</summary>
        public static T Do<T>(string code) { return Lua.DoString<T>(code); }

        /// <summary>A copy of the CDN's folder for this test to change; the server serves it. Returns its root.</summary>
        public static string CopyOfCdn()
        {
            string cdn = Path.Combine(Application.persistentDataPath, "cdnroot");
            CopyDir(CdnRoot, cdn);
            Server.CdnRoot = cdn;
            return cdn;
        }

        /// <summary>Text as a zip entry's content.</summary>
        public class TextSource : ICSharpCode.SharpZipLib.Zip.IStaticDataSource
        {
            readonly string text;
            public TextSource(string text) { this.text = text; }
            public Stream GetSource() { return new MemoryStream(System.Text.Encoding.UTF8.GetBytes(text)); }
        }

        public static void CopyDir(string from, string to)
        {
            foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, f));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(f, target, true);
            }
        }

        /// <summary>Runs frames for the given seconds (the clock is moved on, not waited for).</summary>
        public static void Wait(float seconds)
        {
            float until = Time.realtimeSinceStartup + seconds;
            while (Time.realtimeSinceStartup < until)
            {
                StandIn.Skip(0.05f);
                StandIn.Frame();
            }
        }
    }
}
