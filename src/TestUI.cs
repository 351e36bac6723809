/*
 * A Unity test component that initializes the resource manager from StreamingAssets on Start. Each
 * press of the on-screen "attack" button loads a prefab from an asset bundle and instantiates it
 * under this object. It can also create a bare UI Image under a camera found by tag. load relies
 * on Start having already fetched resMgr.
 */
using UnityEngine;
using LuaFramework;
using UnityEngine.UI;

public class TestUI : Manager
{
    private ResourceManager resMgr;
    private BattleManager battleMgr;

    private Transform forward_parent;

    /// <summary>
    /// Caches the transform of the object tagged ForwardCamera and returns null while none exists,
    /// so the search repeats on every access until one appears.
    /// </summary>
    Transform ForwardParent
    {
        get
        {
            if (forward_parent == null)
            {
                GameObject forwardCamera = GameObject.FindWithTag("ForwardCamera");
                if (forwardCamera != null)
                    forward_parent = forwardCamera.transform;
            }

            return forward_parent;
        }
    }
    static System.Action sx;

    void Start()
    {
        resMgr = gameObject.GetComponent<ResourceManager>();
        battleMgr = gameObject.GetComponent<BattleManager>();

        resMgr.Initialize("StreamingAssets", () =>
        {
            Debug.Log("gamelog Initialize OK!!!");
            return;
        });
    }

    void load()
    {
        string assetName = "UVAniHHRDAdd";
        string abName = "effect/commonresources.unity3d";

        resMgr.LoadPrefab(abName, assetName, objs =>
        {
            AssetBundleInfo ab = resMgr.GetLoadedAssetBundle(abName);
            Shader ps = ab.m_AssetBundle.LoadAsset<Shader>("Assets/AssetLibary/Effect/CommonResources/UVAniHHRDAdd.shader");

            // Nothing is instantiated if the load returned no objects or the first is not a
            // GameObject.
            if (objs.Length == 0) return;
            GameObject go = objs[0] as GameObject;
            if (go == null) return;

            GameObject effect = GameObject.Instantiate(go);
            effect.name = assetName;
            effect.transform.localPosition = new Vector3(0, 0, 1);
            // The unparented clone's local position equals its world position, and SetParent keeps
            // world position by default, so the effect stays at world (0,0,1).
            effect.transform.SetParent(this.transform);
        });
    }

    private void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 80, 30), "attack"))
        {
            load();
        }
    }

    public void CreateHpBar()
    {
        GameObject obj = new GameObject();
        Image img = obj.AddComponent<Image>();
        // If no ForwardCamera-tagged object exists, the parent is null and the image stays at the
        // scene root.
        obj.transform.SetParent(this.ForwardParent);
        obj.transform.localScale = Vector3.one;
        obj.transform.localPosition = new Vector3(0, 0, 3);
    }

}
