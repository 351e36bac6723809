/*
 * When destroyed, this component unloads the asset bundle named in abName through GameManager's
 * ResManager, skipping empty names or a missing instance.
 */
using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework
{
    public class ResGCBehaviour : MonoBehaviour
    {
        public string abName;
        
        private void OnDestroy()
        {
            if (!string.IsNullOrEmpty(abName)&& GameManager.Instance!=null)
            {
                GameManager.Instance.ResManager.UnloadAssetBundle(abName, false);
            }            
        }
    }
}
