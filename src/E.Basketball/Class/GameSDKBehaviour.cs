/*
 * Receives results from the native side as string messages and passes them on to game managers.
 * Login arrives in parts: name, id, avatar URL and sex are stored in fields by separate calls, and
 * LoginInBack then combines them. Share results are routed by GameSDK.shareType, and ad results
 * all go to ADManager.
 */
using FrameWork;

public class GameSDKBehaviour : UnityEngine.MonoBehaviour
{

    string name;
    string url;
    string id;
    string sex;

    /// <summary>
    /// The name, URL, sex and id messages must come before this call: int.Parse fails on a sex
    /// string that is null or not numeric. loginBackCall must already be set by GameSDK.Login.
    /// </summary>
    public void LoginInBack(string msg)
    {
        UnityEngine.Debug.Log("=======LoginInBack========" + msg);
        Singleton<PersonInfoManager>.Instance.GiveInfo(new PersonInfo(name,url,int.Parse(sex),id));
        Singleton<GameSDK>.Instance.loginBackCall(msg);
    }

    public void LoginInBackWithName(string msg)
    {
        UnityEngine.Debug.Log("=======LoginInBackWithName========" + msg);
        name = msg;
    }

    public void LoginInBackWithId(string msg)
    {
        UnityEngine.Debug.Log("=======LoginInBackWithId========" + msg);
        id = msg;
    }

    public void LoginInBackWithUrl(string msg)
    {
        UnityEngine.Debug.Log("=======LoginInBackWithUrl========" + msg);
        url = msg;
    }

    public void LoginInBackWithSex(string msg)
    {
        UnityEngine.Debug.Log("=======LoginInBackWithSex========" + msg);
        sex = msg;
    }

    /// <summary>
    /// The city value is only logged and never stored.
    /// </summary>
    public void LoginInBackWithCithy(string msg)
    {
        UnityEngine.Debug.Log("=======LoginInBackWithCithy========" + msg);
    }


    public void BuyGoodsCallback(string msg)
    {
        UnityEngine.Debug.Log("=======BuyGoodsCallback========" + msg);
        Singleton<BuyGoodsManager>.Instance.BuyCallback(msg);
    }


    public void WXShareCallback(string msg)
    {
        UnityEngine.Debug.Log("=====UrlBackString=======" + msg);
        // Only the exact text "success" counts as a successful share; type 1 goes to the plaza
        // handler and type 2 to the in-game one.
        if(msg == "success")
        {
            if(Singleton<GameSDK>.Instance.shareType == 1)
            {
                Singleton<ShareManager>.Instance.PlazaShareCallBack();
            }
            else if (Singleton<GameSDK>.Instance.shareType == 2)
            {
                Singleton<ShareManager>.Instance.GameShareCallBack();
            }
        }
        // For in-game shares gameShareBack runs whether or not the share succeeded.
        if(Singleton<GameSDK>.Instance.shareType == 2)
        {
            if(Singleton<ShareManager>.Instance.gameShareBack != null)
            {
                Singleton<ShareManager>.Instance.gameShareBack();
            }
        }
        // Reset so that a later callback with no share type set runs none of the handlers above.
        Singleton<GameSDK>.Instance.shareType = 0;
    }


    public void Test(string msg)
    {
        UnityEngine.Debug.Log("=======Test========" + msg);
    }

    /// <summary>
    /// All three ad callbacks go through the same ADManager handler.
    /// </summary>
    public void PlayIntersititialADCallback(string msg)
    {
        Singleton<ADManager>.Instance.ADCallback(msg);
    }

    public void PlayRewardVideoADCallback(string msg)
    {
        Singleton<ADManager>.Instance.ADCallback(msg);
    }

    public void PlayAllVideoADCallback(string msg)
    {
        Singleton<ADManager>.Instance.ADCallback(msg);
    }
}
