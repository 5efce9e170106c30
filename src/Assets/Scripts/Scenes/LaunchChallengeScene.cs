/*
 * Runs a challenge round of ball launches, each followed by a timed dunk press. OnLaunchBall reads
 * the strength bar, and SendBall spawns one ball at a time; isPlaying blocks further launches
 * until ClearBall or BallFallButtom resets it. OnKouLanBtn asks CalculateKouLanResult where the
 * moving ball sits relative to breatheAni, updates score and combo, and plays a result animation;
 * isPlayAni then blocks the button until SetBreatheStatus clears it. Each BallFallButtom call
 * counts a ball, and the fifth triggers the settlement, which pays diamonds and may store a new
 * best score. Update redraws every counter from these fields each frame.
 */
using FrameWork;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LaunchChallengeScene : SingletonMonoBehaviour<LaunchChallengeScene>
{
    public GameObject ballPrefab;
    public GameObject obstacleHolder;
    public GameObject strengthBar;
    public GameObject breatheAni;
    public GameObject jumpAni;
    public GameObject kouLanSuccessAni;
    public GameObject kouLanFailAni;
    public GameObject kouLanBtn;
    public GameObject passBtn;
    public GameObject kouLanPrefectAni;
    public GameObject[] combTimeNumbers;
    public GameObject[] curScoreNumbers;
    public GameObject[] maxScoreNumbers;
    public Sprite[] numberSprs;
    public GameObject animationHolder;
    public GameObject gamesettlementPrefab;
    public GameObject hintBoxHolder;

    public GameObject launchAni;
    public GameObject hero;
    public GameObject ball;

    public GameObject awakenAni;
    public GameObject prefectAni1;
    public GameObject prefectAni2;
    public GameObject[] launchTimeNumbers;

    /// <summary>
    /// The ball currently in flight. It is null before the first launch and after ClearBall, which
    /// makes CalculateKouLanResult return 0.
    /// </summary>
    private GameObject moveingBall;

    /// <summary>
    /// Launch point in obstacleHolder's local space, applied by CreateOneBall.
    /// </summary>
    private Vector2 sendBallPos = new Vector2(-442f, -75f);
    List<GameObject> obstacleList = new List<GameObject>(10);

    private int combTimeValue;
    private int curScoreValue;
    private int maxScoreValue;
    /// <summary>
    /// True when the previous dunk press scored perfect; a following perfect then adds combo
    /// points.
    /// </summary>
    private bool isLastFrefect;
    /// <summary>
    /// Set after any dunk press and cleared only by SetBreatheStatus, so presses made during a
    /// result animation are ignored.
    /// </summary>
    private bool isPlayAni;

    private int combScore;
    private int diamondAward;
    private int normalScore;
    private int prefectScore;
    /// <summary>
    /// Number of BallFallButtom calls this round; reaching 5 ends the round.
    /// </summary>
    private int ballCnt;
    private bool isPlaying;

    private void Start()
    {
        Clear();
        RefreshLaunchTime();
        Singleton<MusicMgr>.Instance.PlayChallengeMusic();
    }

    private void Clear()
    {
        combTimeValue = 0;
        curScoreValue = 0;
        // The best score is assigned only here, so the displayed best keeps its starting value for
        // the whole round even if the stored one is raised at settlement.
        maxScoreValue = Singleton<PersonInfoManager>.Instance.challengeMaxScore;
        isLastFrefect = false;
        combScore = 0;
        normalScore = 0;
        diamondAward = 0;
        prefectScore = 0;
        ballCnt = 0;
    }

    private void Update()
    {
        RefreshCombTime();
        RefeshMaxScore();
        RefeshCurScore();
        RefreshLaunchTime();
    }

    private void RefreshLaunchTime()
    {
        // Shows two numbers as sprite digits: balls used so far and the fixed total of 5. Start
        // calls it once before the first Update.
        List<int> numberList = new List<int>(2);
        numberList.Add(ballCnt);
        numberList.Add(5);
        Tools.ShowNumberWithSprs(numberList, launchTimeNumbers, numberSprs, true);
    }

    public void StartLaunchAni()
    {
        ball.SetActive(false);
        hero.SetActive(false);
        launchAni.SetActive(true);
    }

    public void LanunchAniEnd()
    {
        ball.SetActive(true);
        hero.SetActive(true);
        launchAni.SetActive(false);
    }

    private void CreateGameSettlement()
    {
        // Integer division, so 95 points pay 9 diamonds and anything under 10 pays none.
        diamondAward = curScoreValue / 10;
        Singleton<PersonInfoManager>.Instance.ChangeGoldDiamondValue(diamondAward);
        // The stored best is replaced only by a strictly higher score.
        if (curScoreValue > Singleton<PersonInfoManager>.Instance.challengeMaxScore)
        {
            Singleton<PersonInfoManager>.Instance.ChangeChallengeMaxScore(curScoreValue);
        }
        GameObject gamesettlementBox = GameObject.Instantiate(gamesettlementPrefab);
        gamesettlementBox.transform.SetParent(hintBoxHolder.transform, false);
        gamesettlementBox.GetComponent<ChallengeGamesettlement>().RefreshData(diamondAward, normalScore, prefectScore, combScore, curScoreValue);
    }

    public void RefeshMaxScore()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(maxScoreValue), maxScoreNumbers, numberSprs, true);
    }

    public void RefeshCurScore()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(curScoreValue), curScoreNumbers, numberSprs, true);
    }

    public void RefreshCombTime()
    {
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(combTimeValue), combTimeNumbers, numberSprs, true);
    }

    public void OperationPanUp()
    {
    }

    private int CalculateKouLanResult()
    {
        // With no ball in flight there is nothing to judge, so the press counts as a miss.
        if (moveingBall == null)
        {
            return 0;
        }
        int resultType = 0;
        float moveBallPosX = moveingBall.transform.localPosition.x;
        float moveBallPosY = moveingBall.transform.localPosition.y;

        float breathePosX = breatheAni.transform.localPosition.x;
        float breathePosY = breatheAni.transform.localPosition.y;

        // Two rectangles around the breathe animation. The perfect one spans x from breatheX-166
        // to breatheX-19 and y from breatheY+49 to breatheY+185. The outer one shares the left and
        // lower edges but reaches breatheX+89 and breatheY+285.
        float prefectFailLeftX = breathePosX - 136 - 30;
        float prefectFailRightX = breathePosX - 19;
        float prefectFailDownY = breathePosY + 79 - 30;
        float prefectFailTopY = breathePosY + 185;

        float failLeftX = breathePosX - 136 - 30;
        float failRightX = breathePosX + 59 + 30;
        float failDownY = breathePosY + 79 - 30;
        float failTopY = breathePosY + 255 + 30;

        // The perfect box lies inside the outer box, so it must be tested first. With breatheAni
        // at (0,0), a ball at (-100,100) is perfect, one at (50,100) is only in the outer box, and
        // one at (50,300) is outside both.
        if (moveBallPosX >= prefectFailLeftX && moveBallPosX <= prefectFailRightX && moveBallPosY >= prefectFailDownY && moveBallPosY <= prefectFailTopY)
        {
            resultType = 3;
        }
        else if (moveBallPosX >= failLeftX && moveBallPosX <= failRightX && moveBallPosY >= failDownY && moveBallPosY <= failTopY)
        {
            // Range with int bounds excludes 3, giving 0, 1 or 2. Only 1 becomes a fail (2), so an
            // outer-box hit succeeds two times in three.
            int roll = UnityEngine.Random.Range(0, 3);
            if (roll == 1)
            {
                resultType = 2;
            }
            else
            {
                resultType = 1;
            }
        }
        else
        {
            resultType = 0;
        }
        return resultType;
    }

    private void ClearBall()
    {
        // Destroying the ball and resetting isPlaying lets OnLaunchBall send the next one.
        if (moveingBall)
        {
            GameObject.Destroy(moveingBall);
            moveingBall = null;
        }
        isPlaying = false;
    }

    public void BallFallButtom()
    {
        isPlaying = false;
        ballCnt++;
        if (ballCnt >= 5)
        {
            CreateGameSettlement();
        }
    }

    public void SetBreatheStatus(string aniName)
    {
        // Only the success result plays the extra sound; every result brings back the breathe
        // animation and unlocks the dunk button.
        if (aniName == "kouLanSuccess")
        {
            Singleton<MusicMgr>.Instance.PlayEffect("cool");
        }
        breatheAni.SetActive(true);
        isPlayAni = false;
    }
     
    public void PlayKouLanPrefectAni()
    {
        breatheAni.SetActive(false);
        kouLanPrefectAni.SetActive(true);
        kouLanPrefectAni.GetComponent<Animation>().Play();
    }

    public void PlayPrefectAni2()
    {
        prefectAni2.SetActive(true);
        prefectAni2.GetComponent<Animation>().Play();
    }

    public void PlayPrefectAni1()
    {
        breatheAni.SetActive(false);
        prefectAni1.SetActive(true);
        prefectAni1.GetComponent<Animation>().Play();
    }

    public void PlayAwakenPrefectAni()
    {
        awakenAni.SetActive(true);
        awakenAni.GetComponent<Animation>().Play();
    }

    private void PlayKouLanSuccessAni()
    {
        breatheAni.SetActive(false);
        kouLanSuccessAni.SetActive(true);
        kouLanSuccessAni.GetComponent<Animation>().Play();
    }

    private void PlayKouLanFailAni()
    {
        breatheAni.SetActive(false);
        kouLanFailAni.SetActive(true);
        kouLanFailAni.GetComponent<Animation>().Play();
    }

    private void PlayJumpAni()
    {
        breatheAni.SetActive(false);
        jumpAni.SetActive(true);
        jumpAni.GetComponent<Animation>().Play();
    }

    private void SendBall(Vector3 dir, float percent)
    {
        // Only one ball may be in flight at a time.
        if (isPlaying)
        {
            return;
        }
        isPlaying = true;
        // Clamps power to [0.05, 1], so a reading of 0 still launches weakly and an overshoot is
        // capped.
        if (percent < 0.05)
        {
            percent = 0.05f;
        }
        else if (percent > 1f)
        {
            percent = 1f;
        }
        moveingBall = CreateOneBall();
        moveingBall.GetComponent<LaunchChallengeBall>().InitData(dir, percent);
        // Hides the hero and the static ball behind the launch animation; LanunchAniEnd restores
        // them.
        StartLaunchAni();
    }

    public void OnKouLanBtn()
    {
        if (isPlayAni)
        {
            return;
        }
        int resultType = CalculateKouLanResult();
        if (resultType == 0)
        {
            // A miss keeps the ball in play but breaks the combo.
            PlayJumpAni();
            combTimeValue = 0;
            isLastFrefect = false;
        }
        else if (resultType == 1)
        {
            combTimeValue = 0;
            // A normal dunk scores 10 and removes the ball.
            curScoreValue += 10;
            PlayKouLanSuccessAni();
            isLastFrefect = false;
            normalScore += 10;
            ClearBall();
        }
        else if (resultType == 2)
        {
            combTimeValue = 0;
            // A failed dunk scores nothing, breaks the combo and removes the ball.
            PlayKouLanFailAni();
            isLastFrefect = false;
            ClearBall();
        }
        else if (resultType == 3)
        {
            bool isPerfectNew = false;
            // Consecutive perfects raise the combo and add a 10-point bonus on top of the base 20.
            // The first perfect scores 20 and the second in a row scores 30.
            if (isLastFrefect)
            {
                combTimeValue++;
                curScoreValue += 10;
                combScore += 10;
            }
            // The special animation plays when the combo reaches 3, 6, 9 and so on, which is the
            // fourth, seventh and tenth perfect in a row; the >= 2 test keeps a combo of 0 out.
            if (combTimeValue >= 2 && combTimeValue % 3 == 0)
            {
                isPerfectNew = true;
            }
            curScoreValue += 20;
            prefectScore += 20;
            if (!isPerfectNew)
            {
                PlayKouLanPrefectAni();
            }
            else
            {
                PlayPrefectAni1();
            }
            isLastFrefect = true;
            ClearBall();
        }
        // Set for every result, including a miss, so the next press waits for SetBreatheStatus.
        isPlayAni = true;
    }

    public void OnLaunchBall()
    {
        float angle = 25.0f;
        // A fixed 25 degree launch, the unit vector of about (0.906, 0.423); only the power
        // varies.
        Vector2 dir = new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
        SendBall(dir, strengthBar.GetComponent<StrengthBar>().GetCurPercent());
    }

    public GameObject CreateOneBall()
    {
        GameObject ballIns = GameObject.Instantiate(ballPrefab);
        ballIns.transform.SetParent(obstacleHolder.transform, false);
        ballIns.transform.localPosition = new Vector3(sendBallPos.x, sendBallPos.y, 0);
        return ballIns;
    }

    public void OnBackBtnCallback()
    {
        // Scene 1 is loaded before the plaza music starts.
        SceneManager.LoadScene(1);
        Singleton<MusicMgr>.Instance.PlayPlazaMusic();
    }
}
