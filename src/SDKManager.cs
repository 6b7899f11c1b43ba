/*
 * Bridges game code to methods on the current Android activity, which it reaches through
 * AndroidJavaClass and AndroidJavaObject, for ads, the channel name and quitting. One persistent
 * SDKManager is reached through Instance. Awake sets the Hide flag, and when the bridge is active,
 * Start reads the install channel and registers channel-specific interstitial, full-screen video
 * and reward slots. Game code then calls AdShowRequest_Unity, which filters and remaps each
 * request by channel before ShowAd calls the matching activity method. The on* methods take
 * message objects; in onAdClick, the message 101 runs the ButtonAD callback on this GameObject.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 广告ID
/// </summary>
[Serializable]
public class AD_Item
{
    
    /// <summary>
    /// Sized to four entries in the constructor, and each entry starts null until set.
    /// </summary>
    public string[] ADID;
    public string OPENID;

    AD_Item()
    {
        ADID = new string[4];
    }
}

[Serializable]
public class AD_Data
{
    [SerializeField]
    public List<AD_Item> m_Data;

    AD_Data()
    {
        m_Data = new List<AD_Item>();
    }
}

/// <summary>
/// Request kinds that AdShowRequest_Unity accepts; it maps each one to a single ADType.
/// </summary>
public enum ADSort
{
    BANNER,               //展示展示banner
    IMAGE,                //展示插屏广告
    REWARD,               //展示视频
    FULLSCREENVIDEO,      //全屏视频
}

/// <summary>
/// Only AD, on Android, turns the bridge on. DEMO hides it just like NORMAL, and NORMAL also makes
/// Quit_UnityByType quit directly.
/// </summary>
public enum SDKType
{
    NORMAL,             //正常
    DEMO,               //全屏幕广告
    AD,                 //环境广告
}

/// <summary>
/// Chooses which activity show method ShowAd calls. AdShowRequest_Unity only ever produces BANNER,
/// NORMAL_1, REWARD and FULLSCREENVIDEO from this list.
/// </summary>
public enum ADType
{
    NORMAL_1,
    NORMAL_2,
    NATIVE_1,
    NATIVE_2,
    NATIVE_MUL,
    BANNER,
    BANNER_NATIVE,
    BANNER_TEMPLET,
    REWARD,
    FULLSCREENVIDEO,
}

public class SDKManager : MonoBehaviour {
    /// <summary>
    /// Set by the first Awake to run, or filled by the Instance getter when no manager exists yet.
    /// </summary>
    static SDKManager instance = null;

    [SerializeField]
    public SDKType m_SDKType = SDKType.NORMAL;               //SDK的类型 默认normal
    /// <summary>
    /// 设置是否在cps渠道退出
    /// </summary>
    [SerializeField]
    private bool UpdateToQuit = false;

    /// <summary>
    /// 来冲banner的持续时间
    /// </summary>
    [SerializeField]
    private float UpdateShowBannerTime = 0;
    /// <summary>
    /// 来冲banner的持续时间
    /// </summary>
    [SerializeField]
    private float m_time = 0;

    /// <summary>
    /// While this is true, Update calls UpdateShowBanner every frame, and m_time serves as the
    /// countdown between repeated banner requests that UpdateShowBannerTime paces.
    /// </summary>
    [SerializeField]
    private bool IsUpdateShowBanner = false;

    /// <summary>
    /// Unity still creates the component through AddComponent; the private constructor only stops
    /// other code from using new.
    /// </summary>
    private SDKManager()
    {

    }
    /// <summary>
    /// When no manager exists, this creates a GameObject with the component. Its Awake runs inside
    /// AddComponent, registers it and marks it persistent. A manager made this way keeps the
    /// default m_SDKType NORMAL, so Awake sets Hide and every ad call returns early.
    /// </summary>
    public static SDKManager Instance
    {
        get {
            // Unity's overloaded bool test treats a destroyed manager as missing too, so a new one
            // is created in its place.
            if (!instance)
                instance = new GameObject("SDKManager").AddComponent<SDKManager>();
            return instance;
        }
    }
    /// <summary>
    /// Hide is true off Android or when m_SDKType is not AD. Every bridge method checks it first
    /// except Quit_Unity, which relies on Quit_UnityByType to screen the call.
    /// </summary>
    [HideInInspector]
    private bool Hide = false;                 //是否隐藏下面的功能
    private void Awake()
    {
        // The first instance wins and survives scene loads. A copy placed in a later scene
        // destroys its own GameObject.
        if (!instance)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
            this.name = "SDKManager";
        }
        else
            Destroy(this.gameObject);

        // This reads the inspector value of m_SDKType, so the scene object must be set to AD for
        // any ad call to reach the activity.
        if (Application.platform != RuntimePlatform.Android || m_SDKType != SDKType.AD)
            Hide = true;
    }

    private void Update()
    {
        
        // Banner refresh runs only while IsUpdateShowBanner is on; UpdateShowBanner handles the
        // timing.
        if (IsUpdateShowBanner)
            UpdateShowBanner();

        //监听ESC的点击事件
        if (UpdateToQuit && Input.GetKeyDown(KeyCode.Escape))
        {
            // Unity also reports the Android back button as Escape, so a back press quits when
            // UpdateToQuit is set.
            Quit_UnityByType();
        }
    }
    /// <summary>
    /// Empty until Start fills it from GetChanel. Start returns before that step while Hide is
    /// true.
    /// </summary>
    [HideInInspector]
    public string Chanel = "";         //获取当前渠道是什么
    private void Start()
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The channel comes from the activity's UChannel method, and every registration below
            // depends on this string.
            Chanel = GetChanel();
            // Only this exact channel registers two interstitials and a reward while leaving cps
            // false; every other channel sets cps.
            if (Chanel == "oppo")
            {
                // Both interstitials register with param 1 and limit 2. The reward uses 101, the
                // same ID that ButtonAD requests.
                UInitInterstitialAd("OPPO_INTERSTITIAL_AD_ID_1", "OPPO_INTERSTITIAL_OPEN_ID_1", 1, 2);
                UInitInterstitialAd("OPPO_INTERSTITIAL_AD_ID_2", "OPPO_INTERSTITIAL_OPEN_ID_2", 1, 2);
                UInitReward("OPPO_REWARD_AD_ID", "OPPO_REWARD_OPEN_ID", 101, 2);                  //视频广告
            }
            else
            {
                // From here on, AdShowRequest_Unity turns ID 1 requests into full-screen video and
                // Quit_UnityByType ends the app directly.
                cps = true;
                // The substring tests run in order and the first match wins. Full-screen video
                // registers with param 1, in line with the cps remap of ID 1, the interstitial
                // uses 2 and the reward uses 101.
                if (Chanel.Contains("瞬玩") || Chanel.Contains("易用汇") || Chanel.Contains("聚丰"))
                {
                    UInitFullScreenVideo("mix_1", "FULLSCREEN_VIDEO_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "INTERSTITIAL_OPEN_ID", 2, 2);
                    UInitReward("mix_101", "REWARD_OPEN_ID", 101, 2);
                }
                else if (Chanel.Contains("2345"))
                {
                    // Same three slots and params as the final branch; only the open ID keys
                    // differ.
                    UInitFullScreenVideo("mix_1", "FULLSCREEN_VIDEO_OPEN_ID_2345", 1, 2);
                    UInitInterstitialAd("mix_2", "INTERSTITIAL_OPEN_ID_2345", 2, 2);
                    UInitReward("mix_101", "REWARD_OPEN_ID_2345", 101, 2);
                }
                else if (Chanel.Contains("有品"))
                {
                    // Same registrations as the final branch.
                    UInitFullScreenVideo("mix_1", "FULLSCREEN_VIDEO_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "INTERSTITIAL_OPEN_ID", 2, 2);
                    UInitReward("mix_101", "REWARD_OPEN_ID", 101, 2);
                }
                else if (Chanel.Contains("360"))
                {
                    // This channel registers only a reward slot, in line with the filter in
                    // AdShowRequest_Unity that drops every non-reward request for it.
                    UInitReward("REWARD_AD_ID_360", "REWARD_OPEN_ID_360", 101, 2);
                }
                else
                {
                    // Fallback for channels that match none of the substrings above.
                    UInitFullScreenVideo("mix_1", "FULLSCREEN_VIDEO_OPEN_ID", 1, 2);
                    UInitInterstitialAd("mix_2", "INTERSTITIAL_OPEN_ID", 2, 2);
                    UInitReward("mix_101", "REWARD_OPEN_ID", 101, 2);
                }
            }
        }
    }
    /// <summary>
    /// 获取渠道名称
    /// </summary>
    public string GetChanel()
    {
        // Returns the literal string "Null" when hidden rather than a null reference.
        if (Hide)
        {
            return "Null";
        }

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            return jo.Call<string>("UChannel");
        }
    }
    /// <summary>
    /// 开启普通插屏广告
    /// </summary>
    private void UInitInterstitialAd(string adId, string openId, int param, int limit)
    {

        if (Hide)
            return;
        // Pattern shared by the bridge methods: fetch UnityPlayer.currentActivity, then call an
        // activity method by its exact name. The init methods pass the activity itself as the
        // first argument, and the using block disposes of the class handle.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitInterstitialAd", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 开启多普通插屏广告
    /// </summary>
    private void UInitInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitInterstitialAd2", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 开启原生插屏广告
    /// </summary>
    private void UInitNativeInterstitialAd(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitNativeInterstitialAd", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 开启多个原生插屏广告
    /// </summary>
    private void UInitNativeInterstitialAd2(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitNativeInterstitialAd2", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 多原生插屏广告
    /// </summary>
    void UInitMultipleNativeInterstitialAd(string[] adId, string openId, int param, int limit)
    {
        if (Hide)
            return;

        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // The whole adId array goes across as a single argument.
            jo.Call("UInitMultipleNativeInterstitialAd", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 多原生插屏广告默认初始化回调
    /// </summary>
    private void initInterstitialAd2_Over(string adId)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Unlike the init calls, this passes only the ad ID and not the activity.
            jo.Call("initInterstitialAd2_Over", adId);
        }
    }

    /// <summary>
    /// 开启视频广告
    /// </summary>
    private void UInitFullScreenVideo(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitFullScreenVideo", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 开启奖励广告
    /// </summary>
    private void UInitReward(string adId, string openId, int param, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitReward", jo, adId, openId, param, limit);
        }
    }
    /// <summary>
    /// 开启横幅
    /// </summary>
    private void UInitBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitBanner", jo, adId, openId, gravity, limit);
        }
    }
    /// <summary>
    /// 关闭横幅
    /// </summary>
    private void UCloseBanner()
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Takes no arguments. ActiveBanner(false) reaches it after resetting the refresh
            // timer.
            jo.Call("UCloseBanner");
        }
    }
    /// <summary>
    /// 开启模板banner广告
    /// </summary>
    void UInitNativeTempletBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitNativeTempletBanner", jo, adId, openId, gravity, limit);
        }
    }
    /// <summary>
    /// 开启原生banner广告
    /// </summary>
    void UInitNativeBanner(string adId, string openId, int gravity, int limit)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            jo.Call("UInitNativeBanner", jo, adId, openId, gravity, limit);
        }
    }
    /// <summary>
    /// 跳转应用市场
    /// </summary>
    void UJump2Market()
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("UJump2Market");
            }
        }
    }

    /// <summary>
    /// 显示开屏广告
    /// </summary>
    public void UShowSplashAd()
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("UShowSplashAd");
            }
        }
    }
    /// <summary>
    /// 开启更多游戏
    /// </summary>
    public void UPopularize()
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("UPopularize");
            }
        }
    }
    /// <summary>
    /// oppo 链接
    /// </summary>
    public void UNativeLink()
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Passes the activity as its only argument.
            jo.Call("UNativeLink",jo);
        }
    }
    /// <summary>
    /// 弹toast
    /// </summary>
    private void ShowToast(string msg)
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo == null)
            {
                return;
            }
            // The activity method here is lower-case showToast, unlike the U-prefixed names.
            jo.Call("showToast", msg);
        }
    }
    /// <summary>
    /// 广告调用
    /// </summary>
    private void ShowAd(ADType AD_TYPE, int Parm = 0, string ADID = "")
    {
        if (Hide)
            return;
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                // Interstitial, reward and video calls pass Parm. The two *_2 variants pass ADID
                // before Parm, and the three banner variants take no arguments.
                switch (AD_TYPE)
                {
                    case ADType.NORMAL_1:
                        jo.Call("UShowInterstitialAd", Parm);
                        break;
                    case ADType.NORMAL_2:
                        jo.Call("UShowInterstitialAd2", ADID, Parm);
                        break;
                    case ADType.NATIVE_1:
                        jo.Call("UShowNativeInterstitialAd", Parm);
                        break;
                    case ADType.NATIVE_2:
                        jo.Call("UShowNativeInterstitialAd2", ADID, Parm);
                        break;
                    case ADType.NATIVE_MUL:
                        jo.Call("UShowMultipleNativeInterstitialAd", Parm);
                        break;
                    case ADType.BANNER:
                        jo.Call("UShowBanner");
                        break;
                    case ADType.BANNER_NATIVE:
                        jo.Call("UShowNativeBanner");
                        break;
                    case ADType.BANNER_TEMPLET:
                        jo.Call("UShowNativeTempletBanner");
                        break;
                    case ADType.REWARD:
                        jo.Call("UShowReward", Parm);
                        break;
                    case ADType.FULLSCREENVIDEO:
                        jo.Call("UShowFullScreenVideo", Parm);
                        break;
                    default:
                        break;
                }

            }
        }
    }

    /// <summary>
    /// 请求调用广告
    /// </summary>
    public void AdShowRequest_Unity(ADSort Sort, int ID = 0, string AD_ID = "")
    {
        // Logs every request, even the ones that return because Hide is set.
        print("AdShowRequest_Unity");
        if (Hide)
            return;

        // For channels containing this substring, only reward requests go through; banner and
        // interstitial requests stop here.
        if (Chanel.Contains("360") && Sort != ADSort.REWARD)
            return;

        // Under cps, ID 1 overrides the requested sort. For example, LifeShowAD with index 1 sends
        // IMAGE,1, which becomes FULLSCREENVIDEO,1 and calls UShowFullScreenVideo with 1. Banner
        // requests use the default ID 0, so they are unaffected.
        if (cps)
        {
            if (ID == 1)
                Sort = ADSort.FULLSCREENVIDEO;
        }
        // Banners are shown without an ID; the other three sorts forward ID as Parm.
        switch (Sort)
        {
            case ADSort.BANNER:
                ShowAd(ADType.BANNER);
                break;
            case ADSort.IMAGE:
                ShowAd(ADType.NORMAL_1,ID);
                break;
            case ADSort.REWARD:
                ShowAd(ADType.REWARD, ID);
                break;
            case ADSort.FULLSCREENVIDEO:
                ShowAd(ADType.FULLSCREENVIDEO, ID);
                break;
            default:
                Debug.LogError("This Sort is Undefine :" + Sort);
                break;
        }
    }
    /// <summary>
    ///  延时时间调用banner
    /// </summary>
    IEnumerator ShowBanner(float time = 1.5f)
    {
        // The delay counts scaled time, and the request still passes through the filters in
        // AdShowRequest_Unity.
        yield return new WaitForSeconds(time);
        AdShowRequest_Unity(ADSort.BANNER);

    }

    /// <summary>
    /// 更新banner
    /// </summary>
    void UpdateShowBanner()
    {
        // Example: with UpdateShowBannerTime 30, m_time passes 30 after about 30 seconds of
        // frames, one banner request fires and the timer restarts at 0. With 0, a request fires
        // every frame.
        m_time += Time.deltaTime;
        if (m_time >= UpdateShowBannerTime)
        {
            AdShowRequest_Unity(ADSort.BANNER);
            m_time = 0;
        }
    }
    /// <summary>
    /// 调用banner开关
    /// </summary>
    /// <param name="open">是否开启</param>
    public void ActiveBanner(bool open)
    {
        // Both branches zero m_time, so periodic refresh waits a full interval after any manual
        // show or close.
        if (open == true)
        {
            m_time = 0;
            AdShowRequest_Unity(ADSort.BANNER);
        }
        else
        {
            m_time = 0;
            UCloseBanner();
        }
    }
    /// <summary>
    /// 退出游戏
    /// </summary>
    public void Quit_Unity()
    {
        print("SDKQuit");
        // Quit_UnityByType reaches this only for non-cps, non-NORMAL types with the bridge on; the
        // exit goes through the activity's UQuitGame.
        using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            if (jo != null)
            {
                jo.Call("UQuitGame", jo);
            }
        }
    }
    /// <summary>
    /// 通过类型退出游戏
    /// </summary>
    public void Quit_UnityByType()
    {
        // cps channels skip the activity's quit method and end the app directly.
        if (cps)
        {
            Application.Quit();
            return;
        }
        // Application.Quit is ignored in the Editor, so these exits only take effect in a build.
        if (m_SDKType == SDKType.NORMAL || Hide)
            Application.Quit();
        else
            Quit_Unity();
    }
    /// <summary>
    /// 奖励广告就绪状态
    /// </summary>
    private void onAdReady(System.Object obj)
    {
    }
    /// <summary>
    /// 奖励广告关闭
    /// </summary>
    private void onAdClose(System.Object obj)
    {
        // An empty message sets m_time to the full interval, so while IsUpdateShowBanner is on,
        // the next Update requests a banner at once. Any other message leaves the timer alone.
        if (obj as string == string.Empty)
        {
            //清空倒计时
            m_time = UpdateShowBannerTime;
        }
    }
    /// <summary>
    /// 奖励广告开始展示
    /// </summary>
    private void onAdShow(System.Object obj)
    {
    }
    /// <summary>
    /// 奖励广告展示失败
    /// </summary>
    private void onAdFailed(System.Object obj)
    {
    }
    //广告点击按钮时的回调:具体参数详见SDK提供的其它回调函数
    //101广告
    private void onAdClick(System.Object obj)
    {
        // The message is compared as a string; an object that is not a string matches no case.
        print("onAdClick===" + obj);
        if (obj == null)
        {
            return;
        }
        switch (obj as string)
        {
                case "101":
                    // GetComponent searches only this GameObject, so the ButtonAD whose action
                    // should run must be attached to the SDKManager object.
                    GetComponent<ButtonAD>().CallBack();
                    break;
                case "2":
                    break;
                case "3":
                    break;
                case "4":
                    break;
                case "5":
                    break;
                case "6":
                    break;
                case "7":
                    break;
                case "8":
                    break;
                case "9":
                    break;
                case "10":
                    break;
                default:
                    break;
        }
    }
    void onShowMsg(System.Object obj)
    {
        print("onShowMsg===" + obj);
        if (obj == null)
        {
            return;
        }
        string msg = obj as string;
        // Expects an id and a flag joined by '_'. For example, "3_1" splits into "3" and "1" and
        // reaches case "3", while "3_0" or "3" returns early.
        String[] msg_arr = msg.Split('_');
        if (msg_arr.Length != 2)
        {
            return;
        }
        if (msg_arr[1] != "1")
        {   //弹出广告失败渠道显示
            return;
        }
        switch (msg_arr[0])
        {
            case "1":
                break;
            case "2":
                break;
            case "3":
                break;
            case "4":
                break;
            case "5":
                break;
            case "6":
                break;
            case "7":
                break;
            case "8":
                break;
            case "9":
                break;
            case "10":
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Set in Start for every channel except the first exact match. It stays false while Hide is
    /// true, because Start returns before reaching it.
    /// </summary>
    private bool cps; // 是否是cps渠道
    [SerializeField]
    private AD_Data Multiple_ADdata;
}
