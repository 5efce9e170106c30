/*
 * Shows the loading screen while game data loads. Awake creates a persistent SDK object once.
 * Start requests map data, shows a random tip and the version, and subscribes to DataManager's
 * getGameInfo. Update slides the scroll view and progress bar until full, then hides objects and
 * starts login. When game info arrives, EnterNextScene loads the help scene for new players or
 * scene 1, and unsubscribes.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScene : MonoBehaviour
{
    public GameObject scrollview;
    public GameObject progressBar;
    public Text versionText;
    public GameObject[] needHideObs;

    private string sdkName = "SDKBackObj";
    private bool isLoadingDataFinish = false;
    public Text tipsText;
    List<string> tipsWord = new List<string>(4) { "有时候大力可以出奇迹哦", "游戏太难？尝试使用一下游戏道具吧", "能投篮不只是篮球，地球也是可以的", "听说游戏里有不少球星入驻哦" };

    private float totalMoveLength;
    private float loadingPer = 0.01f;
    private bool isMoving = true;
    private bool isLogin = false;
    private float curScrollbarValue;

    private void Awake()
    {
        Singleton<MusicMgr>.Instance.Init();
        // The lookup by name keeps a second SDK object from being made when this scene loads
        // again; DontDestroyOnLoad keeps it across scene changes.
        if (GameObject.Find(sdkName) == null)
        {
            GameObject go = new GameObject(sdkName);
            go.AddComponent<GameSDKBehaviour>();
            DontDestroyOnLoad(go);
        }
    }

    void Start()
    {
        Singleton<PlazaManager>.Instance.GetMapData();
        int rIdx = Random.Range(0, tipsWord.Count);
        tipsText.text = tipsWord[rIdx];

        // Distance the scroll view must travel to reach x = 0. Each frame moves 1 percent of it,
        // so the bar fills in about 100 frames.
        totalMoveLength = -scrollview.transform.localPosition.x;
        versionText.text = Singleton<PlazaManager>.Instance.version;

        SingletonMonoBehaviour<DataManager>.Instance.getGameInfo += GetGameInfo;
    }

    public void GetGameInfo()
    {
        Debug.Log("=======GetGameInfo==========");
        isLoadingDataFinish = true;
        EnterNextScene();
    }

    private void HideObs()
    {
        foreach(var ob in needHideObs)
        {
            ob.SetActive(false);
        }
    }

    private void LoginClick()
    {
        HideObs();
        isMoving = false;
        isLogin = true;
        Singleton<GameSDK>.Instance.Login(LoginWXBack);
    }

    private void LoginWXBack(string code)
    {
        // isLogin stays true, so Update does not resume the slide after this callback.
        isMoving = true;
    }

    void Update()
    {
        if (isMoving && !isLogin)
        {
            float curXLength = loadingPer * totalMoveLength;
            scrollview.transform.localPosition = new Vector3(scrollview.transform.localPosition.x + curXLength, scrollview.transform.localPosition.y, scrollview.transform.localPosition.z);
            // The progress bar moves opposite to the scroll view by the same amount.
            progressBar.transform.localPosition = new Vector3(progressBar.transform.localPosition.x - curXLength, progressBar.transform.localPosition.y, progressBar.transform.localPosition.z);
            curScrollbarValue += loadingPer;
            // Reaching full hides needHideObs and starts login through LoginClick.
            if (curScrollbarValue >= 1f)
            {
                curScrollbarValue = 1f;
                isMoving = false;
                LoginClick();
            }
        }
    }

    private void EnterNextScene()
    {
        if (Singleton<PersonInfoManager>.Instance.IsNewPlayer())
        {
            SceneManager.LoadScene((int)EbasketballSceneType.Help);
        }
        else
        {
            SceneManager.LoadScene(1);
        }
        Singleton<MusicMgr>.Instance.PlayPlazaMusic();
        // Unsubscribing stops DataManager from calling back into this scene after it is replaced.
        SingletonMonoBehaviour<DataManager>.Instance.getGameInfo -= GetGameInfo;
        Debug.Log("===========EnterNextScene=======222=====" + Singleton<PersonInfoManager>.Instance.IsNewPlayer().ToString());
    }
}
