/*
 * Decides at start-up how the client gets its files, then brings the local copy up to date and
 * hands over to Lua. CheckExtractResource picks the path. A first start in update mode either
 * loads the full package or copies the bundled list and hands its lines to the extractor. Every
 * other start goes through StartUpdateResource. That path compares the CDN's list with the local
 * one, downloads the differing files and retries on failure. OnResourceInited runs last: it
 * initialises the asset bundles and starts Lua. The extractor and package loader carry on outside
 * this class.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace LuaFramework {
    /// <summary>
    /// The resource flow at start: a first start copies the bundled files (or loads the full
    /// package when open_gameload is 1), the update downloads what changed on the CDN, then the
    /// asset bundles are initialised and Lua is started.
    /// </summary>
    public class GameManager : Manager {
        /// <summary>
        /// Set in Awake, so Instance is null until this component has woken.
        /// </summary>
        private static GameManager instance;
        /// <summary>
        /// Counts failed update attempts since the last StartUpdateResource; RetryUpdate reads it.
        /// </summary>
        private int updateTryCount;

        public static GameManager Instance {
            get { return instance; }
        }

        void Awake() {
            instance = this;
        }

        void Start() {
            CheckExtractResource();
        }

        /// <summary>
        /// Extracts on a first start (no files.txt in the data folder); otherwise updates.
        /// </summary>
        public void CheckExtractResource() {
            bool isExists = File.Exists(Util.DataPath + "files.txt");
            // Without update mode there is nothing to extract or download, so StartUpdateResource
            // goes straight to OnResourceInited.
            if (isExists || !AppConst.UpdateMode) {
                StartUpdateResource();
                return;
            }
            if (AppConst.open_gameload == 1) {
                AssetLibLoadHelper.StartLoad();
                return;
            }
            StartCoroutine(OnExtractResource());
        }

        IEnumerator OnExtractResource() {
            // The bundled list is copied to the data folder before extraction, so its presence
            // marks later starts as not first starts.
            string listFile = Util.AppContentPath() + "files.txt";
            WWW www = new WWW(listFile);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.LogError("files.txt:" + www.error);
                // An unreadable bundled list does not stop start-up; the CDN update runs instead.
                StartUpdateResource();
                yield break;
            }
            Directory.CreateDirectory(Util.DataPath);
            File.WriteAllBytes(Util.DataPath + "files.txt", www.bytes);
            // Line endings are normalised and blank lines dropped, so each entry is one non-empty
            // line.
            string[] files = www.text.Replace("\r", string.Empty).Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
            AndroidExtractHelper.StartExtracter(files);
        }

        public void StartUpdateResource() {
            if (!AppConst.UpdateMode) {
                OnResourceInited();
                return;
            }
            // Resets the failure count so a new update run gets its full set of attempts.
            updateTryCount = 0;
            StartCoroutine(OnUpdateResource());
        }

        /// <summary>
        /// Compares the CDN's files.txt (name|md5|size) with the local list, downloads what differs
        /// and saves the new list.
        /// </summary>
        IEnumerator OnUpdateResource() {
            StartLoading.Instance.SetLoadTips(StartLoading.Check_Loading, 0, 100);
            string dataPath = Util.DataPath;
            Directory.CreateDirectory(dataPath);
            WWW www = new WWW(AppConst.WebUrl + "files.txt?v=" + Main.serverVersion);
            yield return www;
            if (!string.IsNullOrEmpty(www.error)) {
                Debug.LogError("files.txt:" + www.error);
                RetryUpdate();
                yield break;
            }
            string remoteList = dataPath + "files_remote.txt";
            // Written to a temporary file because GetAllResInfoDict reads from a path; the file is
            // deleted once parsed.
            File.WriteAllBytes(remoteList, www.bytes);
            Dictionary<string, UpdateResInfo> remote = UpdateResInfo.GetAllResInfoDict(remoteList);
            File.Delete(remoteList);
            Dictionary<string, UpdateResInfo> local = new Dictionary<string, UpdateResInfo>();
            if (File.Exists(dataPath + "files.txt")) {
                local = UpdateResInfo.GetAllResInfoDict(dataPath + "files.txt");
            }

            List<UpdateResInfo> changed = new List<UpdateResInfo>();
            foreach (UpdateResInfo info in remote.Values) {
                UpdateResInfo old;
                // A file is fetched when it is new, when its md5 differs, or when the list has it
                // but the file is gone from disk.
                if (!local.TryGetValue(info.name, out old) || old.md5 != info.md5 || !File.Exists(dataPath + info.name)) {
                    changed.Add(info);
                }
            }
            for (int i = 0; i < changed.Count; i++) {
                UpdateResInfo info = changed[i];
                // For 4 changed files this shows 0, 25, 50 and 75 percent; the 100 percent tip
                // follows the loop.
                int progress = 100 * i / changed.Count;
                StartLoading.Instance.SetLoadTips(StartLoading.UpdateRes_Tips + progress + "%", i, changed.Count);
                // The query carries the file's md5, so the URL changes whenever the content does.
                WWW file = new WWW(AppConst.WebUrl + info.name + "?v=" + info.md5);
                yield return file;
                if (!string.IsNullOrEmpty(file.error)) {
                    Debug.LogError("update " + info.name + ":" + file.error);
                    RetryUpdate();
                    yield break;
                }
                string outFile = dataPath + info.name;
                Directory.CreateDirectory(Path.GetDirectoryName(outFile));
                File.WriteAllBytes(outFile, file.bytes);
            }
            // The local list is replaced only after every download succeeded, so an interrupted
            // run compares against the old list and fetches the same files again.
            UpdateResInfo.SavePath(dataPath + "files.txt", remote);
            StartLoading.Instance.SetLoadTips(StartLoading.UpdateRes_Tips + "100%", 100, 100);
            OnResourceInited();
        }

        /// <summary>
        /// Tries the next CDN host up to four times, then shows that the update failed.
        /// </summary>
        void RetryUpdate() {
            // Failures 1 to 3 start a new attempt; the 4th shows the failure tip and stops, so
            // there are at most four attempts.
            updateTryCount++;
            if (updateTryCount >= 4) {
                StartLoading.Instance.SetLoadTips(StartLoading.UpdateRes_Tips + " Fail", 0, 100);
                return;
            }
            if (AppConst.ReGetCdnHost()) {
                AppConst.RefreshCdnUrl();
            }
            StartCoroutine(OnUpdateResource());
        }

        /// <summary>
        /// Initialises the asset bundles with the manifest, then starts Lua.
        /// </summary>
        void OnResourceInited() {
            StartLoading.Instance.SetLoadTips(StartLoading.Loading_Tips, 100, 100);
            // LuaOK is set only after the callback has started Lua, once the bundles are
            // initialised.
            ResManager.Initialize(AppConst.AssetDir, delegate () {
                AppFacade.Instance.GetManager<LuaManager>("LuaManager").InitStart();
                AppConst.LuaOK = true;
            });
        }
    }
}
