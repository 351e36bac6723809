/*
 * Holds the app's global settings as static fields and chooses server and CDN endpoints from
 * socketType. Init layers its sources: client settings first, then fixed values per socketType,
 * then the isLd block, and finally Android manifest or iOS config meta-data, so non-empty
 * meta-data wins. SetCdn, SetBeta and SetTest later write the same HttpAddress, WebUrl and cdnHost
 * fields, so whichever runs last decides the result. SetCdn, ReGetCdnHost and RefreshCdnUrl share
 * cdnHosts, cdnIdx, cdnHostErrorCount and cdnHost to rotate through CDN hosts after errors.
 * GetMetaValueInt and GetMetaValueString read values through a lazily cached Android meta-data
 * Bundle or the iOSConfig JSON.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LuaFramework {
    public class AppConst {
        public const bool DebugMode = false;                       //调试模式-用于内部测试
        public const bool ExampleMode = true;						//例子模式 

        public const string APPID = "YOUR_APP_ID";

        public const bool LuaByteMode = false;                       //Lua字节码模式-默认关闭 
        public const int TimerInterval = 1;
        public const int GameFrameRate = 30;                        //游戏帧频
        public const string CommonPrefabs = "common.unity3d";
        public const string SharedAssets = "shared_asset.unity3d";
        public const string AlertPrefabs = "alert.unity3d";

        public static int systemLanguage;

        public const int GAME_WIDTH = 1334;
        public const int GAME_HEIGHT = 750;

        public static string[] settings;
        /// <summary>
        /// Three primary hosts, filled by SetCdn or SetBeta; ReGetCdnHost steps through them using
        /// cdnIdx.
        /// </summary>
        public static string[] cdnHosts;
        /// <summary>
        /// Index of the current entry in cdnHosts; SetCdn sets it to -1 so the next ReGetCdnHost
        /// lands on 0.
        /// </summary>
        public static int cdnIdx;
        public static string PLATFORM = "local";            //平台
        public static int big_v = 1;

        public static string version = "1.1.1";              //版本号
        public static bool UpdateMode = false;             //更新模式-默认关闭 

        public static bool LuaBundleMode = false;            //Lua是否使用assetbundle方式
        public static bool LuaOK = false; //标记lua是否已解压
        public static int GameSpeed = 1;                      //游戏加速
        public static bool isDebug = false;                         //游戏模式外挂监控开启
        public static float BATTLE_CAMERA = 2.7f;                 //战斗摄像机大小

        public static string UserId = string.Empty;         //用户ID

        public const string AppName = "ZWorld";               //应用程序名称
        public const string LuaTempDir = "Lua/";             //临时目录
        public const string AppPrefix = AppName + "_";      //应用程序前缀

        public const string ExtName = ".unity3d";               //素材扩展名
        public const string AssetDir = "StreamingAssets";   //素材目录 
        public static string clientConfig = string.Empty;

        /// <summary>
        /// Init, SetCdn, SetBeta and SetTest also branch on many other values, such as 4, 1100,
        /// 2001 and 2005.
        /// </summary>
        public static int socketType = 1;                          //0为本地 1   为测试服 2 为外网

        public static string TestAddress;
        public static int SocketPort = 10081;                 //Socket服务器端口
        public static string SocketAddress = "192.168.1.147"; //Socket服务器地址
        public static string HttpAddress = "http://192.168.1.147/appz/";      //更新地址
        public static string WebUrl = string.Empty;         //资源路径
        /// <summary>
        /// Base host that SetWebUrl, InitCdn and RefreshCdnUrl put in front of asset paths; while
        /// it is empty, SetWebUrl produces a path starting with "/assets/".
        /// </summary>
        public static string cdnHost = string.Empty;
        /// <summary>
        /// Fallback host that ReGetCdnHost switches to on the third counted error.
        /// </summary>
        public static string cdnBakHost = string.Empty;
        /// <summary>
        /// Counts ReGetCdnHost calls since the last reset; it picks primary host versus backup and
        /// sets the false return once it passes 3.
        /// </summary>
        public static int cdnHostErrorCount = 0;


        public static string PackageUrl = string.Empty; //更新升级文件路径
        public static int dist_id = 1;

        public static string uid = string.Empty; //用户id
        public static string auth_token = string.Empty; //鉴权token
        public static string login_token = string.Empty;
        public static string appsFlyerId = string.Empty;
        public static string notices = string.Empty;  //游戏公告
        public static string betaVer;

        public static string appVer;
        public static string resVer;

        /// <summary>
        /// Optional host list; when it is non-empty, SetCdn reads four entries from it: indices 0–2
        /// as primary hosts and index 3 as the backup.
        /// </summary>
        public static List<string> cdns;

        public static int device_type = 0;

        public static bool loggedIn = false;

        public static string lang = "en_US";

        public static float clickInterval = 0.25f;     // 按钮事件响应间隔

        public static float GC_TIME = 5;
        public static float GC_INTERVAL = 0.2f;
        public static int GC_COUNT_ONCE = 2;
        public static bool gc_type = true;  //true 为lua gc  false c# gc
        public static int serverState = 1;

        public static bool boolBuglyInited = false;

        public static bool loadBaseDataInLua = false;
        public static int open_gameload = 0;
        public static int GoogleSubscription = 1;

        public static int ClientVersion = 1004;
        /// <summary>
        /// Private and never assigned in this class, so it keeps its false initializer and InitCdn
        /// always goes on; SetBeta declares a local of the same name.
        /// </summary>
        private static bool isTest=false;
        /// <summary>
        /// 框架根目录
        /// </summary>
        public static string FrameworkRoot {
            get {
                // For example, a dataPath ending in "/Assets" gives ".../Assets/ZWorld".
                return Application.dataPath + "/" + AppName;
            }
        }
        /// <summary>
        /// True for 2001, 3000 and the inclusive range 5–1001; for example 23 and 1001 give true,
        /// and 4 and 1100 give false.
        /// </summary>
        public static bool isLd() {
            if (socketType == 2001 || socketType == 3000) return true;
            if (socketType >= 5 && socketType <= 1001) return true;
            return false;
        }

        /// <summary>
        /// Sets HttpAddress, WebUrl, PLATFORM and PackageUrl in order, and later assignments
        /// overwrite earlier ones; the final log line shows the result.
        /// </summary>
        public static void Init() 
        {
            // On a non-editor Android build, type 4 may be remapped from the app's BuildConfig
            // BUILD_TYPE: "googleTest" becomes 2 and "pt147" becomes 1. Any other value, or the
            // empty string that GetBuildConfig returns on failure or off Android, keeps 4.
            if (socketType == 4 && !Application.isEditor)
            {
                string buildType = GetBuildConfig("BUILD_TYPE");

                if (buildType == "googleTest")
                {
                    socketType = 2;
                }
                else if (buildType == "pt147")
                {
                    socketType = 1;
                }
            }

            // cdnHost is set here, before any SetWebUrl call below, so those URLs use it; for
            // other types cdnHost keeps its current value.
            if (isLd())
            {
                cdnHost = "http://cdn.appzcn.renmenia.example";
            }
            // This value is replaced by the client-settings "ip" entry just below and set again in
            // the later type-2 block.
            if (socketType == 2)
            {
                HttpAddress = "http://203.0.113.24:8080/";
            }
            string platform = ClientSettings.GetValue("platform");

            if (!string.IsNullOrEmpty(platform))
            {
                PLATFORM = platform;
            }

            // Assigned whatever the setting returns, with no empty check (unlike platform above);
            // later per-type blocks and the "address" meta-data can replace it.
            HttpAddress = ClientSettings.GetValue("ip");
            string web = ClientSettings.GetValue("cdn");

            PackageUrl = ClientSettings.GetValue("apkurl");

            // A "cdn" value containing "http" anywhere is taken as a full URL; otherwise it is an
            // asset folder name, so "Foo" with cdnHost "H" gives "H/assets/Foo/".
            if (!string.IsNullOrEmpty(web))
            {
                if (web.IndexOf("http") >= 0)
                {
                    WebUrl = web;
                }
                else
                {
                    SetWebUrl(web);
                }
            }
            // Types 1 and 2 throw away the settings-based addresses and use fixed ones.
            if (socketType == 1)
            {
                HttpAddress = "http://192.168.1.147/appz/";
                WebUrl = "http://192.168.1.147/appz/cdn/assets/Zworld/";


            }

            if (socketType == 2)
            {
                HttpAddress = "http://203.0.113.24:8080/";

                WebUrl = "http://cdn-us.renmenia.example/appz-us-test/assets/GPTest/";
                // serverVersion becomes the text of Random.value, a number between 0 and 1 such as
                // "0.5372".
                Main.serverVersion = Random.value + string.Empty;
            }

            // Types 4, 2005 and 1100 share one HttpAddress; only 1100 also sets its asset folder
            // here, on the cdnHost in effect at this point.
            if (socketType == 4)
            {
                HttpAddress = "http://203.0.113.235";

            }
            if (socketType == 2005)
            {
                HttpAddress = "http://203.0.113.235";
            }
            if (socketType == 1100)
            {
                HttpAddress = "http://203.0.113.235";
                SetWebUrl("ReleasePC");
            }
            // Applies to isLd types; the address rewrite runs on every platform, but the per-type
            // choice below runs only on Android or in the editor.
            if (isLd())
            {
                // Replaces every occurrence of one host-name segment with another, so addresses
                // from the settings file are moved to the other domain.
                if (!string.IsNullOrEmpty(HttpAddress))
                    HttpAddress = HttpAddress.Replace("evririx", "renmenia");
                if (Application.platform == RuntimePlatform.Android || Application.isEditor)
                {
                    // Fallback when the settings gave no address; several types below overwrite it
                    // anyway.
                    if (string.IsNullOrEmpty(HttpAddress))
                    {
                        HttpAddress = "http://appz.huawei.evririx.example";
                    }
                    // Type 1001 gets a fixed WebUrl; every other branch, including the final else,
                    // builds the "ReleaseLd" folder on the cdnHost set earlier for isLd types.
                    if (socketType == 1001)
                    {
                        HttpAddress = "http://appz.mht-test.renmenia.example";
                        WebUrl = "http://cdn.appzcn.renmenia.example/assets/MhtTest/";
                    }
                    else if (socketType == 23)
                    {
                        HttpAddress = "http://appz.ch23.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 26 || socketType == 27 || socketType == 35 || socketType == 40)
                    {
                        HttpAddress = "http://appz.ch26.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 22)
                    {
                        HttpAddress = "http://appz.ch22.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 24)
                    {
                        HttpAddress = "http://appz.ch24.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 25)
                    {
                        HttpAddress = "http://appz.ios.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 28 || socketType == 29 || socketType == 30 || socketType == 42)
                    {
                        HttpAddress = "http://appz.ch28.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 33 || socketType == 32 || socketType == 34)
                    {
                        HttpAddress = "http://appz.ch32.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 31)
                    {
                        HttpAddress = "http://appz.ch31.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }

                    else if (socketType == 36 || socketType == 41)
                    {
                        HttpAddress = "http://appz.ios.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 37 || socketType == 38)
                    {
                        HttpAddress = "http://appz.ch37.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else if (socketType == 39)
                    {
                        HttpAddress = "http://appz.ch39.renmenia.example";
                        SetWebUrl("ReleaseLd");
                    }
                    else
                    {
                        SetWebUrl("ReleaseLd");
                    }
                    // Android store link built from this app's identifier; the 2001 branch below
                    // and a non-empty "PackageUrl" meta-data value replace it.
                    PackageUrl = "market://details?id=" + UnityEngine.Application.identifier;
                    Debug.Log(PackageUrl);
                }
                // Runs on every platform for 2001, after the Android/editor branch, so it wins
                // over the store link set there.
                if (socketType == 2001)
                {
                    PackageUrl = "https://itunes.apple.com/cn/app/idYOUR_CN_APP_ID?l=zh&ls=1&mt=8";
                }
            }

            if (socketType == 2005)
            {
                PackageUrl = "https://itunes.apple.com/us/app/zombie-strike-idle-battle-srpg/idYOUR_US_APP_ID?l=zh&ls=1&mt=8";
            }


            // Meta-data is applied last, so non-empty manifest or iOS config entries override
            // everything chosen above, and empty ones leave it unchanged; a non-empty "web" entry
            // also makes SetCdn return early.
            string packageUrl = GetMetaValueString("PackageUrl");

            if (!string.IsNullOrEmpty(packageUrl))
            {
                PackageUrl = packageUrl;
            }
            string httpAddress = GetMetaValueString("address");
            string webUrl = GetMetaValueString("web");

            if (!string.IsNullOrEmpty(httpAddress))
            {
                HttpAddress = httpAddress;
            }

            if (!string.IsNullOrEmpty(webUrl))
            {
                WebUrl = webUrl;
            }



            Debug.Log(socketType + "|" + HttpAddress + "|" + SocketPort + "|" + web + "|" + WebUrl + "|" + PLATFORM);
        }

        /// <summary>
        /// For the rotating types 4, 2005, 1010, 1011 and 1100, this builds the host list and
        /// backup, picks the first host and rebuilds WebUrl for the type's asset folder.
        /// </summary>
        public static void SetCdn()
        {
            string web = GetMetaValueString("web");
            // A WebUrl forced by meta-data in Init is kept, and no host list is built.
            if (!string.IsNullOrEmpty(web))
            {
                return;
            }

            if (socketType == 4 || socketType == 2005 || socketType == 1010 || socketType == 1011 || socketType == 1100)
            {
                // Cleared first, so RefreshCdnUrl finds no "assets" in it and does nothing; the
                // per-type SetWebUrl below then builds WebUrl fresh from the new cdnHost.
                WebUrl = string.Empty;
                cdnHosts = new string[3];
                // When non-empty, the list must hold at least four entries, since indices 0–3 are
                // read.
                if (cdns != null && cdns.Count > 0)
                {
                    cdnHosts[0] = cdns[0];
                    cdnHosts[1] = cdns[1];
                    cdnHosts[2] = cdns[2];
                    cdnBakHost = cdns[3];
                }
                else
                {
                    cdnHosts[0] = "http://cdn1.zworld.example";
                    cdnHosts[1] = "http://cdn2.zworld.example";
                    cdnHosts[2] = "http://cdn3.zworld.example";
                    cdnBakHost = "http://cdn-bak.zworld.example";
                }

                // With cdnIdx at -1 and the count at its initial 0, ReGetCdnHost raises the count
                // to 1 and picks cdnHosts[0]. The reset comes after the call, so this first pick
                // is not counted as an error.
                cdnIdx = -1;
                ReGetCdnHost();
                RefreshCdnUrl();
                cdnHostErrorCount = 0;
            }
            // Asset folder per type, built on the cdnHost that ReGetCdnHost just chose.
            if (socketType == 4 || socketType == 1011)
            {
                SetWebUrl("Release4");
            }
            if (socketType == 2005)
            {
                SetWebUrl("OverseasIOS");
            }
            if (socketType == 1010)
            {
                SetWebUrl("Tutu");
            }
            if (socketType == 1100)
            {
                SetWebUrl("ReleasePC");
            }
        }

        /// <summary>
        /// Works like SetWebUrl but logs the result and is skipped while isTest is true; a padded
        /// name such as " Foo " is trimmed, giving cdnHost + "/assets/Foo/".
        /// </summary>
        public static void InitCdn(string fileName)
        {
            if (isTest)
            {
                return;
            }
            fileName = fileName.Trim();
            WebUrl = cdnHost + "/assets/" + fileName + "/";
            Debug.Log("cdn url " + WebUrl);
        }

        /// <summary>
        /// Uses cdnHost as it is at call time; a later cdnHost change reaches WebUrl only through
        /// RefreshCdnUrl or another call here.
        /// </summary>
        public static void SetWebUrl(string fileName)
        {
            fileName = fileName.Trim();
            WebUrl = cdnHost + "/assets/" + fileName + "/";
        }

        /// <summary>
        /// Each call counts one error. For rotating types with a network, counts 1 and 2 move to
        /// the next host (wrapping after the last), count 3 switches to cdnBakHost, and higher
        /// counts leave the host as it is. Without a network the count still rises. The result is
        /// true up to count 3 and false after that, for every socketType.
        /// </summary>
        public static bool ReGetCdnHost()
        {
            cdnHostErrorCount++;
            if (socketType == 4 || socketType == 2005 || socketType == 1010 || socketType == 1011 || socketType == 1100)
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    // Trace after SetCdn (count 0, index 0): the first failure gives count 1 and
                    // index 1, the second gives count 2 and index 2, the third gives the backup
                    // host, and the fourth returns false.
                    if (cdnHostErrorCount < 3)
                    {
                        cdnIdx++;
                        if (cdnIdx >= cdnHosts.Length)
                        {
                            cdnIdx = 0;
                        }
                        cdnHost = cdnHosts[cdnIdx];
                    }
                    else if (cdnHostErrorCount == 3)
                    {
                        cdnHost = cdnBakHost;
                    }
                   
                }
                else
                {
                    Debug.LogError("no network when change host");
                }
               
            }
            if (cdnHostErrorCount > 3)
            {
                return false;
            }
            return true;
            
        }
        /// <summary>
        /// Swaps the host part of WebUrl for cdnHost. For "A/assets/F/" with cdnHost "B", "assets"
        /// is at index 2, Substring(0, 1) is "A", and the result is "B/assets/F/"; Replace swaps
        /// every occurrence of that prefix.
        /// </summary>
        public static void RefreshCdnUrl()
        {
            if (!string.IsNullOrEmpty(cdnHost))
            {
                int index = WebUrl.IndexOf("assets");
                if (index >= 0)
                {
                    string str = WebUrl.Substring(0, index - 1);
                    WebUrl = WebUrl.Replace(str, cdnHost);
                    Debug.Log("RefreshCdnUrl:"+WebUrl);
                }
            }
        }

        /// <summary>
        /// Overwrites HttpAddress and WebUrl with beta endpoints chosen by socketType; types not
        /// listed keep their values.
        /// </summary>
        public static void SetBeta()
        {
            if (socketType == 2001)
            {
                HttpAddress = "http://appz.ios-beta.renmenia.example";
                WebUrl = "http://cdn.appzcn.renmenia.example/assets/MhtIOSBeta/";
            }
            else if (socketType == 2005)
            {
                SetWebUrl("OverseasIOSBeta");
                HttpAddress = "http://203.0.113.24:8083/";
            }
            else if (socketType == 1011 || socketType == 4)
            {
                // cdnHosts is allocated here when SetCdn did not (meta-data "web" set). The following
                // ReGetCdnHost moves to the next host and counts one error.
                cdnHosts = cdnHosts ?? new string[3];
                cdnHosts[0] = "http://cdn1.zworld.example";
                cdnHosts[1] = "http://cdn2.zworld.example";
                cdnHosts[2] = "http://cdn3.zworld.example";
                // Here the backup is the first primary host, so the third counted error returns to
                // it.
                cdnBakHost = "http://cdn1.zworld.example";

                ReGetCdnHost();

                // Built on the host just chosen; if SetCdn has not run, cdnIdx is still 0, so a
                // call with a count below 3 selects cdnHosts[1].
                SetWebUrl("GPBeta");
                HttpAddress = "http://203.0.113.24:8084/";
            }
            else if (socketType == 1010)
            {
                SetWebUrl("GPBeta");
                HttpAddress = "http://203.0.113.24:8085/";
            }
            else if (socketType == 1100)
            {
                SetWebUrl("ReleasePC");
                HttpAddress = "http://203.0.113.24:8084/";
            }
            else if (socketType >= 5 && socketType <= 1001)
            {
                notices = "勇敢的幸存者们：\n末日之战即将来临！六大阵营强力来袭，为您带来不一样的心跳体验，加入幸存者联盟，这个世界等你来拯救！";

                // Inserts "-beta" before ".renmenia" in the current host. The per-type assignments
                // below replace the result for some types.
                HttpAddress = HttpAddress.Replace(".renmenia", "-beta.renmenia");

                if (socketType == 5 || socketType == 21 || socketType == 35)
                {
                    HttpAddress = "http://appz.yyb-beta.renmenia.example";
                }

                if (socketType == 36)
                {
                    HttpAddress = "http://appz.ios-beta.renmenia.example";
                }

                // One fixed beta folder for the whole range; types 701–999 use another folder, and
                // meta-data isTest equal to 1 switches to a local-network URL.
                WebUrl = "http://cdn.appzcn.renmenia.example/assets/ReleaseLdBeta/";

                if (socketType >= 701 && socketType < 1000)
                {
                    WebUrl = "http://cdn.appzcn.renmenia.example/assets/MhtIOSBeta/";
                }

                // Local variable hiding the private isTest field; the field keeps its value.
                int isTest = GetMetaValueInt("isTest");
                if (isTest == 1)
                {
                    WebUrl = "http://192.168.1.147/appz/cdn/assets/ReleaseLdBeta/";
                }

                Debug.Log("beta HttpAddress:" + HttpAddress);
                Debug.Log("beta WebURL:" + WebUrl);
                
            }
            
        }

        /// <summary>
        /// For types 2001 and 2005, the first dot-separated part of Application.version picks test
        /// endpoints; "999.2.0" splits to "999". The value "991" picks a local-network set and also
        /// randomizes Main.serverVersion, and any other value changes nothing.
        /// </summary>
        public static void SetTest()
        {
            if (socketType == 2001)
            {
                string[] vers = Application.version.Split('.');
                if (vers[0] == "999")
                {
                    HttpAddress = "http://appz.ios-test.renmenia.example";
                    WebUrl = "http://cdn.appzcn.renmenia.example/assets/MhtIOSTest/";
                }

                if (vers[0] == "991")
                {
                    Main.serverVersion = Random.value + string.Empty;
                    HttpAddress = "http://192.168.1.147/appz";
                    WebUrl = "http://192.168.1.147/appz/cdn/assets/ZworldIOS/";
                }
            }
            else if (socketType == 2005)
            {
                string[] vers = Application.version.Split('.');
                if (vers[0] == "999")
                {
                    HttpAddress = "http://203.0.113.24:8082/";
                    WebUrl = "http://cdn-us.renmenia.example/appz-us-test/assets/OverseasIOSTest/";
                }

                if (vers[0] == "991")
                {
                    Main.serverVersion = Random.value + string.Empty;
                    HttpAddress = "http://192.168.1.147/appz";
                    WebUrl = "http://192.168.1.147/appz/cdn/assets/ZworldIOS/";
                }
            }
            
        }
        /// <summary>
        /// On Android this calls Bundle.getInt, which gives 0 for a missing key, and exceptions
        /// also give 0. On iOS the value comes from iOSConfig when the key exists. Every other case
        /// returns 0, so a stored 0 cannot be told apart from a missing entry.
        /// </summary>
        public static int GetMetaValueInt(string metaName )
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                InitMeta();
                if (metaData != null)
                {
                    try
                    {
                        int eas = metaData.Call<int>("getInt", metaName);
                        Debug.Log("GetMetaValue:" + metaName + "__" + eas);
                        return eas;
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("GetMetaValueInt error:" + e.Message);
                        return 0;
                    }
                }
            }
            else if(Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(iOSConfig!=null && iOSConfig.Get(metaName)!=null)
                {
                    return iOSConfig.Get(metaName).AsInt();
                }
            }
            return 0;
        }
        /// <summary>
        /// On Android, Bundle.getString gives null for a missing key, so callers test with
        /// IsNullOrEmpty. Exceptions, missing iOS keys and other platforms give an empty string.
        /// </summary>
        public static string GetMetaValueString(string metaName)
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                InitMeta();
                if (metaData != null)
                {
                    try
                    {
                        string eas = metaData.Call<string>("getString", metaName);
                        Debug.Log("GetMetaValue:" + metaName + "__" + eas);
                        return eas;
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log("GetMetaValueString error:" + e.Message);
                        return string.Empty;
                    }
                }
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                if(iOSConfig!=null && iOSConfig.Get(metaName)!=null)
                {
                    return iOSConfig.Get(metaName).AsString();
                }
            }
            
            return string.Empty;
        }

        /// <summary>
        /// Cached Android meta-data Bundle; it stays null when the lookup fails or the app declares
        /// no meta-data, and InitMeta retries the lookup on each later call.
        /// </summary>
        private static AndroidJavaObject metaData = null;
        /// <summary>
        /// Walks from UnityPlayer.currentActivity to PackageManager.getApplicationInfo(identifier,
        /// GET_META_DATA) and reads its metaData field; failures are logged and leave the cache
        /// null.
        /// </summary>
        private static void InitMeta()
        {
            if (Application.platform != RuntimePlatform.Android)
            {
                return;
            }
            try
            {
                if (metaData == null)
                {
                    AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                    AndroidJavaClass packageMgrClz = new AndroidJavaClass("android.content.pm.PackageManager");
                    int GET_META_DATA = packageMgrClz.GetStatic<int>("GET_META_DATA");
                    AndroidJavaObject applicationInfo = packageManager.Call<AndroidJavaObject>("getApplicationInfo", Application.identifier, GET_META_DATA);
                    metaData = applicationInfo.Get<AndroidJavaObject>("metaData");
                }
            }
            catch (System.Exception e)
            {
                Debug.Log("InitMeta:" + e.Message);
            }
        }

        /// <summary>
        /// Not assigned in this class; while it is null, iOS lookups return 0 or an empty string.
        /// </summary>
        public static MyJson.IJsonNode iOSConfig = null;

        /// <summary>
        /// Reads a static string field from the Java class named identifier + ".BuildConfig"; any
        /// exception, and every non-Android platform, give an empty string.
        /// </summary>
        private static string GetBuildConfig(string name)
        {
            string value = string.Empty;
            if (Application.platform == RuntimePlatform.Android)
            {
                try
                {
                    using (AndroidJavaClass buildConfig = new AndroidJavaClass(Application.identifier + ".BuildConfig"))
                    {
                        value = buildConfig.GetStatic<string>(name);
                    }
                }
                catch (System.Exception)
                {
                }
            }
            Debug.Log("name:" + value);
            return value;
        }

    }
}
