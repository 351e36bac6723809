using UnityEngine;

namespace Bases {
    /// <summary>
    /// Destroys its effect once every particle system under it has finished.
    /// </summary>
    public class ParticleAutoDestruction : MonoBehaviour {
        private ParticleSystem[] systems;

        void Start() {
            systems = GetComponentsInChildren<ParticleSystem>();
        }

        void Update() {
            if (systems == null || systems.Length == 0) return;
            foreach (ParticleSystem ps in systems) {
                if (ps != null && ps.IsAlive()) return;
            }
            Destroy(gameObject);
        }
    }
}
