/*
 * Holds a static list of callbacks that Update runs in the order they were added. Update iterates
 * over a copy, so an action may add or remove ticks mid-pass; a tick added during a pass first
 * runs on the next one. An action added twice runs twice per pass, and RemoveTick drops only its
 * first occurrence.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework {
    public class TickManager {

        static List<Action> actions = new List<Action>();
        static int count = 0;

        public static void AddTick(Action action) {
            actions.Add(action);
        }

        public static void RemoveTick(Action action) {
            if(actions.Contains(action)) {
                actions.Remove(action);
            }
        }

        public static void Update() {
            foreach(Action action in actions.ToArray()) {
                action();
            }
        }
    }
}
