/*
 * Tracks the UI parent. Awake stores the most recent instance in a static field. Parent looks up
 * the object tagged ForwardCamera on every read. MapLayer finds or creates a child named MapLayer
 * under that object and caches its transform.
 */
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// The UI root: the ForwardCamera object under the canvas, and the map layer below it.
    /// </summary>
    public class PanelManager : Manager {
        private static PanelManager instance;
        private Transform mapLayer;

        public static PanelManager Instance {
            get { return instance; }
        }

        void Awake() {
            instance = this;
        }

        /// <summary>
        /// This is not cached, so each read searches by tag and gets null when no active object has
        /// the tag.
        /// </summary>
        public GameObject Parent {
            get { return GameObject.FindWithTag("ForwardCamera"); }
        }

        public Transform MapLayer {
            get {
                // Unity's overloaded null check is true once the cached object is destroyed, so
                // the layer is looked up again after that.
                if (mapLayer == null) {
                    GameObject layer = Util.Child(Parent, "MapLayer");
                    if (layer == null) {
                        layer = new GameObject("MapLayer");
                        layer.layer = LayerMask.NameToLayer("UI");
                        // With false the new layer keeps its local values and sits at the parent's
                        // origin instead of keeping a world position.
                        layer.transform.SetParent(Parent.transform, false);
                    }
                    mapLayer = layer.transform;
                }
                return mapLayer;
            }
        }
    }
}
