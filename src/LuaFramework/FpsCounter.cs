using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Frames per second over each half second, for the test builds' display.
    /// </summary>
    public class FpsCounter : MonoBehaviour {
        public float fps;
        private int frames;
        private float since;

        void Update() {
            frames++;
            since += Time.unscaledDeltaTime;
            if (since >= 0.5f) {
                fps = frames / since;
                frames = 0;
                since = 0;
            }
        }
    }
}
