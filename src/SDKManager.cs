/*
 * Connects the game to an Android activity's ad and quit methods through Unity's Java bridge, and
 * receives ad callbacks. Start runs first on Android: it caches the current activity and, for the
 * default channel value, calls the activity's init methods for two interstitials and one banner.
 * Later requests fetch the activity again and dispatch on a numeric type. Callbacks that use the
 * cached activity show toasts or call GameManager.SecChance, gated and cleared through the static
 * Cat.jili and Cat.jili2 flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class SDKManager : MonoBehaviour
{

    /// <summary>
    /// Set to the scene component in Awake; GetInstance only builds one itself when Awake has not
    /// yet run.
    /// </summary>
    private static SDKManager instance;
    AndroidJavaClass ac;
    AndroidJavaObject ao;

    #region 平台
    /// <summary>
    /// Matched as an exact string: this default value enables ad setup in Start, while a different
    /// value is needed before show types 4 and 5 do anything.
    /// </summary>
    public string channel = "VIVO";
    #endregion

    public static SDKManager GetInstance()
    {
        if (instance == null)
        {
            instance = new SDKManager();
        }
        return instance;
    }


    //开始执行
    void Awake()
    {
        instance = this;
        gameObject.name = "SDKManager";
        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        // Off Android, ao is never set, so ShowToast and the onAdShow and onAdFailed toasts depend
        // on this Android Start having run first.
        if (Application.platform==RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                ac = jc;
                ao = ac.GetStatic<AndroidJavaObject>("currentActivity");
                if (channel == "VIVO")
                {
                    // Each call names an init method on the activity and passes the ad id, a
                    // second id, a gravity value and a limit; the order here is the order the
                    // activity receives them.
                    InitializeAds("UInitInterstitialAd", ao, "YOUR_INTERSTITIAL_AD_ID_1", "352",1,2);
                    InitializeAds("UInitInterstitialAd", ao, "YOUR_INTERSTITIAL_AD_ID_2", "353", 2, 2);
                    InitializeAds("UInitBanner", ao, "YOUR_BANNER_AD_ID", "354", 0, 2);
                }
            }
        }
        
        
    }

    void InitializeAds(string Method, AndroidJavaObject ao,string adId,string openId,int gravity,int limit)
    {
        // The activity is passed both as the call target and as the first argument, so each Java
        // init method must accept the activity followed by these five values.
        ao.Call(Method, ao, adId,openId, gravity, limit);
    }

    public void ShowToast(string msg="")
    {
        ao.Call("showToast", msg);
    }

    //type 1 banner 2 关闭banner
    //type 5 激励视频
    public void AdShowRequest_Unity(ushort Type,int ID)
    {
        Debug.Log("ShowType======>>>>>>"+Type);
        if(Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ao = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (ao != null)
                {
                    if (Type == 1)
                    {
                        ao.Call("UShowBanner");
                    }
                    else if (Type == 2)
                    {
                        ao.Call("UCloseBanner");
                    }
                    else if (Type == 3)
                    {
                        Debug.Log("成功这里请求看广告OPPO");
                        ao.Call("UShowInterstitialAd", ID);
                    }
                    else if (Type == 4)
                    {
                        if(channel == "OPPO")
                        {
                            ao.Call("UShowInterstitialAd2", ID);
                        }
                    }
                    else if (Type == 5)
                    {
                        //OPPO激励视频
                        if(channel == "OPPO")
                        {
                            Debug.Log("执行激励视频：" + ID);
                            ao.Call("UShowReward", ID);
                        }
                    }
                }
            }
        }
    }

    public void Quit_Unity()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                AndroidJavaObject ao = jc.GetStatic<AndroidJavaObject>("currentActivity");
                if (ao != null)
                {
                    // As in InitializeAds, the activity passes itself as the argument.
                    ao.Call("UQuitGame", ao);
                    
                }
            }
        }
    }


    public void onAdReady(System.Object obj)
    {
        Debug.Log("这里是测试代码onAdReady" + obj);
    }

    public void onAdClose(System.Object obj)
    {
        Debug.Log("这里是测试代码onAdClose，想在这里关闭所有的bool值：" + obj);
        
    }

    public void onAdShow(System.Object obj)
    {
        Debug.Log("这里是测试代码onAdShow " + obj);
        // Android toasts must be created on the UI thread, so the toast is built inside a runnable
        // posted through runOnUiThread.
        if (Cat.jili)
        {
            AndroidJavaClass UT = new AndroidJavaClass("android.widget.Toast");

            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject javaObject = UT.CallStatic<AndroidJavaObject>("makeText", ao, "点击查看广告才能获得奖励哦", UT.GetStatic<int>("LENGTH_LONG"));
                javaObject.Call("show");
            }));
          
            
        }
    }

    public void onAdFailed(System.Object obj)
    {
        if (Cat.jili)
        {
            AndroidJavaClass UT = new AndroidJavaClass("android.widget.Toast");

            ao.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject javaObject = UT.CallStatic<AndroidJavaObject>("makeText", ao, "今日次数已达上限", UT.GetStatic<int>("LENGTH_LONG"));
                javaObject.Call("show");
            }));

            // Clearing the flag after the toast keeps later failures from showing it again.
            Cat.jili = false;
        }
        
    }

    public void onAdClick(System.Object obj)
    {
        Debug.Log("这里是代码onAdClick" + obj);
        if (Cat.jili)
        {
            // Both flags are cleared before SecChance, so a second click callback cannot grant the
            // reward twice.
            Cat.jili = false;
            Cat.jili2 = false;
            Debug.Log("走到这了232323232323232323232323232323232323");
            GameManager.GetInstance().SecChance();
        }
    }

    public void onShowMsg(System.Object obj)
    {

    }

}
