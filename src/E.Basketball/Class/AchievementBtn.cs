/*
 * Renders one achievement entry, either a ball, a star player or a court, and handles the purchase
 * and equip actions for it. RefreshInfo must run first because it stores the item that
 * BuyAchievement, OnUnlockBtn and OnUseBtn read later. It sets the entry's text, picture and lock
 * state from the unlocked-id list and the in-use ids in PersonInfoManager. Each action changes
 * that shared state and then asks PlazaManager to refresh, and the refresh is expected to call
 * RefreshInfo again.
 */
using UnityEngine;
using UnityEngine.UI;
using FrameWork;

public class AchievementBtn : MonoBehaviour {

    public Image pic;
    public Sprite[] starSprs;
    public Sprite[] ballSprs;
    public Sprite[] groundSprs;
    public Text info;
    public Text achievementName;

    public GameObject lockLabel;
    public GameObject unlockUnselected;
    public GameObject unlockSelected;

    /// <summary>
    /// Set by RefreshInfo; null until then, so the button handlers must not fire before it runs.
    /// </summary>
    AchievementItem achievementInfo;
    int itemIdx;

	/// <summary>
	/// idx indexes the sprite arrays by list position, not by achievementId, so each array must
	/// hold at least idx+1 sprites for its type.
	/// </summary>
	public void RefreshInfo(AchievementItem itemInfo,int idx)
    {
        achievementInfo = itemInfo;
        itemIdx = idx;
        achievementName.text = itemInfo.achievementName;
        // The plain condition text is the default; the first positive count, checked in the order
        // balls, stars, ads, replaces it with a current/required progress line such as 7/10.
        info.text = itemInfo.unlockCondition;
        if (itemInfo.unlockBallCnt > 0)
        {
            info.text = "解锁要求（拥有 " + Singleton<AchievementManager>.Instance.HaveBallCnt() + "/" + itemInfo.unlockBallCnt + " 个篮球）";
        }else if (itemInfo.unlockStarCnt > 0)
        {
            info.text = "解锁要求（拥有 " + Singleton<AchievementManager>.Instance.HaveStarCnt() + "/" + itemInfo.unlockStarCnt + " 个球星）";
        }else if (itemInfo.adTime > 0)
        {
            info.text = "解锁要求（累计观看 " + Singleton<AchievementManager>.Instance.adTimeCnt + "/" + itemInfo.adTime + " 次广告）";
        }
        // achievementType picks the sprite array: 0 ball, 1 star, 2 court. Any other value keeps
        // the previous sprite.
        if (itemInfo.achievementType == 0)
        {
            pic.sprite = ballSprs[idx];
            pic.SetNativeSize();
        }else if (itemInfo.achievementType == 1)
        {
            pic.sprite = starSprs[idx];         
        }else if (itemInfo.achievementType == 2)
        {
            pic.sprite = groundSprs[idx];
        }
        pic.SetNativeSize();


        //未解锁
        bool isUnlock = false;
        bool isUse = false;
        // Linear search of the player's unlocked ids; an entry counts as unlocked once its id
        // appears here.
        foreach (int unlockedId in Singleton<PersonInfoManager>.Instance.achievementList.achievementList)
        {
            if (itemInfo.achievementId == unlockedId)
            {
                isUnlock = true;
                break;
            }
        }
        if (isUnlock)
        {
            // Only unlocked entries can be in use; the in-use id for the item's type decides
            // whether it is the equipped one.
            if (itemInfo.achievementType == 0)
            {
                isUse = (Singleton<PersonInfoManager>.Instance.achievementList.useBallId == itemInfo.achievementId);
            }
            else if (itemInfo.achievementType == 1)
            {
                isUse = (Singleton<PersonInfoManager>.Instance.achievementList.useStarId == itemInfo.achievementId);
            }else if (itemInfo.achievementType == 2)
            {
                isUse = (Singleton<PersonInfoManager>.Instance.achievementList.useGroundId == itemInfo.achievementId);
            }
             // Unlocked entries show their description instead of the unlock requirement.
             info.text = itemInfo.achievementInfo;
        }
        // Exactly one of the three state objects is active: locked, unlocked but not equipped, or
        // equipped.
        lockLabel.SetActive(!isUnlock);
        unlockUnselected.SetActive(isUnlock && !isUse);
        unlockSelected.SetActive(isUnlock && isUse);      
    }


