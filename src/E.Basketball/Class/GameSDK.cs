/*
 * Wraps the Android activity behind one singleton and exposes login, payment, sharing, ads and
 * device queries as calls to named Java methods. The constructor fetches the current Unity
 * activity through UnityPlayer.currentActivity, and every call is skipped when that object is
 * null. Results that come back later arrive through GameSDKBehaviour, which reads loginBackCall
 * and shareType from this singleton.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using FrameWork;

public class GameSDK : Singleton<GameSDK>
{

    /// <summary>
    /// Stored by Login and invoked by GameSDKBehaviour.LoginInBack once the native login result
    /// arrives.
    /// </summary>
    public Action<string> loginBackCall;

    AndroidJavaClass JavaClase;
    AndroidJavaObject JavaObject;

    /// <summary>
    /// Must be set before a share starts; WXShareCallback uses it to route the result and then
    /// resets it to 0.
    /// </summary>
    public int shareType;//1====玩家炫耀   2=====游戏内分享

    public GameSDK()
    {
        Init();
    }

    void Init()
    {
        JavaClase = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        JavaObject = JavaClase.GetStatic<AndroidJavaObject>("currentActivity");
    }

    public void Login(Action<string> loginBack)
    {
        loginBackCall = loginBack;
        if (JavaObject != null)
        {
            JavaObject.Call("WXLogin");
        }
    }

    public void BuyGoods(int rmb,int goodCnt,string name)
    {
        if (JavaObject != null)
        {
            JavaObject.Call("Order",rmb,goodCnt,name);
        }
    }

    public void CaptureScreenCallback(string msg)
    {
        wxShareWithPic(msg);
    }

    /// <summary>
    /// Runs in two steps: Tools captures the screen to a file, and its callback passes the file
    /// path on to wxShareWithPic.
    /// </summary>
    public void WChatShareWithScreen()
    {
        if (JavaObject != null)
        {
            SingletonMonoBehaviour<Tools>.Instance.ShareImage(CaptureScreenCallback);

        }
    }

    public void WChatShareWithUrl()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("wxShareWithUrl", "疾风少年", "一款充满挑战性的的全新益智篮球游戏", "https://www.baidu.com/", "http://cdn.share-assets.example/game/1.jpg");
        }
    }

    public void wxShareWithPic(string picPath)
    {
        if (JavaObject != null)
        {
            JavaObject.Call("wxShareWithPic", "疾风少年", "一款充满挑战性的的全新益智篮球游戏", "https://www.baidu.com/", picPath);
        }
    }

    public void PlayIntersititialAD()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("playIntersititialAD");
        }
    }

    public void LoadRewardVideoAD()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("loadRewardVideoAD");
        }
    }

    public void PlayRewardVideoAD()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("playRewardVideoAD");
        }
    }

    public void LoadAllVideoAD()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("loadAllVideoAD");
        }
    }

    public void PlayAllVideoAD()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("playAllVideoAD");
        }
    }

    public void Share(string str,int shareType)
    {
        Debug.Log("========Share========   "+ str);
        if (string.IsNullOrEmpty(str))
        {
            return;
        }
        if (JavaObject != null)
        {
            JavaObject.Call("Share",str,shareType);
        }
    }

    public void ShareImage(Action shareCallBack)
    {
    }

    public void ShareImageByPath(string path,int shareType)
    {
        if (JavaObject != null)
        {
            JavaObject.Call("ShareImage", path,shareType);
        }
    }

    public void Pay()
    {
        if (JavaObject != null)
        {
            JavaObject.Call("Pay");
        }
    }

    public string GetIOSWakeUpUrl()
    {
        return "";
    }

    /// <summary>
    /// Returns 1 when no Java object is available.
    /// </summary>
    public float GetBatteryState()
    {
        float value = 1;
        if (JavaObject != null)
        {
            value = JavaObject.Call<float>("GetBatteryState");
        }
        return value;
    }

    /// <summary>
    /// Maps the native network level to a fraction of 5 and raises it to at least 1 first, e.g. 3
    /// gives 0.6, while 0 or no Java object gives 0.2.
    /// </summary>
    public float GetNetWorkInfo()
    {
        int value = 1;
        if (JavaObject != null)
        {
            value = JavaObject.Call<int>("GetNetWorkInfo");
        }
        if (value < 1)
        {
            value = 1;
        }
        return value * 1.0f / 5;
    }



    public void SendPostData(string url)
    {
    }

}
