using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using LuaInterface;
using MsgPack;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using System.Net;
using Facebook.Unity;

namespace LuaFramework {
    public class Main : MonoBehaviour {
		private string gameId = "YOUR_GAME_ID";
		private bool splashEnd;
		private bool isBegin;
		private int getServerVerCount = 0;
		private bool getServerStateSuccess = false;
		private int getLangTxtCount=0;
		private bool getLangTxtSuccess=false;
		private int getAppVerCount = 0;
		private bool getAppVerSuccess = false;
		private string[] httpAddrs;
		private string loadingLang;
		private Image SplashImage;
		private UnityWebRequest request;
		private const string BuglyAppIDForiOS = "YOUR_BUGLY_IOS_APP_ID";
		private const string BuglyAppIDForAndroid = "YOUR_BUGLY_ANDROID_APP_ID";

		public static Main Instance;
		public static string serverVersion = "10000";

		void Start() {
			Instance=this;
			Screen.sleepTimeout=-1;
			#region 读取ios config
			ReadiOSConfig();
			#endregion
			int sType = AppConst.GetMetaValueInt("apptype");
			if(sType==0){
				#region 读取ios config
				ReadiOSConfig();
				#endregion
				TextAsset asset = Resources.Load("Setting") as TextAsset;
		        ClientSettings.WriteLocalSettings(asset.text);
				AppConst.socketType = int.Parse(ClientSettings.GetSocketType());
			}else{
				AppConst.socketType = sType;
				AppConst.PLATFORM = AppConst.GetMetaValueString("platform");
			}

			print("Main.Start");
			#region 初始化数据
			AppConst.Init();
			#endregion
			#region 指定显示fps
			int showFPS = AppConst.GetMetaValueInt("showfps");
			if (AppConst.socketType == 1 || showFPS==1) {
				gameObject.AddComponent<FpsCounter> ();
				GetTestInfo ();
			}
			#endregion
			#region 初始化StartLoading
			InitLoad();
			#endregion
			#region 地区索引
			InitLang();
			#endregion
			#region 初始化错误收集sdk
			InitBuglySDK();
			#endregion
			splashEnd=true;
			if(AppConst.socketType==10 && Application.platform== RuntimePlatform.Android){
				InitUCSdk();
			}else{
				Begin();
			}
		}

		#region  ios config
		private void ReadiOSConfig(){
			#region 2015.12.14   ios配置文件
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				string config = Util.AppContentPath()+"game/config.txt";		//save path
				if (File.Exists(config)) {
					string val = File.ReadAllText(config);
					Debug.Log("config:" + val);
					if (!string.IsNullOrEmpty(val)) {
						AppConst.iOSConfig=MyJson.Parse(val);
					}
				}
			}
			#endregion
		}
		#endregion
		IEnumerator TestCdn(){
			string url = "http://192.168.1.147:8888/";
			request = UnityWebRequest.Get(url);
			Debug.Log(url);
	        yield return request.Send();
	        if(request.isDone){
				Debug.Log("testcdn:"+request.downloadHandler.text);
	        }
		}

