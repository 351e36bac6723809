using System.IO;
using LuaInterface;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Owner of the Lua state: registers the bindings, loads the Lua scripts from the resource
    /// folder and runs the entry function Main once the resources are ready.
    /// </summary>
    public class LuaManager : Manager {
        private LuaState lua;

        public LuaState State {
            get { return lua; }
        }

        public static string LuaPath {
            get { return (AppConst.UpdateMode ? Util.DataPath : Util.AppContentPath()) + "lua/"; }
        }

        public void InitStart() {
            if (lua != null) {
                lua.Dispose();
            }
            lua = new LuaState();
            lua.Start();
            LuaInterface_EventObjectWrap.Register(lua);
            LuaFramework_SDKManagerWrap.Register(lua);
            LuaFramework_UIHelperWrap.Register(lua);
            lua.AddSearchPath(LuaPath);
            lua.DoFile("Main.lua");
            CallFunction("Main");
        }

        /// <summary>
        /// Calls the function at a dotted name ("Network.OnSocket"); null when it is missing.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args) {
            if (lua == null) return null;
            LuaFunction func = lua.GetFunction(funcName);
            if (func == null) {
                Debug.LogError("Lua function not found: " + funcName);
                return null;
            }
            try {
                return func.Invoke(args);
            }
            finally {
                func.Dispose();
            }
        }

        public void LuaGC() {
            if (lua != null) {
                lua.LuaGC(LuaGCOptions.LUA_GCCOLLECT);
            }
        }

        void OnDestroy() {
            if (lua != null) {
                lua.Dispose();
                lua = null;
            }
        }
    }
}
