/*
 * Drives the in-game HUD. Start subscribes six handlers to GameManager, AchievementManager and
 * PlazaManager events, and ExitRoom removes those same six. It spawns hint, mall and setting boxes
 * under hintBoxPanel and keeps a play timer. For the timer, lastTime marks when the current
 * running stretch began, useTime holds seconds banked from earlier stretches, and
 * GameManager.usedTime receives their floored sum. Each frame Update redraws usedTime, the
 * collision and launch values, the item counts and the level id through Tools.ShowNumberWithSprs.
 * It uses the sprite sets that Start picked from the current ground index.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;

public class GameScene : SingletonMonoBehaviour<GameScene>
{
    public GameObject hintBoxPrefab;
    public GameObject hintBoxPanel;
    public GameObject[] timerNumbers;
    public GameObject[] collisionNumbers;
    public GameObject[] launchNumbers;
    public Sprite[] numberSprs;
    public GameObject[] timerCntNumbers;
    public GameObject[] bombCntNumbers;
    public GameObject[] eraserCntNumbers;
    public Sprite[] number1Sprs;
    public GameObject settingBoxPrefab;
    public GameObject[] levelIdNumbers;
    public Sprite[] number3Sprs;

    public GameObject mallPrefab;
    public Sprite[] snowGuanQiaSprs;
    public Sprite[] snowDisplayNumberSprs;
    public Sprite[] snowItemNumberSprs;
    public GameObject[] itemChaImages;
    public Sprite[] itemChaImageSprs;
    public GameObject playAgainBtn;
    /// <summary>
    /// Time.time when the current running stretch began. GameOver sets it to 0, which stops Update
    /// from writing usedTime.
    /// </summary>
    float lastTime;
    bool isCountDown = true;
    /// <summary>
    /// A pause flag independent of isCountDown. Update advances usedTime only while both flags are
    /// true.
    /// </summary>
    bool canOnlyCountDown = true;
    float useTime = 0;

    Sprite[] levelSprs;
    Sprite[] displayNumberSprs;
    Sprite[] itemNumberSprs;

    int playAgainCnt = 0;

    void Start()
    {
        // The handlers are attached before GameManager.GameStart is called below, so if that call
        // raises enterGameStart, GameStart here runs.
        Singleton<GameManager>.Instance.enterGameOver += GameOver;
        Singleton<GameManager>.Instance.enterGameStart += GameStart;
        Singleton<GameManager>.Instance.enterExitRoom += ExitRoom;
        Singleton<GameManager>.Instance.showHintBox += ShowHintBoxWithP;
        Singleton<AchievementManager>.Instance.finishAchievement += ShowFinishAchievement;
        Singleton<GameManager>.Instance.GameStart();

        Singleton<PlazaManager>.Instance.showHintDelegate += ShowHintBox;

        levelSprs = number3Sprs;
        displayNumberSprs = numberSprs;
        itemNumberSprs = number1Sprs;
        // Ground index 1 swaps all three digit sprite sets to the snow variants. Any other index
        // keeps the defaults assigned just above.
        if (Singleton<AchievementManager>.Instance.GetCurGroundIdx() == 1)
        {
            levelSprs = snowGuanQiaSprs;
            displayNumberSprs = snowDisplayNumberSprs;
            itemNumberSprs = snowItemNumberSprs;
        }
        foreach (GameObject cha in itemChaImages)
        {
            // itemChaImageSprs is indexed directly by the ground index, so it needs an entry for
            // every ground index in use.
            cha.GetComponent<UnityEngine.UI.Image>().sprite = itemChaImageSprs[Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        }
        Singleton<MusicMgr>.Instance.PlayNormalModeMusic();
    }
    void RefreshPlayAgainBtn()
    {
        // Play-again is visible only when the current map's entry in levelStarList is above zero.
        // curMapIdx must be a valid index into that list.
        playAgainBtn.SetActive(Singleton<PersonInfoManager>.Instance.gameInfo.levelStarList[Singleton<PlazaManager>.Instance.curMapIdx] >0);
    }
    /// <summary>
    /// 这些回调函数，在close的时候必须取消注册
    /// </summary>

    public void ShowFinishAchievement(string info)
    {
        // Shown as a plain hint with hintType 0 and goodType -1; ShowHintBox ignores both of these
        // values.
        ShowHintBox(info, 0, -1);
    }

    public void OnMallBtn(int startPageIdx)
    {
        GameObject mallObj = Instantiate(mallPrefab);
        mallObj.transform.SetParent(hintBoxPanel.transform, false);
        mallObj.GetComponent<MallBox>().OnItemBtnCallback(startPageIdx);
    }

    public void ShowHintBox(string content, int hintType, int goodType)
    {
        GameObject hintBoxObj = Instantiate(hintBoxPrefab);
        hintBoxObj.transform.SetParent(hintBoxPanel.transform, false);
        hintBoxObj.GetComponent<HintBox>().InitInfo(content);
    }
   /// <summary>
   /// Works like ShowHintBox, but hintType 1 also attaches OnMallBtn, so the box can open the mall
   /// at startPageIdx. Other hint types get text only.
   /// </summary>
   public void ShowHintBoxWithP(string content, int hintType, int startPageIdx)
    {
        GameObject hintBoxObj = Instantiate(hintBoxPrefab);
        hintBoxObj.transform.SetParent(hintBoxPanel.transform, false);
        hintBoxObj.GetComponent<HintBox>().InitInfo(content);
        if(hintType == 1){
            hintBoxObj.GetComponent<HintBox>().AddCallbackAction(OnMallBtn,startPageIdx);
        }
    }

    void ExitRoom()
    {
        // Removes exactly the six handlers added in Start, so this scene's methods stop receiving
        // manager events after leaving the room.
        Singleton<GameManager>.Instance.enterGameOver -= GameOver;
        Singleton<GameManager>.Instance.enterGameStart -= GameStart;
        Singleton<GameManager>.Instance.enterExitRoom -= ExitRoom;
        Singleton<GameManager>.Instance.showHintBox -= ShowHintBoxWithP;
        Singleton<AchievementManager>.Instance.finishAchievement -= ShowFinishAchievement;
        Singleton<PlazaManager>.Instance.showHintDelegate -= ShowHintBox;
        Singleton<MusicMgr>.Instance.PlayPlazaMusic();
    }

    void GameStart()
    {
        //开始游戏了
        RefreshPlayAgainBtn();
        isCountDown = true;
        canOnlyCountDown = true;
        StartCountDown();
    }

    void GameOver()
    {
        //游戏结束了
        useTime = 0;
        isCountDown = false;
        lastTime = 0;
        canOnlyCountDown = true;
    }

    void StartCountDown()
    {

        Singleton<GameManager>.Instance.usedTime = 0;
        useTime = 0;
        lastTime = Time.time;
    }

    public void StopOnlyCountDown()
    {

        if (canOnlyCountDown)
        {
            canOnlyCountDown = false;
            // Example: a stretch starts at Time.time 10 and stops at 25.4. usedTime becomes
            // floor(15.4) = 15, and useTime banks 15.4. The flag turns a second call into a no-op,
            // so the same stretch is not banked twice.
            Singleton<GameManager>.Instance.usedTime = Mathf.Floor(Time.time - lastTime + useTime);
            useTime += Time.time - lastTime;
        }
    }
    public void RestartOnlyCountDown()
    {
        if (!canOnlyCountDown)
        {
            canOnlyCountDown = true;
            // Only a new stretch begins here, and useTime keeps its banked seconds. After a
            // restart at 30, a frame at 32.7 gives floor(2.7 + 15.4) = 18.
            lastTime = Time.time;
        }
    }

    public void StopCountDown()
    {
        isCountDown = false;
        Singleton<GameManager>.Instance.usedTime = Mathf.Floor(Time.time - lastTime + useTime);
        useTime += Time.time - lastTime;
    }

    public void RestartCountDown()
    {
        isCountDown = true;
        lastTime = Time.time;
    }
    // Update is called once per frame
    void Update()
    {
        // The lastTime > 0 check keeps the timer frozen after GameOver until StartCountDown sets
        // lastTime again.
        if (canOnlyCountDown && isCountDown && lastTime > 0)
        {
            Singleton<GameManager>.Instance.usedTime = Mathf.Floor(Time.time - lastTime + useTime);
        }
        RefreshTime();
        RefreshCollisionTime();
        RefreshLaunchTime();
        RefreshTimerCnt();
        RefreshEraserCnt();
        RefreshBombCnt();
        RefreshLevelId();
    }

    void RefreshLevelId()
    {
        // level.Name must parse as an int, or int.Parse throws here every frame. A single digit is
        // padded: level 7 gives [7], which becomes [0, 7], so both slots are filled.
        List<int> curNumberList = Tools.GetNumberListWithInt(int.Parse(Singleton<GameManager>.Instance.level.Name));
        if (curNumberList.Count == 1)
        {
            curNumberList.Add(0); ;
            curNumberList[1] = curNumberList[0];
            curNumberList[0] = 0;
        }
        Tools.ShowNumberWithSprs(curNumberList, levelIdNumbers, levelSprs, false);
    }

    void RefreshBombCnt()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<PersonInfoManager>.Instance.gameInfo.bombItemCnt), bombCntNumbers, itemNumberSprs, false);
    }
    void RefreshEraserCnt()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<PersonInfoManager>.Instance.gameInfo.eraserItemCnt), eraserCntNumbers, itemNumberSprs, false);
    }
    void RefreshTimerCnt()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<PersonInfoManager>.Instance.gameInfo.timerItemCnt), timerCntNumbers, itemNumberSprs, false);
    }
    void RefreshLaunchTime()
    {
        List<int> curNumberList = new List<int>(2);
        // Two slots: launchTime, then a constant 3 in the second slot.
        curNumberList.Add(Singleton<GameManager>.Instance.launchTime);
        curNumberList.Add(3);
        Tools.ShowNumberWithSprs(curNumberList, launchNumbers, displayNumberSprs, true);
    }
    void RefreshCollisionTime()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(Singleton<GameManager>.Instance.collisionCnt), collisionNumbers, displayNumberSprs, true);
    }


    void RefreshTime()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt((int)Singleton<GameManager>.Instance.usedTime), timerNumbers, displayNumberSprs, true);
    }

    public  void OnBackBtnCallback()
    {
        Singleton<GameManager>.Instance.ExitRoom();
    }

    public void OnPlayAgain() {
        Singleton<GameManager>.Instance.PlayAgain();
    }
     public  void OnSettingBtn()
    {
        // A new setting box is created on each click, parented under the same panel as the hint
        // boxes.
        Instantiate(settingBoxPrefab).transform.SetParent(hintBoxPanel.transform, false);
    }
}
