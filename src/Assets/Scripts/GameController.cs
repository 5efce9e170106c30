/*
 * Turns a press on a launch button into a ball or bomb launch, and switches the visibility of the
 * resting ball, the hero and the resting bomb. Awake stores the object in a static field. Start
 * subscribes five handlers to GameManager events, and OnExitRoom removes the same five.
 * OnLaunchBtn reads a direction from the operator pan and a strength from the strength bar, then
 * SendBall or SendBomb spawns a flying copy. The isPlay and isPlayBomb flags block a second launch
 * until OneBallDisapper or OneBombDisapper clears them. Most methods use the ball and bomb fields,
 * so CreateShowBall and CreateShowBomb must have run first.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using UnityEngine.EventSystems;

public class GameController : MonoBehaviour
{
    //游戏控制类的静态对象
    private static GameController _instance;

    //炸弹预制物
    public GameObject bombPrefab;

    //小球预制物
    public GameObject ballPrefab;

    //小球行动轨迹预制物
    public GameObject dotPrefab;

    //小球容器
    public GameObject ballHolder;

    //结算弹框预制物
    public GameObject settlementBoxPrefab;

    //障碍物容器
    public GameObject obstacleHolder;

    //提示弹框容器
    public GameObject hintBoxHolder;

    //操作盘容器
    public GameObject operatorPan;

    //角色容器
    public GameObject hero;

    //记录当前鼠标位置
    private Vector2 curMousePos;

    //失败弹框预制物
    public GameObject lossBoxPrefab;

    //记录起始鼠标位置
    private Vector2 startMousePos;

    //小球
    private GameObject ball;

    //炸弹
    private GameObject bomb;

    //小球轨迹容器
    private readonly List<GameObject> lineDots = new List<GameObject>(200);

    //小球轨迹坐标间隔
    private readonly int dotOffset = 20;

    //小球的轨迹坐标集合
    private readonly List<Vector3> lineDotsPos = new List<Vector3>(200);

    //初次创建小球的位置
    private Vector2 sendBallPos = new Vector2(-442, -75f);

    //小球最大移动长度
    private readonly float maxMoveLength = 300f;

    //小球是否正在移动
    public bool isPlay;
    //炸弹是否正在移动

    public bool isPlayBomb;

    /// <summary>
    /// Its StrengthBar component supplies the strength percent that UpdateBallRoute passes on at
    /// launch.
    /// </summary>
    public GameObject strengthBar;

    public static GameController Instance
    {
        get { return _instance; }
    }

    //初始化
    private void Awake()
    {
        // Instance stays null until Awake runs, then returns the object whose Awake ran last.
        _instance = this;
    }

    // Start is called before the first frame update
    private void Start()
    {
        // Each handler is added once here and removed in OnExitRoom, so these two lists must stay
        // in step.
        Singleton<GameManager>.Instance.enterExitRoom += OnExitRoom;
        Singleton<GameManager>.Instance.enterGameOver += OnGameOver;
        Singleton<GameManager>.Instance.enterGameStart += OnGameStart;
        Singleton<GameManager>.Instance.playAgainDelegate += OnPlayAgain;
        Singleton<GameManager>.Instance.setAllItemNormalDelegate += SetItemNormal;
    }

    private void OnPlayAgain()
    {
        // Replaces the resting ball and bomb with fresh ones, and the new bomb starts hidden.
        CreateShowBall();
        CreateShowBomb(false);
    }

    private void OnGameStart()
    {
        //还原数据
        ClearData();
    }

    public void OneBallDisapper()
    {
        // Clearing isPlay lets SendBall launch again; the resting bomb returns only if the bomb
        // item is in use and no bomb is flying.
        isPlay = false;
        hero.SetActive(Singleton<GameManager>.Instance.IsPlayBall());
        ball.SetActive(Singleton<GameManager>.Instance.IsPlayBall());
        bomb.SetActive(Singleton<GameManager>.Instance.IsUsingBombItem() && !isPlayBomb);
    }

    //退出房间事件响应
    private void OnExitRoom()
    {
        //退出时注销所有事件
        Singleton<GameManager>.Instance.enterGameStart -= OnGameStart;
        Singleton<GameManager>.Instance.enterExitRoom -= OnExitRoom;
        Singleton<GameManager>.Instance.enterGameOver -= OnGameOver;
        Singleton<GameManager>.Instance.playAgainDelegate -= OnPlayAgain;
        Singleton<GameManager>.Instance.setAllItemNormalDelegate -= SetItemNormal;
    }

    private void SetItemNormal()
    {
        ChangeBombVisible(false);

        ball.SetActive(true);
        hero.SetActive(true);
    }

    //游戏结束事件响应
    private void OnGameOver()
    {
        // isGoal chooses the settlement box or the loss box, and either one is parented under
        // hintBoxHolder while keeping its prefab-local layout.
        if (Singleton<GameManager>.Instance.isGoal)
        {
            var go = Instantiate(settlementBoxPrefab);
            go.transform.SetParent(hintBoxHolder.transform, false);
        }
        else
        {
            var go = Instantiate(lossBoxPrefab);
            go.transform.SetParent(hintBoxHolder.transform, false);
        }

        // Turns off input on the operator pan until ClearData turns it back on.
        operatorPan.GetComponent<OperatorFollow>().isCanOpr = false;
    }

    //判断触摸是否在有效区域
    private bool IsTouchInArea()
    {
        var result = false;
        // Only the screen x coordinate is checked, so x=250 counts and x=600 does not, whatever y
        // is.
        if (Input.mousePosition.x >= 0 && Input.mousePosition.x <= 500)
            result = true;

        return result;
    }

    // Update is called once per frame
    private void Update()
    {
        // Press and hold both record the pointer and call RotateOperator, while release only
        // records it; all three ignore pointers that are over UI or outside the touch area.
        if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverGameObject() && IsTouchInArea())
        {
            //记录当前鼠标位置
            curMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            RotateOperator();
        }
        else if (Input.GetMouseButton(0) && !EventSystem.current.IsPointerOverGameObject() && IsTouchInArea())
        {
            //记录当前鼠标位置
            curMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

            RotateOperator();
        }
        else if (Input.GetMouseButtonUp(0) && !EventSystem.current.IsPointerOverGameObject() && IsTouchInArea())
        {
            //记录当前鼠标位置
            curMousePos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        }
    }

    private void RotateOperator()
    {
    }

    //销毁一个炸弹
    public void OneBombDisapper(Vector2 bombPos, Vector2 bombSize)
    {
        // The burst is applied at the given position and size before visibility is reset, and
        // isPlayBomb is cleared last.
        Singleton<GameManager>.Instance.bombBurst(bombPos, bombSize);

        bomb.SetActive(Singleton<GameManager>.Instance.IsUsingBombItem());

        Singleton<GameManager>.Instance.SetAllItemNormal();

        isPlayBomb = false;
    }

    //切换炸弹的可视性
    public void ChangeBombVisible(bool visible)
    {
        bomb.SetActive(visible);
    }

    //切换小球的可视性
    public void ChangeBallVisible(int usingItemType)
    {
        //在橡皮和炸弹激活时小球不显示,否则显示
        if (usingItemType != 1)
        {
            // When usingItemType is 1 nothing changes; otherwise the ball and hero show only while
            // no ball is flying and ball play is active.
            ball.SetActive(!isPlay && Singleton<GameManager>.Instance.IsPlayBall());
            hero.SetActive(!isPlay && Singleton<GameManager>.Instance.IsPlayBall());

            bomb.SetActive(Singleton<GameManager>.Instance.IsUsingBombItem() && !isPlayBomb);
        }
    }

    //创建显示用的小球
    public void CreateShowBall()
    {
        // Unity treats a destroyed object as false here. An existing resting ball gets OnExitRoom
        // before the field is pointed at the new one.
        if (ball)
        {
            var script = ball.GetComponent<Ball>();
            script.OnExitRoom();
        }

        sendBallPos = new Vector2(sendBallPos.x, sendBallPos.y);

        ball = CreateOneBall();

        //显示用小球不进行碰撞格挡
        ball.GetComponent<SphereCollider>().isTrigger = true;
    }

    public void CreateShowBomb(bool visible)
    {
        if (bomb)
        {
            var script = bomb.GetComponent<Bomb>();
            script.OnExitRoom();
        }

        sendBallPos = new Vector2(sendBallPos.x, sendBallPos.y);

        bomb = CreateOneBomb(visible);

        //显示用炸弹不进行碰撞格挡
        bomb.GetComponent<SphereCollider>().isTrigger = true;
    }

    //创建小球
    public GameObject CreateOneBall()
    {
        // Spawns the object under ballHolder and then places it at sendBallPos, which starts at
        // (-442, -75) with z set to 0.
        var go = Instantiate(ballPrefab);
        go.transform.SetParent(ballHolder.transform, false);
        go.transform.localPosition = new Vector3(sendBallPos.x, sendBallPos.y, 0);

        return go;
    }

    //创建炸弹
    public GameObject CreateOneBomb(bool visible)
    {
        var go = Instantiate(bombPrefab);
        go.transform.SetParent(ballHolder.transform, false);
        go.transform.localPosition = new Vector3(sendBallPos.x, sendBallPos.y, 0);
        // The new bomb is active only when visible is true, so CreateShowBomb(false) leaves it
        // hidden.
        go.SetActive(visible);

        return go;
    }

    //还原数据
    public void ClearData()
    {
        // Needs ball and bomb to exist already. It shows the ball and hero, hides the bomb and
        // turns operator input back on.
        isPlay = false;
        isPlayBomb = false;
        ball.SetActive(true);
        bomb.SetActive(false);
        hero.SetActive(true);

        operatorPan.GetComponent<OperatorFollow>().isCanOpr = true;
    }

    //清空轨迹点
    private void ClearLineDots()
    {
        // Both lists are emptied together so that dot objects and their positions stay paired.
        foreach (var t in lineDots)
            Destroy(t);
        lineDots.Clear();
        lineDotsPos.Clear();
    }

    //更新小球轨迹
    public void OnLaunchBtn()
    {
        //刷小球轨迹
        UpdateBallRoute();

        // The launch happens first, and the trajectory dots are removed afterwards.
        ClearLineDots();
    }

    private void UpdateBallRoute()
    {
        //游戏结束直接返回
        if (Singleton<GameManager>.Instance.isGameOver)
            return;

        // Ball play is checked before the bomb item; when neither is active, nothing is launched.
        if (Singleton<GameManager>.Instance.IsPlayBall())
        {
            //移动方向归一化
            var dir = operatorPan.GetComponent<OperatorFollow>().GetLaunchDir();

            SendBall(dir,strengthBar.GetComponent<StrengthBar>().GetCurPercent());
        }
        else if (Singleton<GameManager>.Instance.IsUsingBombItem())
        {
            //移动方向归一化
            var dir = operatorPan.GetComponent<OperatorFollow>().GetLaunchDir();
            SendBomb(dir, strengthBar.GetComponent<StrengthBar>().GetCurPercent());
        }
    }

    //发射炸弹
    private void SendBomb(Vector3 dir,float percent)
    {
        // Clamps strength to the range 0.05 to 1, so 0.02 becomes 0.05, 1.3 becomes 1 and 0.6
        // stays 0.6.
        if (percent < 0.05)
        {
            percent = 0.05f;
        }
        else if (percent > 1f)
        {
            percent = 1f;
        }

        if (isPlayBomb)
            return;

        // With no bombs left, a hint box is shown and isPlayBomb stays false, so the next press
        // can try again.
        if (Singleton<PersonInfoManager>.Instance.gameInfo.bombItemCnt <= 0)
        {
            Singleton<GameManager>.Instance.showHintBox("炸弹数量不够,请跳转商城购买", 1, 2);
            return;
        }

        // Sets the flag, hides the resting bomb, launches a visible copy and lowers the bomb count
        // by one.
        isPlayBomb = true;
        bomb.SetActive(false);
        var go = CreateOneBomb(true);
        go.GetComponent<Bomb>().InitData(dir,percent);
        Singleton<PersonInfoManager>.Instance.ChangeBombValue(-1);
    }

    //发射小球
    private void SendBall(Vector3 dir,float percent)
    {
        if (percent < 0.05)
        {
            percent = 0.05f;
        }
        else if (percent > 1f)
        {
            percent = 1f;
        }

        // Same 0.05 to 1 clamp as SendBomb; while a ball is flying, presses return here without
        // spawning.
        if (isPlay)
            return;

        // isPlay is set before the spawn, so only one flying ball exists until OneBallDisapper
        // clears the flag.
        isPlay = true;

        ball.SetActive(false);
        hero.SetActive(false);

        var go = CreateOneBall();
        go.GetComponent<Ball>().InitData(dir,percent);
        AnimationController.Instance.StartLaunchAni();

    }

    //画线
    private void DrawLine()
    {
        // Dots are redrawn when no ball is flying and the eraser is not in use, or when the bomb
        // item is in use and no bomb is flying.
        if ((!isPlay && !Singleton<GameManager>.Instance.IsUsingEraserItem()) ||
            (Singleton<GameManager>.Instance.IsUsingBombItem() && !isPlayBomb))
        {
            ClearLineDots();
            CalculateLineDotsPos();

            foreach (var pos in lineDotsPos) DrawOneLineDot(pos);
        }
    }

    //画一个打点
    private void DrawOneLineDot(Vector3 pos)
    {
        var go = Instantiate(dotPrefab);
        go.transform.SetParent(ballHolder.transform, false);
        go.transform.localPosition = pos;

        lineDots.Add(go);
    }

    //计算每个打点的位置
    private void CalculateLineDotsPos()
    {
        // len is the distance from the start to the current pointer, and each step is dotOffset
        // (20) units along that direction.
        var len = Mathf.Pow(
            Mathf.Pow(curMousePos.x - startMousePos.x, 2) + Mathf.Pow(curMousePos.y - startMousePos.y, 2), 0.5f);
        // For a pointer delta of (30, 40), len is 50 and the step is (12, 16). When the two
        // positions match, len is 0 and both offsets are NaN.
        var xOffset = (curMousePos.x - startMousePos.x) / len * dotOffset;
        var yOffset = (curMousePos.y - startMousePos.y) / len * dotOffset;

        // The dot path starts at the resting ball's local position.
        var x = ball.transform.localPosition.x;
        var y = ball.transform.localPosition.y;

        //坐标不超出屏幕
        while (x >= -Screen.width / 2 &&
               x <= Screen.width / 2 &&
               y <= Screen.height / 2 &&
               y >= -Screen.height / 2)
        {
            // A point is added before each step, so the ball's own position is the first dot. The
            // loop stops once a point leaves the box of half the screen size around the origin, or
            // after one dot when the offsets are NaN.
            lineDotsPos.Add(new Vector3(x, y, 0));

            x += xOffset;
            y += yOffset;
        }
    }
}
