/*
 * Plain holder for an asset bundle name, an asset name and a Lua function and table; the
 * constructor just copies its four arguments into the fields.
 */
using UnityEngine;
using LuaInterface;

namespace LuaFramework{
    /// <summary>
	/// Dll资源异步加载
	/// </summary>
	public class CharacaterLoadInfo{
		public string abName;
		public string assetName;
        public LuaFunction luaF;
        public LuaTable luaTab;

        public CharacaterLoadInfo(string abName, string assetName, LuaFunction luaF, LuaTable luaTab){
            this.abName = abName;
            this.assetName = assetName;
            this.luaF = luaF;
            this.luaTab = luaTab;
		}
	}
}
