// Stand-in for Unity's Android bridge and for the phone's Java side (not Unity, not the phone): the activity
// answers GameSDK's calls as the Java side does, by messages to the GameObject "SDKBackObj" on the next frame.
// Sign-in: the user from the settings WX_USER_NAME, WX_USER_ID, WX_USER_AVATAR, WX_USER_SEX (defaults below).
// Payment never pays here: Order always answers "fail". Shares and ads answer "success".
using System;
using System.IO;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public virtual void Call(string methodName, params object[] args) { }

        public virtual T Call<T>(string methodName, params object[] args) => default;

        public virtual T GetStatic<T>(string fieldName) => default;

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaClass(string className) => this.className = className;

        public override T GetStatic<T>(string fieldName) =>
            className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && new PhoneActivity() is T activity ? activity : default;
    }

    /// <summary>The phone's sign-in, payment, share and ad services.</summary>
    sealed class PhoneActivity : AndroidJavaObject
    {
        const string Target = "SDKBackObj";

        static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        static string DefaultAvatar()
        {
            string path = Path.Combine(AppContext.BaseDirectory, "avatar.png");
            return new Uri(path).AbsoluteUri;
        }

        static void Answer(string method, string msg) => Engine.PostMessage(Target, method, msg);

        public override void Call(string methodName, params object[] args)
        {
            Debug.Log("[android] " + methodName + " " + string.Join(" ", args));
            switch (methodName)
            {
                case "WXLogin":
                    Answer("LoginInBackWithName", Setting("WX_USER_NAME", "疾风玩家"));
                    Answer("LoginInBackWithId", Setting("WX_USER_ID", "0002"));
                    Answer("LoginInBackWithUrl", Setting("WX_USER_AVATAR", DefaultAvatar()));
                    Answer("LoginInBackWithSex", Setting("WX_USER_SEX", "1"));
                    Answer("LoginInBack", "success");
                    break;
                case "Order":
                    Answer("BuyGoodsCallback", "fail");
                    break;
                case "wxShareWithUrl":
                case "wxShareWithPic":
                    Answer("WXShareCallback", "success");
                    break;
                case "playRewardVideoAD":
                    Answer("PlayRewardVideoADCallback", "success");
                    break;
                case "playAllVideoAD":
                    Answer("PlayAllVideoADCallback", "success");
                    break;
                case "playIntersititialAD":
                    Answer("PlayIntersititialADCallback", "success");
                    break;
            }
        }
    }
}
