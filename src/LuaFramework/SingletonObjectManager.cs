/*
 * Keeps at most one clone per name of a given prefab, parented under a SingleContainer child of
 * this manager that is created on first use. Callers make an entry with CreateSingleton, fetch it
 * by name with GetSingleton and hand it back with either ReleaseSingleton overload. Releasing
 * deactivates the object and moves it back under the container. Names are the only keys: creating
 * a name a second time only logs a warning and keeps the first clone.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace LuaFramework {
    public class SingletonObjectManager : Manager {

        /// <summary>
        /// One entry per name, holding the clone it was created with.
        /// </summary>
        struct SingletonObj {
            public string name;
            public bool idle;
            public GameObject gameobject;
        };

        Transform M_RootTransform = null;
        Dictionary<string, SingletonObj> M_SingletonPools = new Dictionary<string, SingletonObj>();

        /// <summary>
        /// The container is created lazily with unit scale at the manager's origin, so every clone
        /// made before or after shares the same parent.
        /// </summary>
        private Transform RootTransform {
            get {
                if (M_RootTransform == null) {
                    GameObject rootGo = new GameObject("SingleContainer");
                    rootGo.transform.SetParent(transform);
                    rootGo.transform.localScale = Vector3.one;
                    rootGo.transform.localPosition = Vector3.zero;
                    M_RootTransform = rootGo.transform;
                }
                return M_RootTransform;
            }
        }

        public void CreateSingleton(string singletonName, GameObject prefab) {
            if (M_SingletonPools.ContainsKey(singletonName)) {
                Debug.LogWarning("Single object available has be Create already:" + singletonName);
            }
            else {
                var obj = new SingletonObj();
                obj.idle = true;
                obj.name = singletonName;
                obj.gameobject = GameObject.Instantiate(prefab);
                obj.gameobject.name = singletonName;
                // Passing false keeps the prefab's local position, rotation and scale, now
                // relative to the container.
                obj.gameobject.transform.SetParent(RootTransform, false);
                M_SingletonPools.Add(singletonName, obj);
            }
        }

        public bool HasSingleton(string singletonName) {
            return M_SingletonPools.ContainsKey(singletonName);
        }

        /// <summary>
        /// The object is neither activated nor reparented here. After a release it stays inactive
        /// until the caller calls SetActive(true).
        /// </summary>
        public GameObject GetSingleton(string singletonName) {
            GameObject result = null;
            if (M_SingletonPools.ContainsKey(singletonName)) {
                SingletonObj obj = M_SingletonPools[singletonName];
                obj.idle = false;
                result = obj.gameobject;
            }
            else {
                Debug.LogWarning("No Single object has Create or it was be Distroy. Please Create First.: " + singletonName);
            }
            return result;
        }

        public void ReleaseSingleton(string singletonName) {
            GameObject result = null;
            if (M_SingletonPools.ContainsKey(singletonName)) {
                SingletonObj obj = M_SingletonPools[singletonName];
                obj.idle = true;
                result = obj.gameobject;
                result.SetActive(false);
                result.transform.SetParent(RootTransform, false);
            }
            else {
                Debug.LogWarning("No Single object has Create or it was be Distroy. Please Create First.: " + singletonName);
            }
        }

        /// <summary>
        /// Finds the name by scanning every entry for the same GameObject, so the cost grows with
        /// the pool size. An object that is not in the pool is ignored without a warning.
        /// </summary>
        public void ReleaseSingleton(GameObject result) {
            if (result == null) {
                return;
            }
            foreach (var item in M_SingletonPools) {
                if (item.Value.gameobject.Equals(result)) {
                    ReleaseSingleton(item.Key);
                    break;
                }
            }
        }
    }
}
