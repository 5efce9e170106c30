/*
 * Shows the end-of-challenge results. RefreshData draws each count as sprite digits and asks
 * DataManager for the player's rank. The rank is not returned but arrives later through the
 * refreshChallengeRankInfo event, which OnEnable subscribes to and OnDisable removes. Three result
 * panels appear one after another with sound effects. Any click on the background, or the exit
 * button, loads scene 1 and restarts plaza music.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChallengeGamesettlement : BaseUI
{
    public GameObject[] diamondNumbers;//钻石数量
    public GameObject[] prefectNumbers;//完美数量
    public GameObject[] normalNumbers;//普通数量
    public GameObject[] combNumbers;//命中数量

    public GameObject[] totalNumbers;

    public GameObject[] rankNumbers;
    public GameObject rankPanel;

    public Sprite[] totalScoreSprs;
    public Sprite[] diamondSprs;
    public Sprite[] number3Sprs;
    public Sprite[] rankSprs;
    

    public GameObject bg;
    public GameObject[] threePanels;
    /// <summary>
    /// Parameter order is diamond, normal, prefect, comb, total, unlike the display order below, so
    /// callers must pass normal before prefect.
    /// </summary>
    public void RefreshData(int diamondValue, int normalValue, int prefectValue, int combValue, int totalScore)
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(diamondValue), diamondNumbers, diamondSprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(prefectValue), prefectNumbers, number3Sprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(combValue), combNumbers, number3Sprs, true);
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(normalValue), normalNumbers, number3Sprs, true);


        Tools.ShowNumberWithSprsFormat(Tools.GetNumberListWithInt(totalScore), totalNumbers, totalScoreSprs, "middle");

        // The rank is drawn only when DataManager raises refreshChallengeRankInfo. This needs the
        // window to be enabled, with its OnEnable subscription made, before this call.
        SingletonMonoBehaviour<DataManager>.Instance.GetChallengeRank(totalScore);

        threePanels[0].SetActive(false);
        threePanels[1].SetActive(false);
        threePanels[2].SetActive(false);

        // The delays, not the call order, set the reveal sequence: first panel at 0.3s, second at
        // 0.8s, third at 1.3s. Invoke finds methods by name, so renaming ShowFirst, ShowSecond or
        // ShowThree stops these calls without a compile error.
        Invoke("ShowThree", 1.3f);
        Invoke("ShowSecond", 0.8f);
        Invoke("ShowFirst", 0.3f);
    }

    private void ShowThree()
    {
        FrameWork.Singleton<MusicMgr>.Instance.PlayEffect("star_3");
        threePanels[2].SetActive(true);
    }

    private void ShowSecond()
    {
        FrameWork.Singleton<MusicMgr>.Instance.PlayEffect("star_2");
        threePanels[1].SetActive(true);
    }

    private void ShowFirst()
    {
        FrameWork.Singleton<MusicMgr>.Instance.PlayEffect("star_1");
        threePanels[0].SetActive(true);
    }

    protected override void Start()
    {
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
    }

    public void OnExitBtn()
    {
        // Loads by build index 1, so the scene order in the build settings decides where the
        // player goes.
        SceneManager.LoadScene(1);
        FrameWork.Singleton<MusicMgr>.Instance.PlayPlazaMusic();
    }

    private void ButtonClick(GameObject gameObject, BaseEventData baseEventData)
    {
        OnExitBtn();
    }

    protected override void OnEnable()
    {
        // The rank panel is hidden on each enable and shown only when a new rank arrives, so a
        // rank from an earlier showing is not displayed.
        SingletonMonoBehaviour<DataManager>.Instance.refreshChallengeRankInfo += RefreshRankInfo;
        rankPanel.SetActive(false);
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        SingletonMonoBehaviour<DataManager>.Instance.refreshChallengeRankInfo -= RefreshRankInfo;
        base.OnDisable();
    }

    void RefreshRankInfo(int rank)
    {
        rankPanel.SetActive(true);
        // Rank digits are aligned "right", while the total score uses "middle".
        Tools.ShowNumberWithSprsFormat(Tools.GetNumberListWithInt(rank), rankNumbers, rankSprs, "right");
    }
}
