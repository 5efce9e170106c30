/*
 * Runs one launched ball from throw to removal. Awake keeps it still, subscribes it to two
 * GameManager events and picks its sprite from the player's chosen ball id. InitData counts the
 * launch, turns gravity on and gives one impulse. Collision and trigger callbacks end the ball
 * through Clear, which reports a goal or a miss to GameManager at most once, while the two event
 * handlers only unsubscribe and destroy without reporting. Update sets the global Physics.gravity
 * every frame and ends a ball that has stalled after touching an obstacle.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class Ball : MonoBehaviour
{

    /// <summary>
    /// Indexed by the player's useBallId in Awake, so it needs an entry for every id that can be
    /// selected.
    /// </summary>
    public Sprite[] ballSprs;

    int gravity = -35;

    /// <summary>
    /// Impulse strength is percent * force + baseForce; for example, percent 0.5 gives 0.5 * 25 +
    /// 20 = 32.5.
    /// </summary>
    float force = 25f;

    Vector3 moveDir = Vector3.up;

    /// <summary>
    /// Counts floor hits so that the fourth one ends the ball.
    /// </summary>
    private int collisionTime;
    /// <summary>
    /// Obstacle hits; CheckBallStatic only ends a ball that has touched at least one obstacle.
    /// </summary>
    private int collisionObstacleTime;

    private float baseForce = 20;

    /// <summary>
    /// Set by the first Clear so later callbacks in the same frame do not report the ball twice.
    /// </summary>
    private bool isClear = false;

    void Awake()
    {
        GetComponent<Rigidbody>().useGravity = false;
        // The GameManager singleton outlives this object, so every path that destroys the ball
        // goes through ClearDelegates first.
        Singleton<GameManager>.Instance.playAgainDelegate += PlayAgainDelegate;
        Singleton<GameManager>.Instance.enterExitRoom += OnExitRoom;
        GetComponent<Image>().sprite = ballSprs[Singleton<PersonInfoManager>.Instance.achievementList.useBallId];
    }

    private void ClearDelegates()
    {

        Singleton<GameManager>.Instance.playAgainDelegate -= PlayAgainDelegate;
        Singleton<GameManager>.Instance.enterExitRoom -= OnExitRoom;
    }

    public void OnExitRoom()
    {
        ClearDelegates();
        Destroy(gameObject);
    }

    public void PlayAgainDelegate()
    {
        ClearDelegates();
        Destroy(gameObject);
    }

    public void InitData(Vector3 dir, float percent)
    {
        Singleton<GameManager>.Instance.launchTime++;

        moveDir = dir;

        // Gravity stays off from Awake until launch, so the ball hangs in place before it is
        // thrown.
        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().AddForce(moveDir * (percent * force + baseForce), ForceMode.Impulse);
    }

    private void OnCollisionStay(Collision collision)
    {

        if (collision.collider.tag == "Buttom")
        {
            // Only an exact zero vertical speed while resting on the floor counts as stopped.
            if (GetComponent<Rigidbody>().velocity.y == 0)
            {
                Clear(false);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "LanKuang")
        {
            Singleton<MusicMgr>.Instance.PlayEffect("Goal");

            LoadingMap.Instance.CreateLankuangAni();
            // A basket trigger is the only path that reports a goal.
            Clear(true);
        }
    }

    private void OnCollisionEnter(Collision collision)
    {


        if (collision.collider.tag == "Buttom")
        {
            Singleton<MusicMgr>.Instance.PlayEffect("CollideButtom");
            // The check runs before the increment, so hits one to three see 0, 1 and 2, and the
            // fourth hit sees 3 and clears.
            if (collisionTime > 2)
            {
                Clear(false);
            }
            collisionTime++;

        }

        if (collision.collider.tag == "Obstacle")
        {
            Singleton<MusicMgr>.Instance.PlayEffect("CollideObstacle");
            collisionObstacleTime++;

            // Obstacles and boxes both add to the shared collision count, but only obstacles count
            // toward the stall check.
            Singleton<GameManager>.Instance.collisionCnt += 1;
        }

        if (collision.collider.tag == "Box")
        {
            Singleton<GameManager>.Instance.collisionCnt += 1;
        }

        if (collision.collider.tag == "Bomb")
        {
            Clear(false);
        }

    }

    private void Clear(bool isGoal)
    {
        if (isClear)
            return;
        isClear = true;
        ClearDelegates();
        Singleton<GameManager>.Instance.OneBallDisapper(isGoal);
        Destroy(gameObject);
    }

    void Start()
    {

    }

    void CheckBallStatic()
    {
        // Both horizontal and vertical speed must be exactly zero, and the game must be in play.
        if(collisionObstacleTime > 0 && GetComponent<Rigidbody>().velocity.x == 0 && GetComponent<Rigidbody>().velocity.y == 0)
        {
            if (GameController.Instance.isPlay)
            {
                Clear(false);
            }
          
        }
    }

    void Update()
    {
        CheckBallStatic();

        // Physics.gravity is global, so this affects every rigidbody in the scene, not just this
        // ball.
        Physics.gravity = new Vector3(0, gravity, 0);


    }
}
