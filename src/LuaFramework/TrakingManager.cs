/*
 * Static tracking calls for registration, login, payment start and finish, orders and named
 * events, for callers to invoke. The shown bodies do nothing, and getDeviceId returns
 * String.Empty, so callers must cope with an empty device id.
 */
using System;
using UnityEngine;

namespace LuaFramework {
    public class TrakingManager {

        public static void register(string account) {
            
        }

        public static void login(string account) {
            
        }
        public static void setryzfStart(string transactionId, string ryzfType, string currencyType, float currencyAmount) {
            
        }
		public static void setryzf(string transactionId, string ryzfType, string currencyType, float currencyAmount) {
            
        }
		public static void setOrder(string transactionId, string currencyType, float currencyAmount) {
            
        }
        public static void setEvent(string eventName) {

        }
        
        public static string getDeviceId() {
           return String.Empty;
        }
    }
}
