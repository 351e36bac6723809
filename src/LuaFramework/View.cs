using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// Base of the Lua-driven views; gives them the managers AppFacade registered at StartUp.
    /// </summary>
    public class View : MonoBehaviour {
        protected ResourceManager ResManager {
            get { return AppFacade.Instance.GetManager<ResourceManager>("ResourceManager"); }
        }

        protected UIEventManager UIEventManager {
            get { return AppFacade.Instance.GetManager<UIEventManager>("UIEventManager"); }
        }
    }
}