        #region 初始化Logo
		public void InitLoad() {
			StartLoading.InitCanvas();
			
			GameObject root = Util.Child (GameObject.FindWithTag ("ForwardCamera"), "Load");
			GameObject tips = Util.Child (GameObject.FindWithTag ("ForwardCamera"), "SystemTips");
			new StartLoading (root, tips);
			if(StartLoading.Instance.imageLogo!=null){
				StartLoading.Instance.imageLogo.gameObject.SetActive(false);
			}

			StartCoroutine(ReadImg("login.jpg",sp=>{
				if(StartLoading.Instance.imageBg!=null){
					StartLoading.Instance.imageBg.sprite = sp;
				}
			}));
			StartCoroutine(ReadImg("logo.png",sp=>{
				if(StartLoading.Instance.imageLogo!=null){
					StartLoading.Instance.imageLogo.gameObject.SetActive(true);
					StartLoading.Instance.imageLogo.sprite = sp;
					  RectTransform rect = StartLoading.Instance.imageLogo.transform as RectTransform;
					  rect.sizeDelta= new Vector2(sp.rect.width,sp.rect.height);
					  string alignStr = AppConst.GetMetaValueString("logo_align");
					  string offsetStr = AppConst.GetMetaValueString("logo_offset");
					  float x=0;
					  float y=1;
					  float ox=0;
					  float oy=0;
					  if(!string.IsNullOrEmpty(alignStr)){
						  string[] alignArr = alignStr.Split('_');
						  x=float.Parse(alignArr[0]);
						  y=float.Parse(alignArr[1]);
					  }
					  if(!string.IsNullOrEmpty(offsetStr)){
						  string[] offsetArr = offsetStr.Split('_');
						  ox=float.Parse(offsetArr[0]);
						  oy=float.Parse(offsetArr[1]);
					  }
					  rect.anchorMin = new Vector2(x,y);
					  rect.anchorMax = new Vector2(x,y);
					  rect.anchoredPosition = new Vector2((0.5f-x)*sp.rect.width + ox,(0.5f-y)*sp.rect.height + oy);			
				}
			}));
			Resources.UnloadUnusedAssets ();
		}
        #endregion

		#region 初始化语言
		public void InitLang(){
			if(AppConst.isLd() || AppConst.socketType==3){
				#if UNITY_IOS
				PlayerPrefs.SetString("Language","zh-CN");
				#else
				PlayerPrefs.SetString("Language","zh-CN");
				#endif
			}else{
				string lang = PlayerPrefs.GetString("Language");
				if(string.IsNullOrEmpty(lang)){
					PlayerPrefs.SetString("Language",Util.GetLocalLang());
				}else{
					if(lang=="zh_CN"){
						lang="zh-CN";
						PlayerPrefs.SetString("Language",lang);
					}else if(lang=="en_US"){
						lang = "en";
						PlayerPrefs.SetString("Language",lang);
					}
				}
			}
		}
		#endregion

		#region 开始更新资源
		public void Begin() {
			if(!isBegin && StartLoading.Instance!=null && splashEnd){
				#region 没有网络停止操作
				if (StartLoading.Instance.NoNetwork()) {
					return;
				}
				#endregion
				isBegin=true;
				InitHttpAddress();
				StartLoadServerVer();
			}
		}
		#endregion

