/*
 * Drives the startup loading screen and a shared system popup. The constructor binds the loading
 * and popup objects, finds their children and sizes them to the canvas; SetLoadTips then advances
 * the progress bar and its light marker. The popup methods reuse one text and two buttons,
 * clearing old listeners before wiring new ones. Display strings are static defaults that InitLang
 * swaps for localized text, and the last constructed instance stays in a static field until
 * Dispose clears it and marks the loader disposed.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System;
using System.Collections.Generic;

namespace LuaFramework
{
	public class StartLoading
	{
		/// <summary>
		/// Overwritten by each constructor call, so it refers to the most recently built loader;
		/// Dispose sets it back to null.
		/// </summary>
		public static StartLoading Instance;
		private AssetBundle assetBundle;
		private Text LoadTips;
		public Text PercentTxt;
		private GameObject sliderGo;
		public Slider slider;
		private GameObject sliderBg;
		public Image imageBg;
		public Image imageLogo;
		private GameObject loadBg;
		private GameObject loadBg2;
		/// <summary>
		/// Start from AppConst's game size; InitCanvas replaces them with the canvas size in
		/// reference units, which ResizeAuto uses.
		/// </summary>
		private static float CanvasWidth = AppConst.GAME_WIDTH;
		private static float CanvasHeight = AppConst.GAME_HEIGHT;
		private string lang;
		private GameObject LoadGo;
		private GameObject LoadLight;
		private GameObject systemTips;
		private Text popupText;
		private Button popupBtn1;
		private Button popupBtn2;
		/// <summary>
		/// Slider width read once in Init; UpdateSlider maps the fill ratio onto it to place the
		/// light marker.
		/// </summary>
		private float proWidth;
		public static bool loadDisposed;

		/// <summary>
		/// Defaults shown until InitLang replaces them; being static, the replaced text is shared
		/// by every instance.
		/// </summary>
		public static string Release_Tips = "Releasing resources......";
		public static string Loading_Tips = "Loading resources......";
		public static string UpdateRes_Tips = "Update resources......";
		public static string Check_Loading = "check loading......";
		public static string NET_STATE1 = "No networks detected, unable to access the game";
		public static string NET_STATE2 = "No WIFI detected, [X]M resources need to be loaded, whether to continue downloading?";
		public static string APK_UPDATE = "The installation package has been updated, please update it";
		public static string GAME_UPDATEING = "The game is under maintenance";
		public static string QUIT_GAME = "Are you sure to quit game?";
		public static string WAIT_FOR_LOADING = "Wait For Loading......";
		public static string SURE = "Sure";
		public static string CANCEL = "Cancel";
	
		public StartLoading (GameObject load, GameObject tips)
		{
			Instance = this;
			LoadGo = load;
			systemTips = tips;
			Init ();
		}

		public void InitLang ()
		{
			// Each message is looked up by its field name with the current value as fallback; for
			// Arabic the results are then passed through Util.GetRichArabicText.
			lang = PlayerPrefs.GetString ("Language");
			Release_Tips = ClientSettings.getMessageByLang ("Release_Tips", Release_Tips);
			Loading_Tips = ClientSettings.getMessageByLang ("Loading_Tips", Loading_Tips);
			UpdateRes_Tips = ClientSettings.getMessageByLang ("UpdateRes_Tips", UpdateRes_Tips);
			Check_Loading = ClientSettings.getMessageByLang ("Check_Loading", Check_Loading);
			NET_STATE1 = ClientSettings.getMessageByLang ("NET_STATE1", NET_STATE1);
			NET_STATE2 = ClientSettings.getMessageByLang ("NET_STATE2", NET_STATE2);
			APK_UPDATE = ClientSettings.getMessageByLang ("APK_UPDATE", APK_UPDATE);
			GAME_UPDATEING = ClientSettings.getMessageByLang ("GAME_UPDATEING", GAME_UPDATEING);
			QUIT_GAME = ClientSettings.getMessageByLang ("QUIT_GAME", QUIT_GAME);
			WAIT_FOR_LOADING = ClientSettings.getMessageByLang ("WAIT_FOR_LOADING", WAIT_FOR_LOADING);
			SURE = ClientSettings.getMessageByLang ("SURE", SURE);
			CANCEL = ClientSettings.getMessageByLang ("CANCEL", CANCEL);

			if (lang != null && lang.Equals ("ar")) {
				Release_Tips = Util.GetRichArabicText (Release_Tips);
				Loading_Tips = Util.GetRichArabicText (Loading_Tips);
				UpdateRes_Tips = Util.GetRichArabicText (UpdateRes_Tips);
				Check_Loading = Util.GetRichArabicText (Check_Loading);
				NET_STATE1 = Util.GetRichArabicText (NET_STATE1);
				NET_STATE2 = Util.GetRichArabicText (NET_STATE2);
				APK_UPDATE = Util.GetRichArabicText (APK_UPDATE);
				GAME_UPDATEING = Util.GetRichArabicText (GAME_UPDATEING);
				QUIT_GAME = Util.GetRichArabicText (QUIT_GAME);
				WAIT_FOR_LOADING = Util.GetRichArabicText (WAIT_FOR_LOADING);
				SURE = Util.GetRichArabicText (SURE);
				CANCEL = Util.GetRichArabicText (CANCEL);
			}
		}

		/// <summary>
		/// Recomputes the canvas size first, since ResizeAuto reads the static CanvasWidth and
		/// CanvasHeight that InitCanvas sets.
		/// </summary>
		public void UpdateScreen ()
		{
			InitCanvas ();
			if (LoadGo != null) {
				ResizeCovered (LoadGo.transform as RectTransform);
			}

			// bg
			if (loadBg != null) {
				ResizeAuto (loadBg.transform as RectTransform);
			}
			if (loadBg2 != null) {
				ResizeAuto (loadBg2.transform as RectTransform);
			}
		}

		public void Init ()
		{
			// Lookups through Util.Child are null-checked, while the Slider and popup paths found
			// with transform.Find are required and throw if missing.
			LoadGo.SetActive (true);
			sliderBg = Util.Child (LoadGo, "Panel");
			GameObject logo = Util.Child (LoadGo, "Logo");
			GameObject logo2 = Util.Child (LoadGo, "Logo2");
			loadBg = Util.Child (LoadGo, "LoadBg");
			GameObject logoText = Util.Child (LoadGo, "LogoT");

			if (loadBg != null) {
				imageBg = loadBg.GetComponent<Image> ();
			}
			if (logoText != null) {
				imageLogo = logoText.GetComponent<Image> ();
			}

			loadBg2 = Util.Child (LoadGo, "LoadBg2");

			if (logo != null) {
				logo.SetActive (false);
			}
			if (logo2 != null) {
				logo2.SetActive (false);
			}

			if (AppConst.isLd ()) {
				if (logo2 != null) {
					logo2.SetActive (true);
				}
			} else {
				if (logo != null) {
					logo.SetActive (true);
				}
			}

			// hack for old phone
			if (AppConst.socketType <= 4 && SystemInfo.systemMemorySize < 1500) {
				
				// With socketType of 4 or less and under 1500 MB of system memory, LoadBg2 is kept
				// and LoadBg dropped; otherwise LoadBg2 is dropped and shaders are refreshed, so
				// at most one background survives.
				if (loadBg != null) {
					GameObject.Destroy (loadBg);
					loadBg = null;
				}
			} else {
				if (loadBg2 != null) {
					GameObject.Destroy (loadBg2);
					loadBg2 = null;
				}

				// refresh load bg shader
				Util.RefreshShader (LoadGo);
			}

			// Only the root's layer changes; children keep their own.
			LoadGo.layer = LayerMask.NameToLayer ("Forward");
			LoadGo.transform.localScale = Vector3.one;
			LoadGo.transform.localPosition = new Vector3 (0, 0, 1);
			sliderGo = Util.Child (LoadGo, "Slider");
			GameObject LoadTxt = LoadGo.transform.Find ("Slider/LoadTips").gameObject;

			popupText = systemTips.transform.Find ("Content/TxtContent/Text").GetComponent<Text> ();
			popupBtn1 = systemTips.transform.Find ("Content/Actions/Btn1").GetComponent<Button> ();
			popupBtn2 = systemTips.transform.Find ("Content/Actions/Btn2").GetComponent<Button> ();
			Text text1 = systemTips.transform.Find ("Content/Actions/Btn1/Text").GetComponent< Text > ();
			Text text2 = systemTips.transform.Find ("Content/Actions/Btn2/Text").GetComponent< Text > ();
			// Labels are copied once, so later changes to SURE or CANCEL don't reach the buttons.
			text1.text = SURE;
			text2.text = CANCEL;
			ResizeCovered (LoadGo.transform as RectTransform);
			// bg
			if (loadBg != null) {
				ResizeAuto (loadBg.transform as RectTransform);
			}
			if (loadBg2 != null) {
				ResizeAuto (loadBg2.transform as RectTransform);
			}

			GameObject loadBgAnim = Util.Child (LoadGo, "LoadBgAnim");
			if (loadBgAnim != null) {
				ResizeAuto (loadBgAnim.transform as RectTransform);
			}

			ResizeCovered (systemTips.transform as RectTransform);

			GameObject sliderObj = LoadGo.transform.Find ("Slider").gameObject;
			LoadLight = sliderObj.transform.Find ("light").gameObject;
			// The light stays hidden until UpdateSlider sees a non-zero value.
			LoadLight.SetActive (false);

			// PercentTxt is hidden here; SetLoadTips keeps writing to it without showing it.
			sliderObj.transform.Find ("PercentTxt").gameObject.SetActive (false);
			PercentTxt = sliderObj.transform.Find ("PercentTxt").GetComponent<Text> ();

			slider = sliderObj.GetComponent<Slider> ();
			slider.interactable = false;

			this.proWidth = (sliderObj.transform as RectTransform).sizeDelta.x;

			slider.value = 0;
			if (LoadTxt != null) {
				LoadTips = LoadTxt.GetComponent<Text> ();
				LoadTips.text = WAIT_FOR_LOADING;
				LoadTips.text = "......";
			}

			// Places the marker for the starting value 0, which also keeps the light hidden.
			UpdateSlider ();
		}

		/// <summary>
		/// Stretches rt to fill its parent: anchors span 0 to 1 and zero offsets leave no margin.
		/// </summary>
		private void ResizeCovered (RectTransform rt)
		{
			rt.localScale = Vector3.one;
			rt.anchorMin = Vector2.zero;
			rt.anchorMax = Vector2.one;
			rt.offsetMin = Vector2.zero;
			rt.offsetMax = Vector2.zero;
		}

		/// <summary>
		/// Scales rt to cover the canvas while keeping its own aspect ratio, so one side fits and
		/// the other overflows.
		/// </summary>
		public void ResizeAuto (RectTransform rt)
		{
			float iw = rt.sizeDelta.x / rt.sizeDelta.y;
			float cw = (float)Screen.width / Screen.height;
			// For example, a 1920x1080 image (1.78) on a 2340x1080 screen (2.17) takes the else
			// branch: width CanvasWidth, height CanvasWidth / 1.78, overflowing vertically.
			if (iw > cw) {
				rt.sizeDelta = new Vector2 (CanvasHeight * iw, CanvasHeight);
			} else {
				rt.sizeDelta = new Vector2 (CanvasWidth, CanvasWidth / iw);
			}
		}

		/// <summary>
		/// Uses the Canvas and CanvasScaler above the object tagged ForwardCamera and fails if no
		/// object carries that tag.
		/// </summary>
		public static void InitCanvas ()
		{
			// 动态canvasScaler适配
			var forward = GameObject.FindWithTag ("ForwardCamera").transform;
			var canvasScaler = forward.GetComponentInParent<CanvasScaler> ();
			var canvas = forward.GetComponentInParent<Canvas> ();
			canvas.overrideSorting = true;
			canvas.sortingOrder = 1;
			// When Util.GetResolutionRatio reports above 1.0 the scaler is forced to match width;
			// otherwise its existing setting is kept.
			if (Util.GetResolutionRatio () > 1.0f) { 
				canvasScaler.matchWidthOrHeight = 0f;
			}
			// 根据宽度 剪切高度
			if (canvasScaler.matchWidthOrHeight == 0) {
				// For example, a 1280x720 reference on a 1920x1080 screen matched by width gives
				// 1280 by 1080 * 1280 / 1920 = 720.
				CanvasWidth = canvasScaler.referenceResolution.x;
				CanvasHeight = (Screen.height * canvasScaler.referenceResolution.x) / Screen.width;
			} else {
				// 根据高度 剪切宽度
				CanvasWidth	= (Screen.width * canvasScaler.referenceResolution.y) / Screen.height;
				CanvasHeight = canvasScaler.referenceResolution.y;
			}
		}

		public void UpdateSlider ()
		{
			float startX = 0;
			// For example, proWidth 400 and value 50 of 100 give ratio 0.5 and startX = -200 + 200
			// - 3.5 = -3.5.
			float radio = slider.value / slider.maxValue;
			startX = -proWidth / 2 + proWidth * radio - 3.5f;

			// Value and maxValue both 0 give 0/0, a NaN that would otherwise be written into the
			// position.
			if (float.IsNaN (startX)) {
				startX = 0;
			}

			if (slider.value == 0) {
				LoadLight.SetActive (false);
			} else {
				LoadLight.SetActive (true);
			}

			(LoadLight.transform as RectTransform).anchoredPosition3D = new Vector3 (startX,
				(LoadLight.transform as RectTransform).anchoredPosition3D.y,
				(LoadLight.transform as RectTransform).anchoredPosition3D.z);
		}

		/// <summary>
		/// Does nothing unless Init found LoadTips, and re-shows LoadGo if it was hidden.
		/// </summary>
		public void SetLoadTips (string tips, float value = 0, float maxValue = 100)
		{
			if (LoadTips != null) {

				if (LoadGo != null && !LoadGo.activeSelf) {
					LoadGo.SetActive (true);
				}

				LoadTips.text = tips;
				// maxValue is assigned before value so the slider does not clamp the new value
				// against the old maximum.
				slider.maxValue = maxValue;
				slider.value = value;

				// For example, value 37.5 of 150 gives 25%; the int cast truncates, so 99.9 shows
				// 99.
				int percentValue = (int)(100 * value / maxValue);
				PercentTxt.text = percentValue + "%";
				UpdateSlider ();
			}
		}

		public void HidLoadTips ()
		{
			if (sliderGo != null) {
				sliderGo.SetActive (false);
			}
			// Null after the first call, so later calls only touch sliderBg, which is also nulled.
			sliderGo = null;

			if (sliderBg != null) {
				sliderBg.SetActive (false);
				sliderBg = null;
			}
		}

		public bool NoNetwork ()
		{

			// Only reachability is checked; when there is none it shows the quit-only network
			// popup and reports true.
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				ShowNetworkTips ();
				return true;
			}
			return false;
		}

		public void ShowNetworkTips ()
		{
			// The static NET_STATE1 is overwritten here, so the change also holds for later calls.
			if (AppConst.isLd ()) {
				NET_STATE1 = "检测不到网络";
			}
			popupText.text = NET_STATE1;
			systemTips.SetActive (true);
			// Every dialog shares this popup, so old listeners are removed before new ones are
			// wired; here both buttons quit.
			popupBtn1.onClick.RemoveAllListeners ();
			popupBtn2.onClick.RemoveAllListeners ();
			popupBtn1.onClick.AddListener (() => {
				Application.Quit ();
			});
			popupBtn2.onClick.AddListener (() => {
				Application.Quit ();
			});
		}

		/// <summary>
		/// 自动下载检测
		/// </summary>
		public bool NoWifi (Action action, float updateSize)
		{
			return false;
		}

		//直接退出游戏
		public void ClientDisable (string error)
		{
			// Shows the given error, and both buttons hide the popup and then quit.
			popupText.text = error;
			systemTips.SetActive (true);
			popupBtn1.onClick.RemoveAllListeners ();
			popupBtn2.onClick.RemoveAllListeners ();
			popupBtn1.onClick.AddListener (() => {
				systemTips.SetActive (false);
				Application.Quit ();
			});
			popupBtn2.onClick.AddListener (() => {
				systemTips.SetActive (false);
				Application.Quit ();
			});
		}

		//安装包升级
		public void ShowDownLoadPopup ()
		{
			systemTips.SetActive (true);
			popupBtn1.onClick.RemoveAllListeners ();
			popupBtn2.onClick.RemoveAllListeners ();
			popupBtn1.onClick.AddListener (() => {
				// With a PackageUrl the button opens it and leaves the popup up; without one it
				// quits.
				if (!string.IsNullOrEmpty (AppConst.PackageUrl)) {
					Application.OpenURL (AppConst.PackageUrl);
				} else {
					Application.Quit ();
				}
			});
			popupBtn2.onClick.AddListener (() => {
				Application.Quit ();
			});
			// The message is followed by the application version and AppConst.appVer, joined with
			// underscores.
			popupText.text = APK_UPDATE + "_" + Application.version + "_" + AppConst.appVer;
		}

		IEnumerator DownLoadAndQuit ()
		{
			Application.OpenURL (AppConst.WebUrl + "package/Zombies.apk");
			yield return new WaitForSeconds (0.1f);
			Application.Quit ();
		}

		private void ShowQuitPopup ()
		{
			// Returns early if the popup is already up, so another dialog's text and buttons are
			// not replaced.
			if (systemTips.activeSelf) {
				return;
			} 
			systemTips.SetActive (true);
			popupBtn1.onClick.RemoveAllListeners ();
			popupBtn2.onClick.RemoveAllListeners ();
			popupBtn1.onClick.AddListener (() => {
				Application.Quit ();
			});
			popupBtn2.onClick.AddListener (() => {
			});
			popupText.text = QUIT_GAME;
		}

		//游戏更新
		public bool IsGameUpdate ()
		{
			// Shows the maintenance message with quit on both buttons and always reports false.
			systemTips.SetActive (true);
			popupBtn1.onClick.RemoveAllListeners ();
			popupBtn2.onClick.RemoveAllListeners ();
			popupBtn1.onClick.AddListener (() => {
				Application.Quit ();
			});
			popupBtn2.onClick.AddListener (() => {
				Application.Quit ();
			});
			popupText.text = GAME_UPDATEING;
			return false;
		}

		//Android权限确认
		public void CheckPermission (string permission)
		{
			systemTips.SetActive (true);
			popupBtn1.onClick.RemoveAllListeners ();
			popupBtn2.onClick.RemoveAllListeners ();
			// The first button passes the permission name to Util.CallPermission and leaves the
			// popup open; the second quits.
			popupBtn1.onClick.AddListener (() => {
				Util.CallPermission (permission);
			});
			popupBtn2.onClick.AddListener (() => {
				Application.Quit ();
			});
			popupText.text = "是否请求授权信息";
		}

		public GameObject GetSystemPopupTips ()
		{
			return systemTips;
		}

		public void Dispose ()
		{
			// loadDisposed is static and stays true; once systemTips is nulled, popup methods on
			// this object throw if called.
			loadDisposed = true;
			if (LoadGo != null) {
				LoadGo.SetActive (false);
			}
			if (systemTips) {
				systemTips.SetActive (false);
			}
			LoadGo = null;
			systemTips = null;
			Instance = null;

		}
	}
}
