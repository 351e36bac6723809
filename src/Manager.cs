using UnityEngine;
using LuaFramework;

/// <summary>
/// Base of the game's managers. The accessors give the managers AppFacade registered at StartUp;
/// ResManager falls back to a ResourceManager on the same object (a scene set up without the
/// facade, as TestUI's).
/// </summary>
public class Manager : MonoBehaviour {
    public ResourceManager ResManager {
        get {
            ResourceManager mgr = AppFacade.Instance.GetManager<ResourceManager>("ResourceManager");
            return mgr != null ? mgr : GetComponent<ResourceManager>();
        }
    }

    protected BattleManager BattleManager {
        get { return AppFacade.Instance.GetManager<BattleManager>("BattleManager"); }
    }

    protected PanelManager PanelManager {
        get { return AppFacade.Instance.GetManager<PanelManager>("PanelManager"); }
    }

    protected SoundManager SoundManager {
        get { return AppFacade.Instance.GetManager<SoundManager>("SoundManager"); }
    }
}