		#region 初始化路径
		private IEnumerator ReadImg(string imgName, Action<Sprite> callback) {
			string imgUrl = Util.AppContentPath()+"game/"+imgName;
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				Texture2D tex = new Texture2D(AppConst.GAME_WIDTH,AppConst.GAME_HEIGHT);
				byte[] imageBytes = File.ReadAllBytes(imgUrl);
				tex.LoadImage(imageBytes); 
				Sprite sprite = Sprite.Create(tex , new Rect(0, 0, tex.width, tex.height),new Vector2(0.5f,0.5f));
				if (callback != null) callback(sprite);
				yield break;
			}
			using (WWW www = new WWW(imgUrl)) {
				Debug.Log(imgUrl);
				yield return www;
				if (www.isDone) {
					if (string.IsNullOrEmpty(www.error)) {
						Debug.Log("ReadImg success");
						Sprite sprite = Sprite.Create(www.texture , new Rect(0, 0, www.texture.width, www.texture.height),new Vector2(0.5f,0.5f));
						if (callback != null) callback(sprite);
					} else {
						Debug.Log("ReadImg fail:" + www.error);
					}
				}
			}
		}

		private void InitHttpAddress(){
			string httpAddr = AppConst.GetMetaValueString("address");
			if(!string.IsNullOrEmpty(httpAddr))return;
			if(AppConst.socketType==4||
			AppConst.socketType == 2005 ||
			AppConst.socketType == 1011 ||
			AppConst.socketType == 1100){
				httpAddrs=new string[]{"http://gw.gamehost-a.example", "http://203.0.113.10", "http://gw.gamehost-b.example", "http://gw.gamehost-c.example"};
			}else if(AppConst.socketType==1010){
				httpAddrs=new string[]{"http://gw-alt.gamehost-a.example:8081", "http://gw-alt.gamehost-b.example:8081", "http://gw-alt.gamehost-c.example:8081", "http://gw-alt.gamehost-a.example:8081"};
			}
		}
		#endregion

		#region 加载服务器版本号
		private void StartLoadServerVer(){
			string strLog = "Detecting Server...";
			if(AppConst.isLd()){
				strLog="服务器检测中...";
			}
			if(getServerVerCount>=4){
				strLog="Detecting Server Fail";
				if(AppConst.isLd()){
					strLog="服务器检测失败";
				}
				StartLoading.Instance.SetLoadTips(strLog,0,100);
				return;
			}
			if(AppConst.socketType==4 || 
			AppConst.socketType == 2005 ||
			AppConst.socketType == 1011 ||
			AppConst.socketType == 1100){
				if(httpAddrs!=null)AppConst.HttpAddress = httpAddrs[getServerVerCount];
			}else if(AppConst.socketType==1010){
				if(httpAddrs!=null)AppConst.HttpAddress = httpAddrs[getServerVerCount];
			}
			getServerVerCount++;
			if(getServerVerCount>1){
				strLog = strLog+" "+getServerVerCount;
			}
			StartLoading.Instance.SetLoadTips(strLog,0,100);
			StartCoroutine(CheckLoadServerVer());
			StartCoroutine(LoadServerVer());
		}

		IEnumerator CheckLoadServerVer(){
			float sec = 7;
			if(getServerVerCount==4){
				sec = 30;
			}
			yield return new WaitForSeconds(sec);
			if(!getServerStateSuccess){
				StartLoadServerVer();
			}
		}
		IEnumerator LoadServerVer(){
			string language = PlayerPrefs.GetString("Language");
			int cc=AppConst.socketType;
			if(AppConst.socketType==21){
				cc=5;
			}
			if(AppConst.HttpAddress.IndexOf("appz.test-host.example")>=0 || AppConst.HttpAddress.IndexOf("203.0.113.24")>=0){
				cc = 1;
			}
			string stateUrl = AppConst.HttpAddress+"/api/v1/server/status/?cc="+cc+"&lang="+language;

			Debug.Log(stateUrl);
			using WWW www = new WWW(stateUrl);
			yield return www;
			if(getServerStateSuccess)yield break;
			if (string.IsNullOrEmpty(www.error)) {
				MessagePackObject result = Util.GetFromMsgpackBytes(www.bytes);
				MessagePackObjectDictionary resultDict = result.AsDictionary();
				MessagePackObject state = resultDict["d"];
				MessagePackObjectDictionary stateDict = state.AsDictionary();
				if(stateDict==null)yield break;
				getServerStateSuccess=true;
				Debug.Log("LoadServerVer:"+state.ToString());
				if(stateDict.ContainsKey("error")){
					string errorMsg = stateDict["error"].AsString();
					StartLoading.Instance.ClientDisable(errorMsg);
					yield break;
				}
				if(stateDict.ContainsKey("r_ver")){
					serverVersion = stateDict["r_ver"].AsString();
				}
				if(stateDict.ContainsKey("content")){
					AppConst.notices = stateDict["content"].AsString();
					int pet = AppConst.GetMetaValueInt ("game.notice");
					if (pet == 1) {
						AppConst.notices = string.Empty;
					}
				}
				if(stateDict.ContainsKey("loading")){
					loadingLang = stateDict["loading"].ToString();
					if(!string.IsNullOrEmpty(loadingLang)){
						ClientSettings.WriteLangSetttings2(loadingLang);
					}
				}
				if(stateDict.ContainsKey("cdn_status")){
					int cdnstatus = stateDict["cdn_status"].AsInt32();
					if(cdnstatus==1){
						StartLoading.Instance.ClientDisable(ClientSettings.getMessageByLang("Server_Maintain"));
						yield break;
					}
				}
				if (AppConst.socketType == 1) {
		    		serverVersion = UnityEngine.Random.value+"";
		    	}
		    	if(stateDict.ContainsKey("trial_ver")){
					AppConst.betaVer = stateDict["trial_ver"].AsString();
				}
				if(stateDict.ContainsKey("ver")){
					AppConst.appVer = stateDict["ver"].AsString();
				}
				if(stateDict.ContainsKey("res_ver")){
					AppConst.resVer = stateDict["res_ver"].AsInt32()+"";
				}
				if(stateDict.ContainsKey("cdn_domain")){
					AppConst.cdns = new List<string>();
					var cdns = stateDict["cdn_domain"].AsList();
					for(var i=0;i<cdns.Count;i++){
						string cdnStr = cdns[i].AsString();
						AppConst.cdns.Add(cdnStr);
					}
					if(AppConst.isLd() && AppConst.cdns!=null && AppConst.cdns.Count>0){
						AppConst.WebUrl = AppConst.cdns[0]+"/";
					}
				}
				if(stateDict.ContainsKey("open_gameload")){
					if(AppConst.socketType<=4 || Application.version!=AppConst.betaVer){
						AppConst.open_gameload=stateDict["open_gameload"].AsInt32();
					}
					if(AppConst.socketType>=701 && AppConst.socketType<1000){
						AppConst.open_gameload = 1;
					}
				}
				AppConst.SetCdn();
				Debug.Log("betaVer:"+AppConst.betaVer+"___appVer:"+AppConst.appVer+"___open_gameload:"+AppConst.open_gameload);
		    	if(Application.version==AppConst.betaVer){
					AppConst.SetBeta();
				}
				#region 是否为测试版本
				AppConst.SetTest();
				#endregion
		  		StartLoadLangTxt();
	        }else{
				Debug.LogError("LoadServerVersion_" + www.error);
	        }
		}
		#endregion

		#region 加载语言包
		private void StartLoadLangTxt(){
			if(!string.IsNullOrEmpty(loadingLang)){
				StartLoading.Instance.InitLang();
				StartLoadAppVer();
				return;
			}
			string strLog = "language loading...";
			if(AppConst.isLd()){
				strLog="语言包加载中...";
			}
			if(getLangTxtCount>=4){
				strLog="language loading Fail";
				if(AppConst.isLd()){
					strLog="语言包加载失败";
				}
				StartLoading.Instance.SetLoadTips(strLog,0,100);
				return;
			}
			getLangTxtCount++;
			if(getLangTxtCount>1){
				if(AppConst.ReGetCdnHost()){
					AppConst.RefreshCdnUrl();
				}
				strLog = strLog+" "+getLangTxtCount;
			}
			StartLoading.Instance.SetLoadTips(strLog,0,100);
			StartCoroutine(CheckLoadLangTxt());
			StartCoroutine(LoadLangTxt());
		}
		IEnumerator CheckLoadLangTxt(){
			float sec = 7;
			if(getLangTxtCount==4){
				sec = 30;
			}
			yield return new WaitForSeconds(sec);
			if(!getLangTxtSuccess){
				StartLoadLangTxt();
			}
		}
		IEnumerator LoadLangTxt() {
			string url = AppConst.WebUrl+"package/base_loading_lang.txt";
			string listUrl = url + "?v=" + serverVersion;
			Util.LogOnScreen(" 加载语言包_"+listUrl);
			using UnityWebRequest www = UnityWebRequest.Get(listUrl);
	        yield return www.Send();
			if(getLangTxtSuccess)yield break;
			if(!string.IsNullOrEmpty(www.error)) {
				Debug.LogError(www.error+"_LoadLangTxt");
				yield break;
			}
			getLangTxtSuccess=true;
			ClientSettings.WriteLangSetttings(www.downloadHandler.text);
			StartLoading.Instance.InitLang();
			AppConst.cdnHostErrorCount=0;
			StartLoadAppVer();
		}
		#endregion

		#region 加载App版本号
		private void StartLoadAppVer(){
			if (!string.IsNullOrEmpty(AppConst.resVer)) {
				LoadVerSuccess();
				return;
			}
			string strLog = ClientSettings.getMessageByLang ("VERSION_INIT");
			Debug.Log("StartLoadAppVer:"+strLog);
			if (getAppVerCount >= 4) {
				strLog=strLog+" Fail";
				StartLoading.Instance.SetLoadTips(strLog,0,100);
				return;
			}
			getAppVerCount++;
			#region 当前版本加载失败情况下重新加载app
			if(getAppVerCount>1){
				if(AppConst.ReGetCdnHost()){
					AppConst.RefreshCdnUrl();
				}
				strLog = strLog+" "+getAppVerCount;
			}
			#endregion
			StartLoading.Instance.SetLoadTips(strLog,0,100);
			StartCoroutine(CheckLoadAppVer());
			StartCoroutine(LoadAppVer());
		}
		IEnumerator CheckLoadAppVer(){
			float sec = 7;
			if(getAppVerCount==4){
				sec = 30;
			}
			yield return new WaitForSeconds(sec);
			if(!getAppVerSuccess){
				StartLoadAppVer();
			}
		}
		IEnumerator LoadAppVer() {
			Util.LogOnScreen("加载version");
			string url = AppConst.WebUrl+"package/version.txt";
			string listUrl = url + "?v=" + serverVersion;
			using UnityWebRequest www = UnityWebRequest.Get(listUrl);
	        yield return www.Send();
			if (getAppVerSuccess)yield break;
			if(!string.IsNullOrEmpty(www.error)) {
				Debug.LogError(www.error+"_LoadAppVer");
				yield break;
			}
			getAppVerSuccess=true;
			AppConst.cdnHostErrorCount=0;
			 ClientSettings.WriteSettings(www.downloadHandler.text);
			 if(!string.IsNullOrEmpty(ClientSettings.GetKey("Error"))){
				 StartLoading.Instance.ClientDisable(ClientSettings.GetKey("Error"));
				 yield break;
			 }
			string appVer = ClientSettings.GetKey(ClientSettings.BundleVersion);
			string resVer = ClientSettings.GetKey(ClientSettings.ResVersion);
			AppConst.appVer = appVer;
			AppConst.resVer = resVer;
			LoadVerSuccess();
		}
		private void LoadVerSuccess(){
			string appVer = AppConst.appVer;
			string resVer = AppConst.resVer;
			AppConst.version = "v" + Application.version + "." + resVer;
			#region tapdb
			InitTapDB();
			#endregion
			InitAppsflyer();
			#region 其他渠道
			InitTracking();
			#region 汇报启动
			Util.SelfTrackEvent("game_main_start");
			#endregion
			#endregion
			//受了下载开关的影响，需要单独设置BundleFile下载调试模式
			AppConst.UpdateMode = true;
			AppConst.LuaBundleMode = true;
			if (Application.isEditor) {
				AppConst.UpdateMode = false;
				AppConst.LuaBundleMode = false;
			}
			#region 5.17 减少渲染,优化卡顿
			Application.targetFrameRate = AppConst.GameFrameRate;
			#endregion
		
			Util.LogOnScreen("检测版本设置："+appVer+"__"+Application.version+"_"+AppConst.UpdateMode+"_"+AppConst.LuaBundleMode+"_"+resVer);

			#region 版本检测app,进行更新
			if(NeedDownLoadApp(appVer)){
				StartLoading.Instance.ShowDownLoadPopup();
			}else{
				#region 判断是否启动过应用
				if(AppFacade.isStarted){
					StartLoading.Instance.Init();
					#region 重新走检测 是否有更新流程
					GameManager.Instance.CheckExtractResource();
					#endregion
				}else{
					AppFacade.Instance.StartUp();
				}
				#endregion
			}
			#endregion
		}
        private bool NeedDownLoadApp (string appVer){
            bool result = false;
            if(Application.isEditor 
                || !string.IsNullOrEmpty(AppConst.TestAddress)){
                result = false;
                return result;
            }
            //版本信息为空直接跳过
            if(string.IsNullOrEmpty(appVer)){
                return false;
            }
           string newVersion = appVer;
            string[] newArray = newVersion.Split('.');
            string[] curArray = Application.version.Split('.');
            string cur1 = newArray[0] + "." + newArray[1];
            string new1 = curArray[0] + "." + curArray[1];
            int version = int.Parse(curArray[0]);
            if(version<900 && !string.IsNullOrEmpty(newVersion) && !(cur1.Equals(new1))){
                result = true;
            }else{
                result = false;
            }
            Util.LogOnScreen("检测app版本："+appVer+"__"+Application.version+"_"+result);
            return result;
        }


        #endregion

        #region 初始化 Bugly SDK
        static void OnInitComplete() {
			Util.LogOnScreen("Success - OnInitComplete");
		}
		private void InitBuglySDK(){

			#if (UNITY_ANDROID || UNITY_IOS)
			if(AppConst.socketType==3000 || AppConst.socketType == 4){
				return;
			}
			AppConst.boolBuglyInited=true;
			#if UNITY_IOS
			BuglyAgent.InitWithAppId(BuglyAppIDForiOS);
			#else
			BuglyAgent.InitWithAppId(BuglyAppIDForAndroid);

			#endif
			BuglyAgent.EnableExceptionHandler();
			#endif
		}
		#endregion


		#region 初始化 Appsflyers SDK
		void InitAppsflyer (){
			GameObject flyerObj = new GameObject ();
			#region 监控appsflyer
			AppsFlyerManager afl = flyerObj.AddComponent<AppsFlyerManager>();
			flyerObj.name = "AppsFlyerManager";
			flyerObj.transform.SetParent(gameObject.transform);
            AppFacade.Instance.AddManager("AppsFlyerManager", afl);
            #endregion
            
			GameObject flyerObjCB = new GameObject ();
			flyerObjCB.AddComponent<AppsFlyerTrackerCallbacks>();
			flyerObjCB.name = "AppsFlyerTrackerCallbacks";
		}
		#endregion

		#region 初始化 TapDB SDK
		void InitTapDB() {
			string ver = "v" + Application.version;
			string resver=AppConst.resVer;
			ver = ver + "." + resver;
			if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				string strAppId="YOUR_TAPDB_APP_ID";
				if(AppConst.socketType==4 
				|| AppConst.socketType==2005
				|| AppConst.socketType==1010
				|| AppConst.socketType==1011){
					strAppId = "YOUR_TAPDB_APP_ID_1";
				}else if(AppConst.socketType>=5 && AppConst.socketType<=1001){
					strAppId="YOUR_TAPDB_APP_ID_2";//以前没有区分平台
					if(AppConst.socketType==21){
						strAppId="YOUR_TAPDB_APP_ID_3";
					}else if(AppConst.socketType==23){
						strAppId="YOUR_TAPDB_APP_ID_4";
					}
				}else if(AppConst.socketType==2001){
					strAppId="YOUR_TAPDB_APP_ID_5";
				}else{
					strAppId="YOUR_TAPDB_APP_ID";
				}
				#region 配置修改appid
				string mAppId = AppConst.GetMetaValueString("tapdb");
				if(!string.IsNullOrEmpty(mAppId)){
					strAppId=mAppId;
				}
				#endregion
				TapDB.onStart(strAppId,AppConst.PLATFORM,ver,false);
			}
		}
		#endregion

		#region 其他渠道
		void InitTracking() {
		}
		#endregion

		#region 初始化 其他SDK
		void InitUCSdk() {
			if(Application.platform == RuntimePlatform.Android) {
				GameObject ucObj = new GameObject();
				UCCallbackMessage ucCallback = ucObj.AddComponent<UCCallbackMessage> ();
				ucCallback.name="UCCallbackMessage";
			}
		}
        #endregion

		#region 读取测试网关
		public void GetTestInfo(){
			string info_path= Application.persistentDataPath + "/test.txt";
			if (File.Exists(info_path)){
				Debug.Log(info_path);
				AppConst.TestAddress=File.ReadAllText(info_path);
                AppConst.HttpAddress = AppConst.TestAddress;
			}
			ErrorLog.Log("测试网关:" + AppConst.HttpAddress);
		}
		#endregion

		#region 应用退出按钮设置
		//0.6.5版本处理back按键
		void Update() {
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home)) {
				if(AppConst.LuaOK){
					Util.CallMethod("Game", "QuitGame");
				}else{
				    if (Application.version == AppConst.betaVer) {
						Application.Quit();
					}
				}
			}
		}
		#endregion

		#region 断网和热更新处理
		void OnApplicationPause(bool pauseStatus) {
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
                AgentManager.Pause(pauseStatus);

				if(!pauseStatus){
					TapDB.onResume();
				}else{
					TapDB.onStop();
				}
				Debug.Log("OnApplicationPause");
				if(AppConst.LuaOK){
					Util.CallMethod("Game", "OnApplicationPause",pauseStatus.ToString());
				}
			}
		}

		void OnApplicationQuit() {
			if(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
				TapDB.onStop();
				Debug.Log("OnApplicationQuit");
			}
		}
		#endregion
		/// <summary>
		/// 加载Logo
		/// </summary>
		/// <returns></returns>
		IEnumerator TestLoad() {
			Resources.UnloadUnusedAssets();
			string assetName = "load";
			string abName = assetName + ".unity3d";
            string loadPath = Util.AppContentPath() + abName;
			WWW www = null;
			if(Application.platform == RuntimePlatform.IPhonePlayer) {
				loadPath = "file://"+loadPath;
            }
            www = new WWW(loadPath);
			Debug.Log("loading路径：" + loadPath);
			yield return www;
			GameObject prefab = www.assetBundle.LoadAsset("load") as GameObject; 
			www.assetBundle.Unload(false);
			Resources.UnloadUnusedAssets();
			prefab = null;
			Resources.UnloadUnusedAssets();
		}

		void TestIp(){
			string host= "appz.ios-host.example";
			IPAddress[] address = Dns.GetHostAddresses(host);
			if( address.Length == 0){
				Debug.LogError("host invalid");
				return;
			}
			for(int i=0;i<address.Length;i++){
				Debug.Log("host:"+host+ "  AddressFamily.type  "+address[i].AddressFamily);
			}
		}

		void OnGUI() {
		}
		IEnumerator TestApi(){
			string testURL = AppConst.HttpAddress + "/api/v1/server/status/";
			testURL = "https://www.facebook.com";
			ErrorLog.Log(testURL);
			WWW www = new WWW(testURL);
			yield return www;
			ErrorLog.Log("www.error:"+www.error);
			ErrorLog.Log("www.text:"+www.text);
		}

		#region  Facebook start...
		//FB INIT
		void FBInitComplete() {
			Util.LogOnScreen("Success - OnInitComplete");
		}

static	void OnHideUnity(bool isGameShown) {
			Util.LogOnScreen("Success - Check log for details");
		}
        #endregion

        #region 销毁
        void OnDestroy() {
        }
        #endregion
    }
}
