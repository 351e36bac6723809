/*
 * Lets Lua code reach the mobile SDK wrappers: TapDB analytics, PlayGames sign-in, GooglePlay
 * billing, FBManager login and Onestore purchases, each through a static pass-through method. Most
 * entry points return at once unless the app runs as an Android or iPhone player, so in the editor
 * or a desktop build they do nothing. The Facebook calls also go through when AppConst.socketType
 * equals 1100. Results the SDKs produce later either go to the LuaFunction passed in or are left
 * in static fields that the matching getters here read back.
 */
using UnityEngine;
using System;
using LuaInterface;

namespace LuaFramework {
    public class SDKManager : Manager {
        public SDKManager() {
        }

        void Awake() {
        }

        /// <summary>
        /// Unlike the other entry points this is an instance method, and it is the only place that
        /// starts GooglePlay setup, on Android or iPhone only. The GooglePlay wrappers further down
        /// have no platform check of their own, so the caller decides whether they may run
        /// elsewhere.
        /// </summary>
        public void InitSDK() {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
                GooglePlay.GoogleIabSetup();
            }
        }

        public static void TapDB_start(string appId, string channel, string gameVersion, bool requestPermission) {
            // Most methods below open with this same guard: on any platform other than an Android
            // or iPhone player the call returns before the native SDK is touched.
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.onStart(appId, channel, gameVersion, requestPermission);
        }

        public static void TapDB_setUser(string userId, int userType, int userSex, int userAge, string userName) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            // userType and userSex are cast straight to the TGTUserType and TGTUserSex enums, so
            // Lua must send their underlying integer values. A number outside either enum is cast
            // without any check.
            TGTUserType userTypes = (TGTUserType)userType;
            TGTUserSex userSexes = (TGTUserSex)userSex;
            TapDB.setUser(userId, userTypes, userSexes, 18, userName);
        }

        public static void TapDB_setLevel(int level) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.setLevel(level);
        }

        public static void TapDB_setServer(string server) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.setServer(server);
        }

        public static void TapDB_onChargeRequest(string orderId, string product, int amount, string currencyType, int virtualCurrencyAmount, string payment) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.onChargeRequest(orderId, product, 100, "CH", 10, "Alipay");
        }

        public static void TapDB_onChargeSuccess(string orderId) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.onChargeSuccess(orderId);
        }

        public static void TapDB_onChargeFail(string orderId, string reason) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.onChargeFail(orderId, reason);
        }

        public static void TapDB_onChargeOnlySuccess(string orderId, string product, int amount, string currencyType, int virtualCurrencyAmount, string payment) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            TapDB.onChargeOnlySuccess(orderId, product, 100, currencyType, virtualCurrencyAmount, payment);
        }



        /******************Google Play服务****************/
        public static void PlayGamesInit(LuaFunction luaFun) {
            // The LuaFunction goes to PlayGames unchanged. On other platforms it is never called,
            // so Lua code waiting on it gets no reply.
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            PlayGames.PlayGamesInit(luaFun);
        }

        public static void SignInPlayGames(LuaFunction luaFun) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            PlayGames.PlayGamesSignIn(luaFun);
        }

        public static string GPPlayerData() {
            // Reads the value PlayGames keeps in its static playerData field. There is no platform
            // check, so this returns whatever that field holds on any platform.
            return PlayGames.playerData;
        }

        public static void GoogleSignOut() {
            // Sign-out and the login query below skip the platform guard and always call into
            // PlayGames.
            PlayGames.PlayGamesSignOut();
        }

        public static bool GoogleIsLoggedIn() {
            return PlayGames.IsLoggedIn();
        }



        /******************Google支付****************/
        public static bool IabSetupSuccess() {
            return GooglePlay.IabSetupSuccess();
        }

        public static void InitUseData(string userData) {
            GooglePlay.InitUseData(userData);
        }

        public static void InitProductList(string product_sku_list) {
            GooglePlay.InitProductList(product_sku_list);
        }

        public static void InitSubsList(string subs_sku_list) {
            // An exception thrown by GooglePlay.InitSubsList is caught and dropped, so the caller
            // carries on with no sign of failure. InitProductList above has no such catch, so its
            // exceptions reach the caller.
            try {
                GooglePlay.InitSubsList(subs_sku_list);
            }
            catch (Exception) {
            }
        }

        public static void GoogleIabAlert(string title, string content, string btn1, string btn2, string openUrl) {
            GooglePlay.GoogleIabAlert(title, content, btn1, btn2, openUrl);
        }

        public static void PayForProduct(string item_sku, string order_id) {
            // The sku is shown on screen before the purchase starts. order_id is passed only to
            // GooglePlay.
            Util.LogOnScreen("开始支付，商品编号:" + item_sku);
            GooglePlay.PayForProduct(item_sku, order_id);
        }

        public static void PayForSubscription(string item_sku, string order_id) {
            Util.LogOnScreen("发起订阅，商品编号:" + item_sku);
            GooglePlay.PayForSubscription(item_sku, order_id);
        }

        public static void PaySuccessfulForItem(string sku) {
            GooglePlay.PaySuccessfulForItem(sku);
            // This message appears only after GooglePlay.PaySuccessfulForItem returns, so an
            // exception there also skips the log.
            Util.LogOnScreen("支付成功，商品编号:" + sku);
        }



        /*********************Facebook*********************/
        public static void FBInit(LuaFunction luaFun) {
            // When AppConst.socketType is 1100, the platform check is skipped and FBManager.Init
            // runs on any platform, the editor included. Any other value brings back the usual
            // Android/iPhone guard. SignInFB below follows the same rule.
            if(AppConst.socketType != 1100) {
                if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            }       
            FBManager.Init(luaFun);
        }

        public static void SignInFB(LuaFunction luaFun) {
            if(AppConst.socketType != 1100) {
                if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            }
            FBManager.Login(luaFun);
        }

        public static string GetFBLoginResult() {
            // GetFBLoginResult and FBLoginData both return FBManager.loginResult, so the two are
            // interchangeable.
            return FBManager.loginResult;
        }

        public static bool FBIsLoggedIn() {
            return FBManager.IsLoggedIn();
        }

        public static string FBLoginData() {
            return FBManager.loginResult;
        }

        public static string FBPlayerData() {
            return FBManager.PlayerData;
        }
        public static void mhtLogin(){

        }

        public static void mhtPay(string orderName, string orderDetail, string orderAmt, string consumerId, string consumerName, string zoneName, string productId){

        }

        public static void mhtReportRoleData(string roleId,string roleName,string roleLevel, string zoneId, string zoneName){

        }

        public static void mhtExit(){
            
        }

        public static void SdkLogin(){

        }

        public static void SdkPay(string payData){

        }

        public static void SdkReportRoleData(string roleData){

        }

        public static void SdkEnterServer(string roleData){

        }

        public static void SdkCreateRole(string roleData){

        }

        public static void SdkLogout(){

        }

        public static void SdkExit(){

        }

        /******************Onestore支付****************/
        public static void InitOneStore() {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            Onestore.InitOneStore();
        }

        public static void BuyProduct(string inapp, string item_sku, string developerPayload) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            // inapp, item_sku and developerPayload are forwarded as given. This method returns
            // nothing, so no purchase outcome comes back through it.
            Onestore.BuyProduct(inapp, item_sku, developerPayload);
        }

        public static void PaySuccessfulForOnestore(string cp_order_id) {
            if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) return;
            Onestore.PaySuccessfulForOnestore(cp_order_id);
        }
    }
}
