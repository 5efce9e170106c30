/*
 * Skins the game scene by giving each listed UI element the sprite for the current ground. Each
 * GameObject field is paired with a Sprite array, and all arrays are indexed by
 * AchievementManager's GetCurGroundIdx. This happens once, in Start; later ground changes are not
 * applied unless the refresh runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class RefreshGameScenePic : MonoBehaviour
{
    /// <summary>
    /// Every element below must carry an Image component, or the GetComponent lookup in
    /// RefreshSceneSprs returns null and the sprite assignment throws.
    /// </summary>
    public GameObject bg;
    public GameObject scoreBorder;
    public GameObject timeLabel;
    public GameObject collisionLabel;
    public GameObject launchTimeLabel;
    public GameObject bombItem;
    public GameObject eraserItem;
    public GameObject timerItem;
    public GameObject timerItemUseing;
    public GameObject guanQiaLabel;
    public GameObject xieGangLabel;
    public GameObject exitBtn;
    public GameObject settingBtn;


    /// <summary>
    /// Each array is indexed by ground index, so each must be longer than the largest index
    /// GetCurGroundIdx can return. For example, three grounds need every array to hold at least
    /// three sprites.
    /// </summary>
    public Sprite[] bgSprs;
    public Sprite[] scoreBorderSprs;
    public Sprite[] timeLabelSprs;
    public Sprite[] collisionLabelSprs;
    public Sprite[] launchTimeLabelSprs;
    public Sprite[] bombItemSprs;
    public Sprite[] eraserItemSprs;
    public Sprite[] timerItemSprs;
    public Sprite[] timerItemUseingSprs;
    public Sprite[] guanQiaLabelSprs;
    public Sprite[] xieGangLabelSprs;
    public Sprite[] exitBtnSprs;
    public Sprite[] settingBtnSprs;

    void Start()
    {
        // RefreshSceneSprs is private and Start is its only caller, so the skin is set once per
        // load of this component.
        RefreshSceneSprs();
    }

    private void RefreshSceneSprs()
    {
        // Each line asks for the ground index again. If one array is too short,
        // IndexOutOfRangeException stops the method there, and the elements after it keep their
        // previous sprites.
        bg.GetComponent<Image>().sprite = bgSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        scoreBorder.GetComponent<Image>().sprite = scoreBorderSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        timeLabel.GetComponent<Image>().sprite = timeLabelSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        collisionLabel.GetComponent<Image>().sprite = collisionLabelSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        launchTimeLabel.GetComponent<Image>().sprite = launchTimeLabelSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        bombItem.GetComponent<Image>().sprite = bombItemSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        eraserItem.GetComponent<Image>().sprite = eraserItemSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        timerItem.GetComponent<Image>().sprite = timerItemSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        timerItemUseing.GetComponent<Image>().sprite = timerItemUseingSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        guanQiaLabel.GetComponent<Image>().sprite = guanQiaLabelSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        xieGangLabel.GetComponent<Image>().sprite = xieGangLabelSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        exitBtn.GetComponent<Image>().sprite = exitBtnSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        settingBtn.GetComponent<Image>().sprite = settingBtnSprs[FrameWork.Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
    }
}
