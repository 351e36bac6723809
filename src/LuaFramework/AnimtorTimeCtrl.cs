using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Marks an effect prefab whose animator ends it; such effects get no ParticleAutoDestruction.
    /// </summary>
    public class AnimtorTimeCtrl : MonoBehaviour {
    }
}
