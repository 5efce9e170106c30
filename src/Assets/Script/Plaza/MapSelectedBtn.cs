/*
 * Drives one level button on the map-select screen. InitInfo must run after creation: its star
 * code picks locked, unplayed or played visuals, and RefreshInfo then draws the level number with
 * digit sprites and sets the star icons. Pressing either play button stores this button's index in
 * PlazaManager and asks MapSelectScene to open its item box.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapSelectedBtn : MonoBehaviour
{
    public GameObject[] starObs;
    public GameObject[] levelIdxNumbers;
    public Sprite[] numberSprs;
    public GameObject lockOb;
    public GameObject unPlayBtn;
    public GameObject playBtn;
    public GameObject levelNumberNode;

    private int idx;
    private int starCnt;
    /// <summary>
    /// A placeholder only; InitInfo replaces it before RefreshInfo reads level.Name.
    /// </summary>
    private Level level = new Level();

    void Awake()
    {
        // Both visible play states share one callback, so unplayed and played levels open the same
        // box.
        unPlayBtn.GetComponent<Button>().onClick.AddListener(OnBtnCallback);
        playBtn.GetComponent<Button>().onClick.AddListener(OnBtnCallback);
    }

    private void LockBtn()
    {
        lockOb.SetActive(true);
        playBtn.SetActive(false);
        unPlayBtn.SetActive(false);
    }

    private void PlayBtn(int starValue)
    {
        lockOb.SetActive(false);
        playBtn.SetActive(true);
        unPlayBtn.SetActive(false);
    }

    public void UnPlayBtn()
    {
        lockOb.SetActive(false);
        playBtn.SetActive(false);
        unPlayBtn.SetActive(true);
    }

    public void InitInfo(Level level, int idx, int starCnt)
    {
        this.level = level;
        this.idx = idx;
        this.starCnt = starCnt;

        // Star code: -1 means unplayed, -2 means locked, and any other value is the number of
        // stars earned.
        if (starCnt == -1)
        {
            UnPlayBtn();
        }
        else if (starCnt == -2)
        {
            LockBtn();
        }
        else
        {
            PlayBtn(starCnt);
        }

        RefreshInfo();
    }

    private void RefreshInfo()
    {
        // level.Name must parse as an integer, or int.Parse throws. A one-entry list is centred, a
        // two-entry list is spread to -22.5 and 22.5, and longer lists keep the prefab positions.
        List<int> numberList = Tools.GetNumberListWithInt(int.Parse(level.Name));
        if (numberList.Count == 1)
        {
            levelIdxNumbers[0].transform.localPosition = new Vector3(0f, 0f, 0f);
        }
        else if (numberList.Count == 2)
        {
            levelIdxNumbers[0].transform.localPosition = new Vector3(-22.5f, 0f, 0f);
            levelIdxNumbers[1].transform.localPosition = new Vector3(22.5f, 0f, 0f);
        }

        Tools.ShowNumberWithSprs(numberList, levelIdxNumbers, numberSprs, true);

        // For codes -1 and -2 neither loop runs, so the stars keep their previous state. For a
        // count of 2, stars 0 and 1 turn on and star 2 turns off. starObs needs three entries.
        for (int i = 0; i < starCnt; i++)
        {
            starObs[i].SetActive(true);
        }

        if (starCnt >= 0)
        {
            for (int i = starCnt; i < 3; i++)
            {
                starObs[i].SetActive(false);
            }
        }
    }

    public void OnBtnCallback()
    {
        FrameWork.Singleton<MusicMgr>.Instance.PlayEffect("SelectedLevel");
        // The index is stored before CreateGetItemBox runs, so the shared selection is already set
        // when the box is created.
        FrameWork.Singleton<PlazaManager>.Instance.curMapIdx = idx;
        FrameWork.SingletonMonoBehaviour<MapSelectScene>.Instance.CreateGetItemBox();
    }

    public void OnLockBtnCallback()
    {
        // The locked hint goes out through PlazaManager's delegate rather than opening the item
        // box.
        FrameWork.Singleton<PlazaManager>.Instance.showHintDelegate("上一层关卡累计10星方可解锁", 0, -1);
    }
}
