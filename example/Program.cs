using System;
using System.IO;
using System.Threading;
using LuaFramework;
using UnityEngine;
using ZWorld.StandIns;

namespace ZWorld.Example
{
    /// <summary>
    /// Starts the client as Unity would: the stand-in game server on 127.0.0.1 (the address in
    /// Resources/Setting.txt), the scene objects, then Main; runs frames until Application.Quit or
    /// Ctrl+C and prints the loading tips and popup text as they change.
    /// Arguments: --fresh clears the data folder first (a first start).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string dataRoot = Path.Combine(Path.GetTempPath(), "zworld-example");
            if (Array.IndexOf(args, "--fresh") >= 0 && Directory.Exists(dataRoot)) Directory.Delete(dataRoot, true);
            Application.persistentDataPath = dataRoot;
            StandIn.Echo = Array.IndexOf(args, "--quiet") < 0;

            using (var server = new GameServer(18080, Path.Combine(AppContext.BaseDirectory, "www")))
            {
                server.Status["r_ver"] = "3";
                server.Status["ver"] = "1.0.0";
                server.Status["content"] = "Welcome to ZWorld";
                server.Start();

                Scene scene = Scene.Build();
                new GameObject("Main").AddComponent<LuaFramework.Main>();
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; Application.Quit(); };

                string tips = null, popup = null;
                while (!StandIn.QuitRequested)
                {
                    StandIn.Frame();
                    if (scene.LoadTips.text != tips) Console.WriteLine("[Screen] " + (tips = scene.LoadTips.text));
                    string shown = scene.SystemTips.activeSelf ? scene.PopupText.text : null;
                    if (shown != popup && (popup = shown) != null) Console.WriteLine("[Popup] " + popup);
                    Thread.Sleep(15);
                }
            }
            return 0;
        }
    }
}
