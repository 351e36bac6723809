/*
 * Checks that SingletonObjectManager creates each named singleton once, as a copy parented under a
 * SingleContainer object below the manager; that a second create under the same name only logs;
 * and that release deactivates the object and puts it back under the container.
 */
using LuaFramework;
using UnityEngine;
using Xunit;

namespace ZWorld.Tests
{
    /// <summary>Singleton objects.</summary>
    public class SingletonTests
    {
        [Fact]
        public void CreateGetAndRelease()
        {
            World.Boot();
            var mgr = World.Mgr<SingletonObjectManager>();
            var prefab = new GameObject("prefab");
            mgr.CreateSingleton("chat", prefab);
            // The second create with the same key is ignored and leaves a "has be Create already"
            // log entry.
            mgr.CreateSingleton("chat", new GameObject("another"));
            GameObject chat = mgr.GetSingleton("chat");
            Assert.Equal("chat", chat.name);
            // The singleton is a new copy named after its key, not the prefab that was passed in.
            Assert.NotSame(prefab, chat);
            Assert.Equal("SingleContainer", chat.transform.parent.name);
            Assert.Same(mgr.transform, chat.transform.parent.parent);
            Assert.True(mgr.HasSingleton("chat"));

            // The object is detached first to show that ReleaseSingleton puts it back under the
            // container.
            chat.transform.SetParent(null);
            mgr.ReleaseSingleton(chat);
            Assert.False(chat.activeSelf);
            Assert.Equal("SingleContainer", chat.transform.parent.name);
            // An unknown name gives null rather than an error.
            Assert.Null(mgr.GetSingleton("nobody"));
            Assert.Contains(StandIn.Logs, l => l.Contains("has be Create already:chat"));
        }
    }
}