    /// <summary>
    /// The int parameter lets this method serve as the Action&lt;int&gt; confirmation callback
    /// passed from OnUnlockBtn.
    /// </summary>
    public void BuyAchievement(int p)
    {
        // A balance equal to the cost is enough; the cost is then deducted by passing it as a
        // negative change.
        if (Singleton<PersonInfoManager>.Instance.gameInfo.diamond >= achievementInfo.costDiamond)
        {
            Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(-achievementInfo.costDiamond);
            Singleton<PersonInfoManager>.Instance.UnlockAchievement(achievementInfo);
            PlazaScene.Instance.ShowHintBox("恭喜获得:" + achievementInfo.achievementName,0,-1);
            Singleton<PlazaManager>.Instance.refreshAchievement();
        }
        else
        {
            // Hint type 1 with good type 0 makes PlazaScene attach a button that opens the mall on
            // page 0; otherwise only a plain message is shown.
            if (Singleton<PlazaManager>.Instance.canBuyDiamond)
            {
            PlazaScene.Instance.ShowHintBox("钻石不够,请跳转商城购买",1,0);
            }
            else
            {
                PlazaScene.Instance.ShowHintBox("钻石不够", 0,-1);
            }
        }
    }

    public void OnUnlockBtn()
    {
        // A diamond price takes priority over every other unlock condition: the player gets a
        // confirmation box, and BuyAchievement runs from it.
        if (achievementInfo.costDiamond > 0)
        {
            PlazaScene.Instance.ShowHintWithCallback("是否花费" + achievementInfo.costDiamond + "钻石购买" + achievementInfo.achievementName, BuyAchievement);
            return;
        }
        string str = "";
        if (achievementInfo.unlockBallCnt > 0)
        {
            // Remaining count = required minus owned, e.g. unlockBallCnt 10 with 7 owned shows 3.
            // The checks follow the same priority as RefreshInfo.
            str = "继续收集" + (achievementInfo.unlockBallCnt - Singleton<AchievementManager>.Instance.HaveBallCnt()) + " 个篮球）";
            PlazaScene.Instance.ShowHintBox(str,0,-1);
        }
        else if (achievementInfo.unlockStarCnt > 0)
        {
            str = "继续收集" + (achievementInfo.unlockStarCnt - Singleton<AchievementManager>.Instance.HaveStarCnt()) + " 个球星）";
            PlazaScene.Instance.ShowHintBox(str, 0, -1);
        }
        else if (achievementInfo.adTime > 0)
        {
            str = "继续观看" + (achievementInfo.adTime - Singleton<AchievementManager>.Instance.adTimeCnt) + " 次广告）";
            PlazaScene.Instance.ShowHintBox(str, 0, -1);
        }else
        {
            PlazaScene.Instance.ShowHintBox(achievementInfo.unlockCondition, 0, -1);
        }
    }


    /// <summary>
    /// Does not check the lock state itself; it sets the in-use id for the item's type and then
    /// redraws the list.
    /// </summary>
    public void OnUseBtn()
    {
        DealWithUnlock(achievementInfo);
        Singleton<PlazaManager>.Instance.refreshAchievement();
    }


    void DealWithUnlock(AchievementItem info)
    {
        if (info.achievementType == 0)
        {
            Singleton<PersonInfoManager>.Instance.ChangeUseBallId(info.achievementId);
        }else if (info.achievementType == 1)
        {
            Singleton<PersonInfoManager>.Instance.ChangeUseStarId(info.achievementId);
        }else if (info.achievementType == 2)
        {
            Singleton<PersonInfoManager>.Instance.ChangeUseGroundId(info.achievementId);
        }
    }

}
