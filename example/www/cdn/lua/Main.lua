-- Example game script: the Lua functions the C# side calls. The real game's scripts replace it.
Game = {}
Network = {}
GlobalData = { values = { remoteCdnOpen = "0" } }

function Main()
    print("[Lua] Main: resources ready, Lua started")
    Game.started = true
    LuaFramework.SDKManager.TapDB_setLevel(1)
end

function Network.OnSocket(code, json)
    print("[Lua] Network.OnSocket " .. tostring(code) .. " " .. tostring(json))
end

function Game.QuitGame()
    print("[Lua] Game.QuitGame")
end

function Game.OnApplicationPause(paused)
    print("[Lua] Game.OnApplicationPause " .. tostring(paused))
end

function GlobalData.GetValue(key)
    return GlobalData.values[key]
end
