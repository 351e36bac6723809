/*
 * Serializable settings for one named prefab pool: its size and fixed-size flag.
 */
using UnityEngine;

namespace LuaFramework
{
    [System.Serializable]
    public class PoolInfo
    {
        public string poolName;
        public GameObject prefab;
        public int poolSize;
        public bool fixedSize;
    }
}  
