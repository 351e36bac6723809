/*
 * Writes the message as a Unity warning prefixed with "ErrorLog:".
 */
using UnityEngine;

namespace LuaFramework {
    public class ErrorLog {
        public static void Log(string str) {
            Debug.LogWarning("ErrorLog:" + str);
        }
    }
}
