/*
 * Pairs an event name with one untyped parameter object, both set only through the constructor.
 */
using UnityEngine;
using LuaInterface;

public class NotiData {
    public string evName;
    public object evParam;
    public NotiData(string name, object param) {
        this.evName = name;
        this.evParam = param;
    }
}
