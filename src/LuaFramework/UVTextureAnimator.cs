using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Marks a UI effect animated by its texture's UVs; such effects get no ParticleAutoDestruction.
    /// </summary>
    public class UVTextureAnimator : MonoBehaviour {
    }
}
