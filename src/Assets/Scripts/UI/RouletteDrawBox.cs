/*
 * Runs a prize wheel popup. A draw click picks slot 1–8 at random and computes the total angle the
 * wheel must still turn. Update then rotates the wheel every frame while ChangeVelocity steps a
 * state machine kept in status: 0 is idle, 1 speeds up, 3 slows down. Deceleration is set so the
 * speed would reach zero just as the remaining angle runs out. When totalAngle drops below zero,
 * AddAward grants the entry from AchievementManager.rouletteItems and Clear resets the state.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;


public class RouletteDrawBox : BaseUI
{
    [SerializeField]
    private Image bg;
    [SerializeField]
    private Image shader;
    [SerializeField]
    private Button drawBtn;
    [SerializeField]
    private GameObject roulette;
    public GameObject[] chouJiangCntImages;
    public Sprite[] numberSprs;
    [SerializeField]
    private Button exitBtn;
    [SerializeField]
    private Button lookingBtn;
    private float angularVelocity ;
    private float maxAngularVelocity = 500;
    private float speedUpAngleA  = 350;
    private float speedDownAngleA  = 350;
    private int status;
    private float uniformSpeedTime;
    /// <summary>
    /// Degrees still to turn before the wheel stops. CalculateAngleToItem sets it, and each frame
    /// reduces it while status is above 0.
    /// </summary>
    private float totalAngle;
    private int curGetItemIdx;
    protected override void Start()
    {
        base.Start();
        EventListen.GetEventListen(bg.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(shader.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(drawBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(exitBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(lookingBtn.gameObject).onClick += ButtonClick;
    }

    void Update()
    {
        // The rotation uses the speed from before ChangeVelocity updates it, and ChangeVelocity
        // subtracts that same amount from totalAngle.
        float rotation = angularVelocity * Time.deltaTime;
        ChangeVelocity( rotation);
        roulette.GetComponent<Transform>().Rotate(new Vector3(0,0,1)*rotation);
        Tools.ShowNumberWithSprs( Tools.GetNumberListWithInt(Singleton<PersonInfoManager>.Instance.gameInfo.chouJiangCnt),chouJiangCntImages,numberSprs ,true);
    }
    protected override void OnEnable()
    {
         // A rewarded-video ad is requested every time the popup is enabled, before the base class
         // handles enabling.
         Singleton<ADManager>.Instance.LoadRewardVideoAD();
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }
    void ButtonClick(GameObject gameObject, UnityEngine.EventSystems.BaseEventData baseEventData)
    {
        // Clicks are dispatched by GameObject name. Shader and ExitBtn both close the box, and
        // names that match no case do nothing.
        switch (gameObject.name)
        {
            case "DrawBtn":
                OnDrawBtn();
                break;
            case "Shader":
            case "ExitBtn":
                Close();
                break;
            case "LookingBtn":
                OnLookingBtn();
                break;
        }
    }
    void OnLookingBtn(){
        Singleton<ADManager>.Instance.Play1AD();
    }

    void ChangeVelocity( float rotation)
    {
         if (status > 0)
        {
            totalAngle -= rotation;
        }

        if (status == 1)
        {
            angularVelocity += Time.deltaTime * speedUpAngleA;
            Debug.Log(status + "=============angularVelocity======" + angularVelocity);
            if (angularVelocity >= maxAngularVelocity)
            {
                angularVelocity = maxAngularVelocity;
                status = 3;

                // Constant deceleration a = v²/(2s) stops the wheel after exactly s degrees.
                // Example: v = 500 with 1000 degrees left gives a = 125 deg/s², a 4 s stop, and
                // 500·4/2 = 1000 degrees covered. Speeding from 0 to 500 at 350 deg/s² covers
                // about 357 degrees, which is under totalAngle's minimum of over 732, so s stays
                // positive.
                speedDownAngleA = angularVelocity * angularVelocity / (2 * totalAngle);
            }
        }
        else if (status == 2)
        {
            uniformSpeedTime += Time.deltaTime;
            if (uniformSpeedTime > 2) //匀速转2秒
            {
                speedDownAngleA = angularVelocity * angularVelocity / (2 * totalAngle);
                status = 3;
            }
        }
        else if (status == 3)
        {
            angularVelocity -= Time.deltaTime * speedDownAngleA;
            if (angularVelocity < 0)
            {
                // The clamp keeps a large frame step from turning the speed negative while some
                // angle is still left.
                angularVelocity = 0;
            }

            // The prize is given when the angle runs out, not when the speed reaches zero.
            if (totalAngle < 0)
            {
                AddAward();
                Clear();
            }
        }
    }

    void Clear()
    {
        angularVelocity = 0;
        uniformSpeedTime = 0;
        status = 0;
        curGetItemIdx = 0;
    }

    void OnDrawBtn()
    {
        // Draws are accepted only while idle. A click mid-spin, or with a zero count, only shows a
        // hint.
        if (status == 0)
        {
            if (Singleton<PersonInfoManager>.Instance.gameInfo.chouJiangCnt > 0)
            {
                // Unity's int Random.Range excludes its upper bound, so idx is 1 to 8, one per
                // 45-degree slot. The count is only checked here; AddAward decrements it after the
                // spin ends.
                curGetItemIdx = Random.Range(1, 9);
                CalculateAngleToItem(curGetItemIdx);
                status = 1;
            }
            else
            {
                PlazaScene.Instance.ShowHintBox("抽奖次数不够", 0, -1);
            }
        }
        else
        {
             PlazaScene.Instance.ShowHintBox("抽奖中，请稍候", 0, -1);
        }
    }

    void AddAward()
    {
        // curGetItemIdx is 1-based, hence the -1. One draw is used up before itemIdx is checked,
        // so an itemIdx outside 0–4 takes a draw and grants nothing.
        MallItemInfo mallItemInfo = Singleton<AchievementManager>.Instance.rouletteItems[curGetItemIdx - 1];
       Singleton<PersonInfoManager>.Instance.ChangeChouJiangCnt(-1);
        if (mallItemInfo.itemIdx == 0)
        {
           Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(mallItemInfo.itemCnt);
           PlazaScene.Instance.ShowHintBox("恭喜获得" + mallItemInfo.itemName + "X" + mallItemInfo.itemCnt, 0, -1);
        }
        else if(mallItemInfo.itemIdx == 1)
            {
            Singleton<PersonInfoManager>.Instance.ChangeEraserValue(mallItemInfo.itemCnt);
             PlazaScene.Instance.ShowHintBox("恭喜获得:"+mallItemInfo.itemName+"X" + mallItemInfo.itemCnt, 0, -1);

            }
        else if(mallItemInfo.itemIdx == 2)
            {

            Singleton<PersonInfoManager>.Instance.ChangeBombValue(mallItemInfo.itemCnt);
             PlazaScene.Instance.ShowHintBox("恭喜获得:"+mallItemInfo.itemName+"X" + mallItemInfo.itemCnt, 0, -1);
            }
        else if(mallItemInfo.itemIdx == 3)
            {
            Singleton<PersonInfoManager>.Instance.ChangeTimerValue(mallItemInfo.itemCnt);
             PlazaScene.Instance.ShowHintBox("恭喜获得:"+mallItemInfo.itemName+"X" + mallItemInfo.itemCnt, 0, -1);
        }
        else if (mallItemInfo.itemIdx == 4)
            {
            // itemIdx 4 grants itemCnt of each of the three items.
            Singleton<PersonInfoManager>.Instance.ChangeTimerValue(mallItemInfo.itemCnt);
             Singleton<PersonInfoManager>.Instance.ChangeBombValue(mallItemInfo.itemCnt);
             Singleton<PersonInfoManager>.Instance.ChangeEraserValue(mallItemInfo.itemCnt);
            PlazaScene.Instance.ShowHintBox("恭喜获得:橡皮檫X" + mallItemInfo.itemCnt+",炸弹X"+ mallItemInfo.itemCnt+",暂停道具X"+ mallItemInfo.itemCnt, 0, -1);
            }
        
    }

    void CalculateAngleToItem(int idx)
    {
    int LAP = 2;
      //随机指针偏移角度 让每次的转盘不会旋转到固定位置
      float randomAngle = Random.Range(12, 32);
      //目标抽奖转盘的旋转总角度
      totalAngle = LAP * 360 + ((idx - 1) * 45) + randomAngle + (360 - roulette.GetComponent<RectTransform>().eulerAngles.z);

    }
 
    
}
