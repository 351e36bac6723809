using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// One loaded bundle with its reference count, forever flag and unload deadline.
    /// </summary>
    public class AssetBundleInfo {
        public AssetBundle m_AssetBundle;
        public string m_abName;
        public int m_ReferencedCount;
        public bool m_forever;
        public float unLoadTime;
        public float survivalTime;

        public AssetBundleInfo(AssetBundle assetBundle, string abName) {
            m_AssetBundle = assetBundle;
            m_abName = abName;
            m_ReferencedCount = 0;
        }
    }
}
