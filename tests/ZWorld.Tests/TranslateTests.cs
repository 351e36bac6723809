/*
 * Covers TranslateManager's two paths: a web request whose result goes to a Lua callback, with
 * failures only logged, and an Android call whose "text||key" answers come back through TransBack
 * to the C# callback registered under that key.
 */
using LuaFramework;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Translation to a Lua callback, and the Android translate callback.</summary>
    public class TranslateTests
    {
        [Fact]
        public void WebTranslationReachesLuaAndErrorsAreOnlyLogged()
        {
            World.Boot();
            HostMap.Hosts["translation.googleapis.com"] = "http://127.0.0.1:18080";
            World.Lua.DoString("function Translated(text) Result = text end");
            var mgr = World.Mgr<TranslateManager>();
            mgr.Translate("good morning & hello", "en", "es", World.Lua.GetFunction("Translated"), "key", "client");
            Assert.True(StandIn.RunUntil(() => World.Do<string>("return Result") != null));
            // The '&' comes back unchanged, so the text survives the request intact.
            Assert.Equal("[es] good morning & hello", World.Do<string>("return Result"));

            // Nothing listens on port 1, so the request fails, the error is logged, and the
            // callback is not run.
            HostMap.Hosts["translation.googleapis.com"] = "http://127.0.0.1:1";
            World.Lua.DoString("Result = nil");
            mgr.Translate("bye", "en", "fr", World.Lua.GetFunction("Translated"), "key", "client");
            Assert.True(StandIn.RunUntil(() => StandIn.Logs.Exists(l => l.Contains("ERROR:"))));
            StandIn.RunFrames(3);
            Assert.Null(World.Do<string>("return Result"));
        }

        /// <summary>The Android side answers "text||key"; each key's callback runs once.</summary>
        [Fact]
        public void AndroidAnswersGoToTheirCallbackOnce()
        {
            World.Boot();
            var mgr = World.Mgr<TranslateManager>();
            string got = null;
            // The callback appends what it receives, so a second delivery would show up in got.
            mgr.Translate2("Hello", "en", "es", s => got = (got ?? "") + s);
            // The last argument, 1, is the key that the "text||key" answer carries back.
            Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.googleTranslate(Hello, en, es, 1)", AndroidJavaObject.Calls);
            mgr.gameObject.SendMessage("TransBack", "Hola||1");
            // The repeated key 1 must not call back again, and key 7 has no callback registered.
            mgr.gameObject.SendMessage("TransBack", "Hola||1");
            mgr.gameObject.SendMessage("TransBack", "Salut||7");
            Assert.Equal("Hola", got);
        }
    }
}
