/*
 * Downloads the asset zip from the CDN and shows size, percent and speed while it loads. It then
 * unpacks the zip into the data path and starts the resource update. StartLoad spawns a GameObject
 * whose Start begins the HttpDownLoad, and Update polls it each frame, restarting it on errors,
 * until the completion callback sets loadComplete. Update then disables itself, and the
 * LoadComplete coroutine wipes the data path, writes the entries fifteen per frame, deletes the
 * zip and hands over to GameManager. Analytics events mark the start, slow speed, completion,
 * unzip, and app pause or quit.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Bases;
using UnityEngine;

namespace LuaFramework
{
    public class AssetLibLoadHelper : MonoBehaviour
    {
        private HttpDownLoad httpDownLoad;
        private string assetLibPath;
        private string url;
        /// <summary>
        /// Total size in MB; zero means it has not yet been read from the download.
        /// </summary>
        private float maxSize;
        private float totalTime;
        private float updateSpeedTime;
        private float checkStateTime;
        private float loadSpeed;
        private float currentLoadLen;
        private float currentLoadStart;
        private bool loadComplete = false;
        private float currentSize;
        private float downLoadCount;
        /// <summary>
        /// Counts one-second samples under 50 k/s; it is never reset, so the samples need not be
        /// consecutive.
        /// </summary>
        private int lowSpeedCount;
        private bool catchSpeed = false;
        private float progress;
        /// <summary>
        /// 压缩包
        /// </summary>
        private List<ZipFileInfo> zipFileInfos;
        private string zipName = "zworld.txt";
        private string load_tips;
        private string release_tips;
        private float lastPro = 0;
        public static void StartLoad()
        {
            GameObject obj = new GameObject();
            obj.name = "AndroidExtractHelper";
            obj.AddComponent<AssetLibLoadHelper>();
        }

        void Start()
        {
            StartUpdateAssetLib();
        }

        private void StartUpdateAssetLib()
        {
            loadComplete = false;
            load_tips = ClientSettings.getMessageByLang("LOAD_ZIP", "Loading compressed package... ");
            release_tips = ClientSettings.getMessageByLang("ZIP_RELEASE", "Loading is complete and decompressing …");

            checkStateTime = Time.time;
            string ext = "ZWorld".ToLower();
            // Removes every "zworld/" from the path; e.g. ".../files/zworld/" plus "zwroldLib"
            // becomes ".../files/zwroldLib", so the zip sits outside the data path that
            // LoadComplete deletes.
            assetLibPath = (Util.DataPath + "zwroldLib").Replace(ext + "/", string.Empty);

            AppsFlyerManager.Instance.TrackEvent("ag_ziploadcheck");

            CreateDownLoad();
            StartLoading.Instance.SetLoadTips(load_tips, 0, 100);
        }

        private void CreateDownLoad()
        {
            // Closing the old request first keeps only one request alive when a retry recreates
            // it.
            if (httpDownLoad != null)
            {
                httpDownLoad.Close();
                httpDownLoad = null;
            }
            url = AppConst.WebUrl + zipName;
            Debug.Log("zipUrl:" + url);
            Debug.Log("zipFile:" + assetLibPath);
            httpDownLoad = new HttpDownLoad();
            httpDownLoad.DownLoad(url, assetLibPath, UpdateAssetLibComplete, LoadError);
        }

        void UpdateAssetLibComplete()
        {
            Debug.Log("UpdateAssetLibComplete");
            loadComplete = true;
        }

        void Update()
        {
            if (loadComplete)
            {
                // Disabling stops Update, but the coroutine started next still runs, since
                // coroutines do not depend on enabled.
                enabled = false;
                StartCoroutine(LoadComplete());
                return;
            }

            CheckNetwork();
            // Nothing is shown until the server's total length is known.
            if (httpDownLoad == null || httpDownLoad.totalLength == 0)
            {
                return;
            }
            if (httpDownLoad.progress < progress)
            {
                //压缩包大小不及时更新，此处加判断逻辑
                return;
            }
            progress = httpDownLoad.progress;
            if (maxSize == 0f)
            {
                AppsFlyerManager.Instance.TrackEvent("ag_ziploadstart");
                //压缩包大小不确定，此判断在进度条设置具体大小时执行的代码
	            maxSize = (float)System.Math.Round(httpDownLoad.totalLength / 1024f / 1024f, 2);
                
                // The bytes already present become the baseline for the first speed sample.
                currentLoadStart = httpDownLoad.fileLength;
                currentSize = (float)System.Math.Round(httpDownLoad.fileLength / 1024f / 1024f, 2);
            }
	        // Samples speed at most once per second as the bytes since the last sample divided by
	        // the elapsed time, in KB; e.g. 153600 bytes over 1.5 s gives 100 k/s.
	        if (Time.time - updateSpeedTime > 1f)
	        {
		        currentLoadLen = httpDownLoad.fileLength - currentLoadStart;
		        currentLoadStart = httpDownLoad.fileLength;
		        loadSpeed = currentLoadLen / (Time.time - updateSpeedTime);
                loadSpeed = (float)System.Math.Round(loadSpeed / 1024f, 0);
		        updateSpeedTime = Time.time;
		        currentSize = (float)System.Math.Round(httpDownLoad.fileLength / 1024f / 1024f, 2);
		        // After 30 slow samples the event is sent once and counting stops.
		        if (!catchSpeed&&loadSpeed < 50)
		        {
			        lowSpeedCount++;
			        if (lowSpeedCount >= 30)
			        {
				        catchSpeed = true;
				        AppsFlyerManager.Instance.TrackEvent("ag_ziploadlowspeed");
				        
			        }
		        }

	        }
            
            // Clamped so that the label never shows more than 100%.
            float progressCurLen = 100 * httpDownLoad.progress;
            if (progressCurLen > 100)
            {
	            progressCurLen = 100;
            }
            StartLoading.Instance.SetLoadTips(load_tips + (int)progressCurLen +"%   "+currentSize+ "M/" + maxSize + "M   " + loadSpeed + "k/s", httpDownLoad.fileLength/100, httpDownLoad.totalLength/100);
        }

        IEnumerator LoadComplete()
        {
			StartLoading.Instance.SetLoadTips(release_tips, 0, 1);
            AppsFlyerManager.Instance.TrackEvent("ag_ziploadcomplete");
            // The whole data path is deleted before unpacking, so files left over from earlier
            // runs are removed.
            if (Directory.Exists(Util.DataPath))
            {
                Directory.Delete(Util.DataPath, true);
            }
	        // A short wait lets the release tip be drawn before UnZipResFile runs inside a single
	        // frame.
	        yield return new WaitForSeconds(0.1f);
	        zipFileInfos = ZipHelper.UnZipResFile(assetLibPath, Util.DataPath);
	        int totalCount = zipFileInfos.Count;
	        int idx = 0;
	        while (zipFileInfos != null && zipFileInfos.Count > 0)
	        {
		        // Writes at most 15 entries per frame; i only bounds the batch, because each pass
		        // takes the first entry in the list.
		        for (int i = 15 * idx; i < 15 * (idx + 1); ++i)
		        {
			        if (zipFileInfos.Count > 0)
			        {
				        ZipFileInfo fileInfo = zipFileInfos[0];
				        zipFileInfos.Remove(fileInfo);
				        bool isSave = SaveFile(fileInfo);
				        if (!isSave)
				        {
					        // Any failed write is reported as a full disk, and the coroutine ends,
					        // leaving the zip in place and skipping the resource update.
					        StartLoading.Instance.ClientDisable("Disk full,Please Clear Disk");
					        yield break;
				        }
					}
					else
					{
						break;
					}
				}
				yield return new WaitForEndOfFrame();
				idx++;
				// Integer percent of entries written; e.g. 45 entries with 30 left shows 100*15/45
				// = 33%.
				StartLoading.Instance.SetLoadTips(release_tips + 100*(totalCount - zipFileInfos.Count)/ totalCount + "%", 0, 1);
			}

            AppsFlyerManager.Instance.TrackEvent("ag_unzipcomplete");
            yield return new WaitForSeconds(0.1f);
            Debug.Log(Util.DataPath + "zworldLib");
            //删除压缩包
            if (File.Exists(assetLibPath))
            {
                File.Delete(assetLibPath);
            }

            GameManager.Instance.StartUpdateResource();
        }

        /// <summary>
        /// 保存文件
        /// </summary>
        /// <param name="fileInfo"></param>
        private bool SaveFile(ZipFileInfo fileInfo)
        {
            // Entries that resolve outside the data path are skipped but report success, so
            // unpacking continues.
            if (!IsInsideDataPath(fileInfo.fileName))
            {
                Debug.LogError("Skip zip entry outside data path: " + fileInfo.fileName);
                return true;
            }
            try
            {
                using FileStream fs = File.Create(fileInfo.fileName);
                fs.Write(fileInfo.data, 0, fileInfo.data.Length);

                return true;
            }
            catch (System.Exception)
            {
                // Any exception from creating or writing the file returns false, which the caller
                // treats as a full disk.
                return false;
            }
        }

        private static bool IsInsideDataPath(string fileName)
        {
            try
            {
                string dataPath = Util.DataPath;
                // An empty data path falls back to the current directory.
                string basePath = Path.GetFullPath(string.IsNullOrEmpty(dataPath) ? "." : dataPath);
                // A trailing separator stops a sibling folder from passing the prefix test; e.g. a
                // base of "/d/zworld" would otherwise accept "/d/zworldX/a".
                if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) &&
                    !basePath.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                {
                    basePath += Path.DirectorySeparatorChar;
                }
                // GetFullPath resolves ".." segments, so "/d/zworld/../x" becomes "/d/x" and fails
                // the check.
                string fullPath = Path.GetFullPath(fileName);
                return fullPath.StartsWith(basePath, System.StringComparison.Ordinal);
            }
            catch (System.Exception)
            {
                // Any path that cannot be resolved counts as outside.
                return false;
            }
        }

        /// <summary>
        /// 游戏暂停
        /// </summary>
        /// <param name="pauseStatus"></param>
        private void OnApplicationPause(bool pauseStatus)
        {
            if (
                Application.platform == RuntimePlatform.Android ||
                Application.platform == RuntimePlatform.IPhonePlayer
                )
            {
                if (pauseStatus)
                {
                    Util.LogOnScreen("af_loadzip_background");
                    AppsFlyerManager.Instance.TrackEvent("af_loadzip_background");
                }
            }
        }

        private void OnApplicationQuit()
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                AppsFlyerManager.Instance.TrackEvent("af_loadzip_appquit");
                Util.LogOnScreen("af_loadzip_appquit");
            }
        }

        void LoadError()
        {
            // If a new CDN host is available, the URL base is refreshed before retrying;
            // CreateDownLoad then rebuilds url itself.
            if (AppConst.ReGetCdnHost())
                AppConst.RefreshCdnUrl();
            url = AppConst.WebUrl + zipName;
            CreateDownLoad();
        }
        void CheckNetwork()
        {
            if (httpDownLoad != null)
            {
                // An error code of 1 from HttpDownLoad restarts the download the same way
                // LoadError does.
                if (httpDownLoad.error == 1)
                {
                    if (AppConst.ReGetCdnHost())
                        AppConst.RefreshCdnUrl();
                    url = AppConst.WebUrl + zipName;
                    CreateDownLoad();
                }
            }
        }

     private long GetLength(string url)
     {
         try
         {
             Debug.Log(url);
             // A HEAD request reads only the Content-Length; any failure returns 0.
             HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
             req.Method = "HEAD";
             HttpWebResponse response = req.GetResponse() as HttpWebResponse;
             return response.ContentLength;
         }
         catch (System.Exception e)
         {
             Debug.Log(e.Message);
             return 0;
         }

     }
          void OnDestroy()
         {
             // Closes the request if the object is destroyed mid-download.
             if (httpDownLoad != null)
             {
                 httpDownLoad.Close();
                 httpDownLoad = null;
             }
         }
    }
}
