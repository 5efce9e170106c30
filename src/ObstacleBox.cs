/*
 * Places an obstacle block and lets the eraser item remove it. InitData sizes the image and the
 * collider from ObstacleInfo and picks a sprite for the current ground. While eraser mode is on,
 * pressing the block starts a timer. Leaving it pauses the timer and keeps the time spent, and
 * re-entering while still pressed resumes it. Update fades the block as time builds up and, at the
 * threshold, spends one eraser and destroys the block. Releasing the touch resets all progress.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class ObstacleBox : MonoBehaviour
{

    private int width = 120;
    private int height = 100;
    public bool isHorizontal = true;

    private float earserTime = 0.5f;  //橡皮檫的时间阈值


    private float lastTime;  //记录上一次按下的时间点
    private float touchTime; //多次触摸积累的时间

    private bool isCountDown;  //是否开始计时		
    private bool isTouch;      //是否已经触摸过

    public ObstacleInfo info;

    public Sprite[] horizontalBlockSpr;
    public Sprite[] verticalBlockSpr;

    private Vector3 touchPos;

    public void InitData(ObstacleInfo obstacleInfo, bool isHorizontal)
    {
        // Width and height drive both the visible rect and the collider, so what is seen and what
        // is hit stay the same size.
        width = obstacleInfo.W;
        height = obstacleInfo.H;
        this.isHorizontal = isHorizontal;

        if (isHorizontal)
        {
            // Both sprite arrays are indexed by the current ground index and need an entry for
            // each ground.
            GetComponent<Image>().sprite = horizontalBlockSpr[Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        }
        else
        {
            GetComponent<Image>().sprite = verticalBlockSpr[Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        }

        info = obstacleInfo;

        GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);

        GetComponent<BoxCollider>().size = new Vector2(width, height);
    }
    void Start()
    {
    }

    private void OnCollisionEnter(Collision collision)
    {
    }

    private void ClearTimer()
    {

        isTouch = false;
        lastTime = 0;
        touchTime = 0;
        isCountDown = false;
        // Resetting restores full alpha, undoing the fade from CheckTimeEntough.
        GetComponent<Image>().color = new Color(255, 255, 255, 1);
        SingletonMonoBehaviour<AnimationController>.Instance.eraserAni.SetActive(false);
    }

    private void StopCountDown()
    {
        if (Singleton<GameManager>.Instance.IsUsingEraserItem())
        {
            if (isCountDown)
            {

                // Adds the finished span to touchTime so progress survives leaving and re-entering
                // the block.
                touchTime += Time.time - lastTime;
                lastTime = 0;

                //停止计时
                isCountDown = false; 
                SingletonMonoBehaviour<AnimationController>.Instance.eraserAni.SetActive(false);
            }
        }
    }

    private void StartCountDown()
    {

        isCountDown = true;
        lastTime = Time.time;  //记录时间点
        SingletonMonoBehaviour<AnimationController>.Instance.eraserAni.SetActive(true);
    }


    public void OnTouchDown()
    {
        if (Singleton<GameManager>.Instance.IsUsingEraserItem())
        {       
            // At least one eraser is needed to start; otherwise a hint is shown and no timer runs.
            if (Singleton<PersonInfoManager>.Instance.gameInfo.eraserItemCnt > 0)
            {
                isTouch = true;
                //开始计时
                StartCountDown();
            }
            else
            {
                Singleton<GameManager>.Instance.showHintBox("橡皮檫数量不够,请跳转商城购买", 1, 1);
            }
        }

        // isTouch is set even outside eraser mode, so OnTouchEnter can later start the timer while
        // the press continues.
        isTouch = true; 
    }

    public void OnTouchEnter()
    {
        if (isTouch && Singleton<GameManager>.Instance.IsUsingEraserItem() && Singleton<PersonInfoManager>.Instance.gameInfo.eraserItemCnt > 0)
        {
            //开始计时
            StartCountDown();
        }
    }

    public void OnTouchExit()
    {
        if (isTouch)
        {
            if (Singleton<GameManager>.Instance.IsUsingEraserItem())
            {
                //停止计时
                StopCountDown();
            }
        }

    }

    public void OnTouchUp()
    {
        if (Singleton<GameManager>.Instance.IsUsingEraserItem())
        {
            ClearTimer();
        }
    }

    void Update()
    {

        if (Singleton<GameManager>.Instance.IsUsingEraserItem())
        {
            // A lastTime of 0 is the reset value, so it is treated as no timer running.
            if (isCountDown && lastTime > 0)
            {
                CheckTimeEntough();
            }
        }



    }

    void CheckTimeEntough()
    {
        // Elapsed time is the current span plus earlier spans. For example, 0.2 s before an exit
        // plus 0.2 s now gives 0.4 s, an alpha of 1 - 0.4 / 0.5 = 0.2.
        float curTime = Time.time - lastTime + touchTime;

        float alpha = 1 - curTime / earserTime;

        GetComponent<Image>().color = new Color(255, 255, 255, alpha);

        if (curTime >= earserTime)
        {
            // One eraser is spent per destroyed block, and the items are set back to normal.
            Singleton<PersonInfoManager>.Instance.ChangeEraserValue(-1);
            SingletonMonoBehaviour<AnimationController>.Instance.eraserAni.SetActive(false);
            Singleton<GameManager>.Instance.SetAllItemNormal();
            Destroy(gameObject);
        }
    }
}
