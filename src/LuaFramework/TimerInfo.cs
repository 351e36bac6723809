/*
 * Plain record for one timer entry: the target object and class name given to the constructor,
 * plus tick, stop and delete fields that start as 0, false and false.
 */
using System;
using LuaInterface;
using UnityEngine;

namespace LuaFramework {
    public class TimerInfo {
        public long tick;
        public bool stop;
        public bool delete;
        public UnityEngine.Object target;
        public string className;

        public TimerInfo(string className, UnityEngine.Object target) {
            this.className = className;
            this.target = target;
            this.delete = false;
        }
    }
}
