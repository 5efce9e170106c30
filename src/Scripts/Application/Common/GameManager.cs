/*
 * Holds the state of one level attempt, namely launches, collisions, time, misses and the active
 * item, and turns it into a score, a star count and a level status. Gameplay code reports outcomes
 * through GoalBall and OneBallDisapper, which compute the score, store the stars via
 * PersonInfoManager and announce the end through enterGameOver. Item changes, replay, next level
 * and leaving the room also pass through here; each one updates the shared fields and then invokes
 * a delegate that must have a subscriber at that point.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : FrameWork.Singleton<GameManager>
{
    public delegate void EnterGameStart();
    public EnterGameStart enterGameStart;
    public delegate void EnterGameOver();
    public EnterGameOver enterGameOver;
    public delegate void EnterExitRoom();
    public EnterExitRoom enterExitRoom;
    public Level level = new Level();
    public delegate void EraserItemFinish();

    public EraserItemFinish eraserItemFinish;

    System.IO.FileInfo curFiles;

    public delegate void RefreshGameData();

    public RefreshGameData refreshGameData;

    public int collisionCnt = 0;

    public float usedTime = 0;

    public int launchTime = 0;

    public int colliderScore = 100;
    public int totalScore = 0;

    public int failCnt = 0;

    /// <summary>
    /// 0 after a loss, 1 for a goal with fewer than three stars, 2 for a goal with three stars.
    /// </summary>
    public int levelStatus = 0;

    /// <summary>
    /// 0 means shooting the ball, 1 the eraser item and 2 the bomb item, as the Is* checks below
    /// read it.
    /// </summary>
    public int usingItemType = 0;

    public bool isGoal = false;

    public int starCnt = 0;

    public delegate void ChangeUsedItem();

    public ChangeUsedItem changeUsedItem;

    public delegate void ShowHintBox(string content, int hintType, int p = 3);
    public ShowHintBox showHintBox;


    public delegate void BombBurst(Vector2 bombPos, Vector2 bombSize);

    public BombBurst bombBurst;
    public bool isPause = false;
    public int launchScore = 0;

    public int timeScore = 0;

    public bool isGameOver = false;


    public void Init()
    {
    }

    public delegate void PlayAgainDelegate();

    public PlayAgainDelegate playAgainDelegate;


    public delegate void SetAllItemNormalDelegate();

    public SetAllItemNormalDelegate setAllItemNormalDelegate;

    public void GoalBall()
    {
        isGoal = true;
        CalculateScore();
        if (isGoal)
        {
            if (starCnt == 3)
            {
                levelStatus = 2;
            }
            else
            {
                levelStatus = 1;
            }
        }
        GameOver();

        if (isGoal)
        {
            // At most one of these two achievements unlocks per goal; the case of exactly 8
            // seconds and 8 collisions is checked only when the time is under 60.
            if (usedTime >= 60)
            {
                AchievementManager.Instance.UnLock60SAchievement();
            }
            else if (usedTime == 8 && collisionCnt == 8)
            {
                AchievementManager.Instance.UnLockCollisionAndTimeAchievement();
            }
        }
    }

    /// <summary>
    /// A miss ends the game only on the third one: failCnt goes from 0 to 1 and from 1 to 2 on the
    /// first two misses, and with failCnt at 2 the third miss makes CheckGameLoss true.
    /// </summary>
    public void OneBallDisapper(bool isBallGoal)
    {
        if (isBallGoal)
        {

            isGameOver = true;

            GameController.Instance.OneBallDisapper();
        }
        else
        {
            if(CheckGameLoss())
            {
                GameOver();
            }else{
                failCnt++;
            
                GameController.Instance.OneBallDisapper();
            }
        }
    }
    public void SetAllItemNormal()
    {
        usingItemType = 0;
        // This delegate, like the others invoked in this class, must have a subscriber, because
        // invoking an empty delegate throws.
        setAllItemNormalDelegate();

    }
    public void ChangeItem(int itemType)
    {
        usingItemType = itemType;
        GameController.Instance.ChangeBallVisible(itemType);
        changeUsedItem();
    }


    public void EraserFinishItem()
    {
        usingItemType = 0;
        eraserItemFinish();

    }

    public bool IsPlayBall()
    {
        return usingItemType == 0;
    }

    public bool IsUsingBombItem()
    {
        return usingItemType == 2;
    }

    public bool IsUsingEraserItem()
    {
        return usingItemType == 1;
    }

    public bool IsUsingItem()//使用道具
    {
        return usingItemType != 0;

    }

    /// <summary>
    /// Counters are cleared before subscribers hear of the exit, then the scene whose build index
    /// equals EbasketballSceneType.Level is loaded.
    /// </summary>
    public void ExitRoom()
    {
        ClearData();
        enterExitRoom();
        SceneManager.LoadScene((int)EbasketballSceneType.Level);

    }


    public void GameStart()//进入游戏状态
    {
        enterGameStart();

    }

    public void GameOver()
    {
        enterGameOver();
    }

    void CalculateScore()
    {
        // The launch, time and collision parts are each at most 100, so totalScore lies between 0
        // and 300 and a goal always earns one to three stars. For example, 2 launches (60), 12
        // seconds (60) and 4 collisions against a CollisionTime of 3 (90) give 210, which is two
        // stars.
        launchScore = 0;
        timeScore = 0;
        colliderScore = 100;
        if (launchTime == 1)
        {
            launchScore = 100;
        }
        else if (launchTime == 2)
        {
            launchScore = 60;
        }
        else if (launchTime == 3)
        {
            launchScore = 10;
        }
        if (usedTime <= 5)
        {
            timeScore = 100;

        }
        else if (usedTime <= 15)
        {
            timeScore = 60;
        }
        else if (usedTime <= 25)
        {
            timeScore = 10;

        }
        // Each collision beyond level.CollisionTime costs 10, and at or below the limit the part
        // stays 100; a limit of 5 with 16 collisions gives -10, which is clamped to 0 below. level
        // must already hold the current map, since its CollisionTime is parsed here.
        if (int.Parse(level.CollisionTime) <= collisionCnt)
        {
            colliderScore = colliderScore - (collisionCnt - int.Parse(level.CollisionTime)) * 10;
        }

        if (colliderScore < 0)
        {
            colliderScore = 0;
        }
        totalScore = launchScore + timeScore + colliderScore;

        if (isGoal)
        {
            starCnt = 0;
            if (totalScore < 180)
            {
                starCnt = 1;
            }
            else if (totalScore < 270)
            {
                starCnt = 2;
            }
            else if (totalScore <= 300)
            {
                starCnt = 3;
            }
        }
        else
        {
            starCnt = 0;

        }
        // The star count is stored even when it is 0 after a loss.
        PersonInfoManager.Instance.ChangeLevelStar(PlazaManager.Instance.curMapIdx, starCnt);

    }

    /// <summary>
    /// 检查游戏失败
    /// </summary>
    public bool CheckGameLoss()
    {
        bool isOver = failCnt >= 2;
        if (isOver)
        {
            CalculateScore();
            levelStatus = 0;

        }
        return isOver;

    }

    public bool CheckGameOver(bool isBallGoal)//游戏结束
    {

        // levelStatus follows isGoal, which only GoalBall sets, not the isBallGoal argument.
        bool isOver = failCnt >= 2 || isBallGoal;
        if (isOver)
        {
            CalculateScore();
            if (isGoal)
            {
                if (starCnt == 3)
                {
                    levelStatus = 2;

                }
                else
                {
                    levelStatus = 1;

                }

            }
            else
            {
                levelStatus = 0;
            }

        }
        return isOver;
    }



    public Level GetCurMapData()
    {
        // CalculateScore reads the level loaded here, so this must run for the current curMapIdx
        // before scoring.
        level = PlazaManager.Instance.GetOneMapWithIdx(PlazaManager.Instance.curMapIdx);

        return level;

    }
    public void PlayNextLevel()
    {
        // The map index advances before PlayAgain, so everything PlayAgain triggers runs with the
        // next index.
        PlazaManager.Instance.curMapIdx++;
        PlayAgain();
    }
    //再玩一次
    public void PlayAgain()
    {
        // refreshGameData fires before the counters are reset and before enterGameStart and
        // playAgainDelegate fire.
        refreshGameData();
        ClearData();
        GameStart();
        playAgainDelegate();
    }

    public void ClearData()
    {
        collisionCnt = 0;
        usedTime = 0;
        launchTime = 0;
        failCnt = 0;
        isGoal = false;
        usingItemType = 0;
        starCnt = 0;
        totalScore = 0;
        isGameOver = false;
    }




}
