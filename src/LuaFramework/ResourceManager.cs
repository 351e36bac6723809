/*
 * Loads Unity asset bundles and the assets inside them for C# callbacks and Lua functions, and
 * decides when loaded bundles are released. Requests are queued per resolved bundle path in
 * m_LoadRequests, so a request that finds no queue for its path starts a loading coroutine and
 * later ones join that queue. OnLoadAsset waits on OnLoadAssetBundle, which loads each dependency
 * the manifest lists and then downloads the bundle itself into m_LoadedAssetBundles. Serving a
 * request adds a reference to the bundle and its loaded dependencies; unloading removes one, and a
 * bundle left with no references waits in WaitForUnLoads until its deadline passes. Initialize
 * must finish first, because name resolution and dependency lookup read the manifest it loads.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using System.IO;
using System;
using UnityEngine.UI;

namespace LuaFramework
{
    public class ResourceManager : Manager
    {
        /// <summary>
        /// Holds one caller's pending load: the asset type and names to read from the bundle, and
        /// the C# and Lua callbacks that receive the loaded objects.
        /// </summary>
        private class LoadAssetRequest
        {
            public Type assetType;
            /// <summary>
            /// Each name gives one slot in the result array, in the same order; an empty array
            /// loads the bundle but reads no asset.
            /// </summary>
            public string[] assetNames;
            public LuaFunction luaFunc;
            public Action<UnityEngine.Object[]> sharpFunc;
        }
        /// <summary>
        /// Base location for downloads; the bundle path is appended to it to form each request URL
        /// in OnLoadAssetBundle.
        /// </summary>
        private string m_BaseDownloadingURL = string.Empty;
        public string m_FileURL = string.Empty;

        /// <summary>
        /// Maps a bundle path to the dependency list read from the manifest on its first load; only
        /// bundles with at least one dependency get an entry, and GetLoadedAssetBundle and
        /// UnloadDependencies read it.
        /// </summary>
        private Dictionary<string, string[]> m_Dependencies = new Dictionary<string, string[]>();
        /// <summary>
        /// Bundles that finished downloading, keyed by full manifest path; an entry is added only
        /// after a successful download and removed by DoUnLoad.
        /// </summary>
        public Dictionary<string, AssetBundleInfo> m_LoadedAssetBundles = new Dictionary<string, AssetBundleInfo>();
        /// <summary>
        /// Pending requests per bundle path; a present key means a load for that bundle is still
        /// being served, which LoadAsset, OnLoadAssetBundle and UnloadAssetBundleInternal all test.
        /// </summary>
        Dictionary<string, List<LoadAssetRequest>> m_LoadRequests = new Dictionary<string, List<LoadAssetRequest>>();
        /// <summary>
        /// Every bundle path in the manifest, filled in Initialize and scanned by GetRealAssetPath
        /// to turn a short name into a full path.
        /// </summary>
        private string[] m_AllManifest;

        /// <summary>
        /// Set in isRemoteCdnOpen from the value Util.CallMethod returns.
        /// </summary>
        private int remoteCdnOpen;

        /// <summary>
        /// Bundles whose reference count reached zero, each with an unLoadTime deadline; a new
        /// reference takes a bundle back out, and the UnLoadUnUsed methods release those whose
        /// deadline has passed.
        /// </summary>
        public List<AssetBundleInfo> WaitForUnLoads = new List<AssetBundleInfo>();
        /// <summary>
        /// Counts the non-manifest bundle downloads started by OnLoadAssetBundle.
        /// </summary>
        private int count = 0;
        //保存永久不释放的ab名
        private List<string> foreverList = new List<string>();
        /// <summary>
        /// Stays null until Initialize's load completes; GetDependencies and AddReferencedCount
        /// return early while it is null.
        /// </summary>
        public AssetBundleManifest m_AssetBundleManifest = null;
        /// <summary>
        /// Cache from a lower-cased short name with the .unity3d suffix to its full manifest path,
        /// created on first use by GetRealAssetPath.
        /// </summary>
        private Dictionary<string, string> realPaths;
        private float updateTime;
        /// <summary>
        /// Reverse dependency map: for each dependency path, the bundles loaded while needing it,
        /// so DoUnLoad can release those dependents first.
        /// </summary>
        private Dictionary<string, List<string>> DependRoot = new Dictionary<string, List<string>>();

        /// <summary>
        /// The manifest bundle goes through the same queue as ordinary assets but with the
        /// AssetBundleManifest type, so OnLoadAssetBundle fetches it without a dependency lookup.
        /// Because m_AllManifest is still null here, manifestName has to resolve without the
        /// manifest list, as "StreamingAssets" or a name containing a slash. If the download fails,
        /// OnLoadAsset notifies only Lua callbacks, so initOK is not called.
        /// </summary>
        public void Initialize(string manifestName, Action initOK)
        {
            m_BaseDownloadingURL = Util.GetRelativePath();
            m_FileURL = m_BaseDownloadingURL.Replace("file://", string.Empty);
            LoadAsset<AssetBundleManifest>(manifestName, new string[] { "AssetBundleManifest" }, delegate(UnityEngine.Object[] objs)
            {
                if (objs.Length > 0)
                {
                    m_AssetBundleManifest = objs[0] as AssetBundleManifest;
                    m_AllManifest = m_AssetBundleManifest.GetAllAssetBundles();
                }
                SetForeverAsset();
                if (initOK != null)
                {
                    initOK();
                }
            });
        }

        /// <summary>
        /// Registers six fixed bundle names as permanent through SetAbForever; each name is
        /// resolved through GetRealAssetPath, so this runs only after the manifest list has loaded.
        /// </summary>
        public void SetForeverAsset()
        {
            SetAbForever("common");
            SetAbForever("chat_asset");
            SetAbForever("friend_asset");
            SetAbForever("icon_skill");
            SetAbForever("mainui_asset");
            SetAbForever("shared_asset");
        }
        /// <summary>
        /// The first returned value is turned into a string and parsed as an int; a null value
        /// becomes an empty string, which int.Parse rejects with an exception.
        /// </summary>
        public void isRemoteCdnOpen()
        {
            Debug.Log("isRemoteCdnOpen");
            object[] output = Util.CallMethod("GlobalData", "GetValue", "remoteCdnOpen");
            remoteCdnOpen = int.Parse(output[0] + "");
            Debug.Log("isRemoteCdnOpen:" + remoteCdnOpen);
        }
        #region 加载预设资源

        /// <summary>
        /// A null or empty assetName loads the bundle without reading any asset, so the callback
        /// gets an empty array while the bundle still gains one reference.
        /// </summary>
        public void LoadPrefab(string abName, string assetName, Action<UnityEngine.Object[]> func)
        {
            if (string.IsNullOrEmpty(assetName))
            {
                LoadAsset<GameObject>(abName, new string[] { }, func);
            }
            else
            {
                LoadAsset<GameObject>(abName, new string[] { assetName }, func);
            }
        }

        //加载一个prefab需要依赖很多东西，他最后返回的是该prefab内所有依赖资源 的数组
        public void LoadPrefab(string abName, string[] assetNames, Action<UnityEngine.Object[]> func)
        {
            LoadAsset<GameObject>(abName, assetNames, func);
        }

        //加载一个prefab需要依赖很多东西，他最后返回的是该prefab内所有依赖资源 的数组
        public void LoadPrefab(string abName, string[] assetNames, LuaFunction func)
        {
            // No C# callback is passed; the Lua function is called with the whole object array as
            // its single argument.
            LoadAsset<GameObject>(abName, assetNames, null, func);
        }

        //根据abName抓取一个prefab资源
        //加载一个prefab需要依赖很多东西，他最后返回的是该prefab内所有依赖资源 的数组
        public GameObject GetPrefab(string abName, string assetName)
        {
            // It starts no load: when ResManager.GetLoadedAssetBundle finds nothing for the
            // resolved path it returns null; otherwise it adds one reference, which a later
            // UnloadAssetBundle has to balance, and reads the asset synchronously.
            abName = GetRealAssetPath(abName);
            AssetBundleInfo bundleInfo = ResManager.GetLoadedAssetBundle(abName);
            if (bundleInfo == null)
                return null;
            AddReferencedCount(abName);
            return bundleInfo.m_AssetBundle.LoadAsset<GameObject>(assetName);
        }
        /// <summary>
        /// When the bundle is available the sprite is read synchronously; otherwise LoadPrefab
        /// queues a load under the GameObject type with the sprite's name, and the callback reads
        /// the sprite again as a Sprite from the loaded bundle. Only the queued path adds a bundle
        /// reference. The Lua callback gets the Image and is disposed only when a sprite is found,
        /// and a disabled Image is enabled before the sprite is set.
        /// </summary>
        private void SetSourceForImage(Image img, string abName, string assetName, LuaFunction luafunc = null)
        {
            string realName = GetRealAssetPath(abName);
            AssetBundleInfo do_bundleInfo = null;
            Sprite sp = null;
            do_bundleInfo = ResManager.GetLoadedAssetBundle(realName);
            if (do_bundleInfo != null)
            {
                sp = do_bundleInfo.m_AssetBundle.LoadAsset<Sprite>(assetName);
                if (sp != null)
                {
                    if (!img.enabled) { img.enabled = true; }
                    img.sprite = sp;
                    if (luafunc != null)
                    {
                        luafunc.Call(img);
                        luafunc.Dispose();
                        luafunc = null;
                    }
                }
            }
            else
            {

                LoadPrefab(abName, assetName, delegate(UnityEngine.Object[] objs)
                {
                    // An empty array arrives when the bundle name does not resolve or assetName is
                    // empty; nothing is assigned then.
                    if (objs.Length == 0) return;
                    do_bundleInfo = ResManager.GetLoadedAssetBundle(realName);
                    sp = do_bundleInfo.m_AssetBundle.LoadAsset<Sprite>(assetName);
                    if (sp != null)
                    {
                        if (!img.enabled) { img.enabled = true; }
                        img.sprite = sp;
                        if (luafunc != null)
                        {
                            luafunc.Call(img);
                            luafunc.Dispose();
                            luafunc = null;
                        }
                    }
                });
            }
        }
        /// <summary>
        /// Lua entry point whose callback is called with the Image once the sprite is set.
        /// </summary>
        public void LoadSourceForImage(Image img, string abName, string assetName, LuaFunction luafunc)
        {
            SetSourceForImage(img, abName, assetName, luafunc);
        }
        public void LoadSourceForImage(Image img, string abName, string assetName)
        {
            SetSourceForImage(img, abName, assetName);
        }
        #endregion

        //获得资源管理器真正的名字
        public string GetRealAssetPath(string abName)
        {
            if (realPaths == null)
            {
                realPaths = new Dictionary<string, string>();
            }
            if (abName.Equals("StreamingAssets"))
            {
                return abName;
            }
            // Names are lower-cased and given the .unity3d suffix, so "Common" and
            // "common.unity3d" both become "common.unity3d".
            abName = abName.ToLower();
            if (abName.EndsWith(".unity3d") == false)
            {
                abName += ".unity3d";
            }
            // A name with a slash is taken as a full manifest path and returned without checking
            // it against the manifest.
            if (abName.Contains("/"))
            {
                return abName;
            }
            if (realPaths.ContainsKey(abName))
            {
                return realPaths[abName];
            }
            // Otherwise the manifest list is searched for the first entry whose part after the
            // last slash equals the name; for example "ui/common.unity3d" matches
            // "common.unity3d". The match is cached, so a short name shared by two paths always
            // resolves to the earlier one in the list.
            for (int i = 0; i < m_AllManifest.Length; i++)
            {
                int index = m_AllManifest[i].LastIndexOf('/');
                string path = m_AllManifest[i].Remove(0, index + 1);
                if (path.Equals(abName))
                {
                    realPaths[abName] = m_AllManifest[i];
                    return realPaths[abName];
                }
            }
            Debug.Log("......................GetRealAssetPath Error:>>" + abName);

            // Callers must check for null: LoadAsset answers it with an empty result and
            // UnloadAssetBundle just returns.
            return null;
        }

        //通过ab包在资源管理文件里获得依赖关系的数组
        public string[] GetDependencies(string abName)
        {
            // Returns null, not an empty array, until the manifest has loaded.
            if (m_AssetBundleManifest == null)
                return null;
            string[] dependencies = m_AssetBundleManifest.GetAllDependencies(abName);
            return dependencies;
        }

        #region  根据要加载的ab名加载里面的资源
        //资源加载
        void LoadAsset<T>(string abName, string[] assetNames, Action<UnityEngine.Object[]> action = null, LuaFunction func = null) where T : UnityEngine.Object
        {
            // Makes sure one coroutine serves each bundle: the first request for a path creates
            // its queue and starts OnLoadAsset, and later requests only join that queue until
            // OnLoadAsset takes it. For example, two LoadPrefab calls for one bundle in the same
            // frame share one download, and each still gets its own callback.
            abName = GetRealAssetPath(abName);
            if (abName == null)
            {
                if (action != null)
                {
                    // C# callbacks receive an empty array here, as for a load without assets.
                    action(new UnityEngine.Object[0]);
                }
                // Lua callbacks get no arguments here, unlike a served request, which passes the
                // object array.
                if (func != null)
                {
                    func.Call();
                    func.Dispose();
                }
                return;
            }
            LoadAssetRequest request = new LoadAssetRequest();
            request.assetType = typeof(T);
            request.assetNames = assetNames;
            request.luaFunc = func;
            request.sharpFunc = action;

            List<LoadAssetRequest> requests = null;
            if (!m_LoadRequests.TryGetValue(abName, out requests))
            {
                requests = new List<LoadAssetRequest>();
                requests.Add(request);
                m_LoadRequests.Add(abName, requests);
                StartCoroutine(OnLoadAsset<T>(abName));
            }
            else
            {
                requests.Add(request);
            } 
        }

        /// <summary>
        /// Serves every queued request for a bundle with synchronous LoadAsset calls, adding one
        /// reference per request, then drops the queue. Each result holds one entry per asset name
        /// in order, with null where the bundle has no such asset.
        /// </summary>
        void ExecuteLoadRequest(string abName, AssetBundleInfo bundleInfo)
        {
            List<LoadAssetRequest> requests = null;
            if (!m_LoadRequests.TryGetValue(abName, out requests))
            {
                m_LoadRequests.Remove(abName);
                return;
            }

            for (int i = 0; i < requests.Count; i++)
            {
                string[] assetNames = requests[i].assetNames;
                List<UnityEngine.Object> result = new List<UnityEngine.Object>();
                AssetBundle ab = bundleInfo.m_AssetBundle;
                for (int j = 0; j < assetNames.Length; j++)
                {
                    string assetPath = assetNames[j];
                    result.Add(ab.LoadAsset(assetPath, requests[i].assetType));
                }
                AddReferencedCount(abName);
                if (requests[i].sharpFunc != null)
                {
                    requests[i].sharpFunc(result.ToArray());
                    requests[i].sharpFunc = null;
                }

                if (requests[i].luaFunc != null)
                {
                    requests[i].luaFunc.Call((object)result.ToArray());
                    requests[i].luaFunc.Dispose();
                    requests[i].luaFunc = null;  //方便GC回收
                }
            }
            m_LoadRequests.Remove(abName);

        }

        //增加一次引用次数
        public void AddReferencedCount(string abName)
        {
            // Nothing is counted when the bundle, or a dependency recorded for it, is not loaded,
            // because GetLoadedAssetBundle then returns null.
            AssetBundleInfo bundle = GetLoadedAssetBundle(abName);
            if (bundle == null) { return; }

            // A permanent bundle gets no count, but it is still taken off the waiting list below.
            if (!bundle.m_forever)
            {
                bundle.m_ReferencedCount++;
            }

            //如果该包在待卸载列表中则将其移除此次就不能被卸载了
            if (WaitForUnLoads.Contains(bundle))
            {
                // Clearing unLoadTime and leaving the list cancels a pending release.
                bundle.unLoadTime = 0;
                WaitForUnLoads.Remove(bundle);
            }

            // Returns before the dependency step while the manifest is null, as during
            // Initialize's own load.
            if (m_AssetBundleManifest == null) { return; }
            // GetAllDependencies lists indirect dependencies as well, and each loaded,
            // non-permanent one gains one reference per call.
            string[] depens = m_AssetBundleManifest.GetAllDependencies(abName);
            if (depens.Length > 0)
            {
                for (int i = 0; i < depens.Length; i++)
                {
                    string d_abName = depens[i];
                    AssetBundleInfo _dependsBundle = (GetLoadedAssetBundle(d_abName));
                    if (_dependsBundle != null && !_dependsBundle.m_forever)
                    {
                        _dependsBundle.m_ReferencedCount++;
                        if (WaitForUnLoads.Contains(_dependsBundle))
                        {
                            _dependsBundle.unLoadTime = 0;
                            WaitForUnLoads.Remove(_dependsBundle);
                        }
                    }
                }
            }
        }

        //根据ab名加载具体的ab包
        IEnumerator OnLoadAsset<T>(string abName) where T : UnityEngine.Object
        {
            // If the bundle is not usable yet, this waits for OnLoadAssetBundle, then reads each
            // request's assets asynchronously in queue order, running that request's callbacks
            // once its assets are in. The queue leaves m_LoadRequests before the assets are read,
            // so a LoadAsset call that arrives meanwhile starts a new coroutine rather than
            // joining this list.
            AssetBundleInfo bundleInfo = GetLoadedAssetBundle(abName);
            if (bundleInfo == null)
            {
                yield return StartCoroutine(OnLoadAssetBundle(abName, typeof(T)));
                bundleInfo = GetLoadedAssetBundle(abName);
                // Download failed: the queue is dropped and only Lua callbacks are called, with no
                // arguments; C# callbacks in the queue are not called.
                if (bundleInfo == null)
                {
                    List<LoadAssetRequest> request = null;
                    if (!m_LoadRequests.TryGetValue(abName, out request))
                    {
                        m_LoadRequests.Remove(abName);
                        yield break;
                    }
                    else
                    {
                        m_LoadRequests.Remove(abName);
                        for (int i = 0; i < request.Count; i++)
                        {
                            if (request[i].luaFunc != null)
                            {
                                request[i].luaFunc.Call();
                                request[i].luaFunc.Dispose();
                                request[i].luaFunc = null;
                            }
                        }
                        // For a path containing 3dmodel/, the bundle's file under Util.DataPath is
                        // also deleted if it exists.
                        if (abName.IndexOf("3dmodel/") >= 0)
                        {
                            if (File.Exists(Util.DataPath + "/" + abName))
                            {
                                File.Delete(Util.DataPath + "/" + abName);
                            }
                        }                      
                        Debug.Log("OnLoadAsset--->>>" + abName);
                        yield break;
                    }
                }
            }

            List<LoadAssetRequest> list = null;
            if (!m_LoadRequests.TryGetValue(abName, out list))
            {
                m_LoadRequests.Remove(abName);
                yield break;
            }
            m_LoadRequests.Remove(abName);
            // An entry whose AssetBundle is null is released through DoUnLoad, which also removes
            // it from m_LoadedAssetBundles, and the same queue is put back and served by a new
            // coroutine that downloads the bundle again.
            if (bundleInfo.m_AssetBundle == null)
            {
                if (WaitForUnLoads.Contains(bundleInfo))
                {
                    WaitForUnLoads.Remove(bundleInfo);
                }
                DoUnLoad(bundleInfo);
                m_LoadRequests.Add(abName, list);
                StartCoroutine(OnLoadAsset<T>(abName));
                yield break;
            }

            if (list != null)
            {

                for (int i = 0; i < list.Count; i++)
                {
                    string[] assetNames = list[i].assetNames;
                    List<UnityEngine.Object> result = new List<UnityEngine.Object>();
                    AssetBundle ab = bundleInfo.m_AssetBundle;
                    for (int j = 0; j < assetNames.Length; j++)
                    {
                        string assetPath = assetNames[j];
                        // Assets are awaited one after another, so a request with three names
                        // waits for three asynchronous loads before its callbacks run.
                        AssetBundleRequest request = ab.LoadAssetAsync(assetPath, list[i].assetType);
                        yield return request;
                        if (request != null)
                        {
                            result.Add(request.asset);
                        }
                        else
                        {
                            if (abName.IndexOf("3dmodel/r") >= 0)
                            {
                                if (WaitForUnLoads.Contains(bundleInfo))
                                {
                                    WaitForUnLoads.Remove(bundleInfo);
                                }
                                DoUnLoad(bundleInfo);
                                m_LoadRequests.Add(abName, list);
                                StartCoroutine(OnLoadAsset<T>(abName));
                            }
                            yield break;
                        }
                    }
                    // One reference is added per served request, even one with no asset names;
                    // each callback is cleared after it runs.
                    AddReferencedCount(abName);
                    if (list[i].sharpFunc != null)
                    {
                        list[i].sharpFunc(result.ToArray());
                        list[i].sharpFunc = null;
                    }

                    if (list[i].luaFunc != null)
                    {
                        list[i].luaFunc.Call((object)result.ToArray());
                        list[i].luaFunc.Dispose();
                        list[i].luaFunc = null;  //方便GC回收
                    }
                }
            }
        }

        //根据真正的ab名去加载
        IEnumerator OnLoadAssetBundle(string abName, Type type)
        {
            // The URL is the base location followed by the bundle path. For any bundle except the
            // manifest, the manifest's full dependency list is walked first, each dependency
            // recording this bundle in DependRoot, so m_AssetBundleManifest must already be
            // loaded.
            string url = m_BaseDownloadingURL + abName;
            UnityEngine.Networking.UnityWebRequest request = null;

            bool correct = true;
            if (type == typeof(AssetBundleManifest))
            {//下载资源管理器
                request = UnityEngine.Networking.UnityWebRequest.GetAssetBundle(url);
            }
            else
            {
                //获得依赖关系
                string[] dependencies = m_AssetBundleManifest.GetAllDependencies(abName);
                if (dependencies.Length > 0)
                {
                    if (!m_Dependencies.ContainsKey(abName))
                    {
                        // Only the first load records the list; later loads keep the stored one.
                        m_Dependencies.Add(abName, dependencies); //放入依赖关系
                    }
                    //下载它的依赖关系
                    for (int i = 0; i < dependencies.Length; i++)
                    {
                        string depName = dependencies[i];

                        if (!DependRoot.ContainsKey(depName))
                        {
                            DependRoot[depName] = new List<string>();
                        }
                        if (!DependRoot[depName].Contains(abName))
                        {
                            DependRoot[depName].Add(abName);
                        }

                        AssetBundleInfo bundleInfo = null;
                        if (m_LoadedAssetBundles.TryGetValue(depName, out bundleInfo))
                        {
                            //已经加载了不再重新下载了
                        }
                        else
                        {
                            // A dependency that is already loaded, or already being loaded by
                            // another request, is not fetched again here; the other request is
                            // awaited.
                            if (!m_LoadRequests.ContainsKey(depName))
                            {
                                // The nested call passes the same type, so the dependency also
                                // walks its own dependencies before it is downloaded.
                                yield return StartCoroutine(OnLoadAssetBundle(depName, type));
                            }
                            while (m_LoadRequests.ContainsKey(depName))
                            {
                                yield return null;
                            }
                        }
                    }
                }

                if (m_LoadedAssetBundles.ContainsKey(abName))
                {
                    yield return 0;
                }

                count++;
                request = UnityEngine.Networking.UnityWebRequest.GetAssetBundle(url);
            }
            // On an error the request is disposed and nothing is stored, which OnLoadAsset then
            // treats as a failed load.
            yield return request.Send();
            if (!string.IsNullOrEmpty(request.error))
            {
                Debug.Log("gamelog   加载错误 ............." + url + "_" + request.error);
                request.Dispose();
                yield break;
            }

            // If the bundle appeared in the pool while this download ran, the existing entry is
            // kept and the new content is not stored.
            if (m_LoadedAssetBundles.ContainsKey(abName))
            {
                Debug.Log("已经加载了资源：" + abName);
            }
            else
            {
                AssetBundle assetObj = UnityEngine.Networking.DownloadHandlerAssetBundle.GetContent(request);
                if (assetObj != null)
                {
                    AssetBundleInfo bundle = new AssetBundleInfo(assetObj, abName);
                    // A path registered by SetAbForever before it loaded becomes permanent here.
                    if (foreverList.Contains(abName))
                    {
                        bundle.m_forever = true;
                    }

                    if (!correct && !Application.isEditor)
                    {
                        bundle.m_forever = true;
                    }

                    m_LoadedAssetBundles.Add(abName, bundle);
                }
            }
            request.Dispose();
            request = null;
        }

        //根据ab名获得已经存在的ab包，并且判断该ab的依赖关系
        public AssetBundleInfo GetLoadedAssetBundle(string abName)
        {
            // Returns the bundle only when it and every dependency recorded for it in
            // m_Dependencies are loaded; if one dependency was released, the bundle counts as
            // unavailable. Any exception, such as one for a null name, is logged and also gives
            // null.
            try
            {
                AssetBundleInfo bundle = null;
                m_LoadedAssetBundles.TryGetValue(abName, out bundle);
                if (bundle == null)
                {
                    return null;
                }
                //是否为其它包依赖的包
                string[] dependencies = null;
                if (!m_Dependencies.TryGetValue(abName, out dependencies))
                {
                    return bundle;
                }

                foreach (var dependency in dependencies)
                {
                    AssetBundleInfo dependBundle;
                    m_LoadedAssetBundles.TryGetValue(dependency, out dependBundle);

                    if (dependBundle == null)
                    {
                        return null;
                    }
                }
                return bundle;
            }
            catch (Exception e)
            {
                Debug.Log("GetLoadedAssetBundle:" + e.Message);
                return null;
            }

        }

        #endregion

        #region  释放 ab包：该部分最核心的作用，大量消耗的资源gc不释放会引起内存的不断增长最终会超出 内存报错，我们将资源定义好生存时长和是否常驻就是根据项目的需要选择性的释放资源
        //释放资源
        public void UnloadAssetBundle(string abName, bool isThorough = false)
        {
            // Gives back one use of the bundle and one of each recorded dependency; a bundle whose
            // count falls to zero is not freed here but scheduled in WaitForUnLoads.
            abName = GetRealAssetPath(abName);
            if (abName == null)
                return;
            UnloadAssetBundleInternal(abName, isThorough);
            UnloadDependencies(abName, isThorough);
        }

        void UnloadDependencies(string abName, bool isThorough)
        {
            string[] dependencies = null;
            // Bundles loaded without dependencies have no entry, so only the bundle itself is
            // released.
            if (!m_Dependencies.TryGetValue(abName, out dependencies))
                return;


            foreach (var dependency in dependencies)
            {
                UnloadAssetBundleInternal(dependency, isThorough);
            }
        }

        void UnloadAssetBundleInternal(string abName, bool isThorough)
        {
            // Null is also returned when one of this bundle's recorded dependencies is gone, and
            // then no count is taken.
            AssetBundleInfo bundle = GetLoadedAssetBundle(abName);
            if (bundle == null)
            {
                return;
            }
            if (bundle.m_forever)
            {
                //永久存留区，不能释放
                return;
            }
            bundle.m_ReferencedCount--;
            // A count below zero is only logged; the bundle is still scheduled below.
            if (bundle.m_ReferencedCount < 0)
            {
                Debug.Log("UnloadAssetBundleInternal.." + abName + "_" + bundle.m_ReferencedCount);
            }
            if (bundle.m_ReferencedCount <= 0)
            {
                if (m_LoadRequests.ContainsKey(abName))
                {
                    return;     //如果当前AB处于Async Loading过程中，卸载会崩溃，只减去引用计数即可
                }

                //如果该ab包不在待卸载队列中，则将该包加入待卸载队列
                if (WaitForUnLoads.Contains(bundle) == false)
                {
                    float time = AppConst.GC_TIME;
                    // A positive survivalTime set through SetAbSurvivalTime replaces the default
                    // AppConst.GC_TIME delay.
                    if (bundle.survivalTime > 0) { time = bundle.survivalTime; }
                    // The survival time is scaled by Time.timeScale. For example, Time.time 50,
                    // survivalTime 20 and timeScale 0.5 give unLoadTime 60. With timeScale 0 the
                    // deadline is now.
                    bundle.unLoadTime = Time.time + time * Time.timeScale;     //需处理暂停游戏时的计算
                    WaitForUnLoads.Add(bundle);
                }
            }
        }

        //根据所提供的ab包 进行释放的方法
        public void DoUnLoad(AssetBundleInfo bundle, bool isThorough = false)
        {
            // Releases the bundle now, whatever its reference count: it leaves WaitForUnLoads,
            // each loaded bundle that DependRoot records as needing it is released first through
            // this same method, then the AssetBundle is unloaded with AppConst.gc_type and the
            // entry leaves m_LoadedAssetBundles. A permanent bundle only leaves the waiting list.
            // Exceptions are caught and logged.
            try
            {
                if (WaitForUnLoads.Contains(bundle))
                {
                    WaitForUnLoads.Remove(bundle);
                }

                if (bundle.m_forever)
                {
                    //永久存留区，不能释放
                    return;
                }

                //将依赖此包的包一并释放
                if (DependRoot.ContainsKey(bundle.m_abName))
                {
                    List<string> roots = DependRoot[bundle.m_abName];
                    for (int i = 0; i < roots.Count; i++)
                    {
                        string abName = GetRealAssetPath(roots[i]);
                        if (m_LoadedAssetBundles.ContainsKey(abName))
                        {
                            DoUnLoad(m_LoadedAssetBundles[abName], false);
                        }
                    }
                }


                if (bundle.m_AssetBundle != null)
                {
                    if (Application.isEditor == true)
                    {
                        bundle.m_AssetBundle.Unload(AppConst.gc_type);
                    }
                    else
                    {
                        bundle.m_AssetBundle.Unload(AppConst.gc_type);
                    }

                    // With the reference cleared, a later DoUnLoad on the same object skips the
                    // Unload call.
                    bundle.m_AssetBundle = null;
                }

                //从资源池移除
                if (m_LoadedAssetBundles.ContainsKey(bundle.m_abName))
                {
                    m_LoadedAssetBundles.Remove(bundle.m_abName);
                }
            }
            catch (Exception e)
            {
                Debug.Log(e.Message);
            }

            Debug.Log(bundle.m_abName + " has been unloaded successfully " + AppConst.gc_type);
            bundle = null;
        }

        public void SetAbSurvivalTime(string abName, float survivalTime)
        {
            // Only a loaded bundle is affected, and the value is read the next time its count
            // reaches zero, so a bundle already waiting keeps its deadline.
            abName = GetRealAssetPath(abName);
            AssetBundleInfo bundle = ResManager.GetLoadedAssetBundle(abName);
            if (bundle != null)
            {
                bundle.survivalTime = survivalTime;
            }
        }

        //将资源加入永久列表
        public void SetAbForever(string abName)
        {
            // Records the resolved path so a later download is marked permanent in
            // OnLoadAssetBundle, and marks the bundle now if it is loaded; its reference count is
            // left as it is.
            abName = GetRealAssetPath(abName);
            if (!foreverList.Contains(abName))
            {
                foreverList.Add(abName);
            }
            AssetBundleInfo bundle = ResManager.GetLoadedAssetBundle(abName);
            if (bundle != null)
            {
                bundle.m_forever = true;
            }
        }

        //通过abname直接卸载资源
        public void UnLoadByAbName(string abName)
        {
            // Clears the permanent flag and releases the bundle at once through DoUnLoad, ignoring
            // its count; the path stays in foreverList, so a later reload of it is permanent
            // again.
            abName = GetRealAssetPath(abName);
            AssetBundleInfo bundle = ResManager.GetLoadedAssetBundle(abName);
            if (bundle != null)
            {
                bundle.m_forever = false;
                DoUnLoad(bundle);
            }
        }

        //卸载所有模型资源,除了玩家
        public void UnLoadAllModel()
        {
            // Matches are gathered first and released afterwards, because DoUnLoad removes entries
            // from m_LoadedAssetBundles and changing a dictionary inside its foreach throws.
            // Permanent matches stay loaded.
            var c = new List<AssetBundleInfo>();
            foreach (KeyValuePair<string, AssetBundleInfo> item in m_LoadedAssetBundles)
            {
                if (item.Key.IndexOf("3dmodel/r") >= 0)
                {
                    c.Add(item.Value);
                }
            }
            for (int i = 0; i < c.Count; i++)
            {
                DoUnLoad(c[i]);
            }
        }

        //卸载所有战斗特技
        public void UnLoadAllBattleEff()
        {
            // Same two-pass release for paths containing effect/eff.
            var c = new List<AssetBundleInfo>();
            foreach (KeyValuePair<string, AssetBundleInfo> item in m_LoadedAssetBundles)
            {
                if (item.Key.IndexOf("effect/eff") >= 0)
                {
                    c.Add(item.Value);
                }
            }
            for (int i = 0; i < c.Count; i++)
            {
                DoUnLoad(c[i]);
            }
        }

        //释放没有使用的bundle
        public void UnLoadUnUsedBundle()
        {
            // The index steps back after each release because DoUnLoad removes the entry, moving
            // the next one into slot i. With deadlines 5, 20 and 8 at Time.time 10, the first and
            // third are released and the second stays.
            float time = Time.time;
            for (int i = 0; i < WaitForUnLoads.Count; i++)
            {
                if (time > WaitForUnLoads[i].unLoadTime)
                {
                    DoUnLoad(WaitForUnLoads[i]);
                    i--;
                }
            }
        }

        //释放没有使用的bundle
        public void UnLoadUnUsedBundleCount(int count)
        {
            // Same scan, stopping after count releases; a count of zero or less releases nothing.
            float time = Time.time;
            int rt = 0;
            for (int i = 0; i < WaitForUnLoads.Count; i++)
            {
                if (rt >= count)
                {
                    return;
                }
                if (time > WaitForUnLoads[i].unLoadTime)
                {
                    DoUnLoad(WaitForUnLoads[i]);
                    rt++;
                    i--;
                }
            }
        }

        //释放所有bundle
        public void UnLoadAllBundle()
        {
            // Every permanent flag is cleared first so DoUnLoad releases all bundles, then the
            // waiting list is emptied.
            var c = new List<AssetBundleInfo>();
            foreach (KeyValuePair<string, AssetBundleInfo> item in m_LoadedAssetBundles)
            {
                c.Add(item.Value);
            }
            for (int i = 0; i < c.Count; i++)
            {
                c[i].m_forever = false;
                Debug.Log("UnLoadAllBundle:" + c[i].m_abName + "_" + c[i].m_forever);
                DoUnLoad(c[i]);
            }
            WaitForUnLoads.Clear();
        }

        //释放第一个
        public void UnLoadOne()
        {
            // Releases the first bundle in enumeration order whose path contains neither
            // shared_asset nor chat, even a permanent one, and returns at once, so the dictionary
            // is not enumerated after DoUnLoad changes it.
            var c = new List<AssetBundleInfo>();
            foreach (KeyValuePair<string, AssetBundleInfo> item in m_LoadedAssetBundles)
            {
                if (item.Value.m_abName.IndexOf("shared_asset") < 0 && item.Value.m_abName.IndexOf("chat") < 0)
                {
                    item.Value.m_forever = false;
                    DoUnLoad(item.Value);
                    Debug.Log("UnLoadOne:" + item.Value.m_abName);
                    return;
                }
            }
        }
        #endregion

        // Update is called once per frame
        void Update()
        {
        }

        /// <summary>
        /// Logs each loaded path with its current reference count.
        /// </summary>
        public void ShowAllBundle()
        {
            
            foreach (string key in m_LoadedAssetBundles.Keys)
            {
                Debug.Log(key + "_" + m_LoadedAssetBundles[key].m_ReferencedCount);
            }
        }
    }
}
