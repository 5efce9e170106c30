/*
 * Runs a thrown bomb that bursts on its first hit. Setup and launch match the ball: gravity stays
 * off until InitData gives one impulse, and the same GameManager events remove it without effect.
 * A collision with the basket, the floor or an obstacle calls Clear once. Clear unsubscribes,
 * hands its local position and blast size to GameController, plays a sound, spawns the burst
 * effect and destroys itself. Unlike the ball, it does not count a launch.
 */
using FrameWork;
using UnityEngine;

public class Bomb : MonoBehaviour
{
    int gravity = -35;

    float force = 25f;

    Vector3 moveDir = Vector3.up;

    public GameObject bombBrustPrefab;

    private int bombTime = 2;

    /// <summary>
    /// Blast area reported to GameController together with the bomb's local x and y.
    /// </summary>
    private Vector2 bombSize = new Vector2(120, 120);

    private float baseForce = 20;

    private bool isClear = false;

    void Awake()
    {
        GetComponent<Rigidbody>().useGravity = false;
        Singleton<GameManager>.Instance.playAgainDelegate += PlayAgainDelegate;
        Singleton<GameManager>.Instance.enterExitRoom += OnExitRoom;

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


    public void InitData(Vector3 dir , float percent)
    {
        moveDir = dir;

        GetComponent<Rigidbody>().useGravity = true;
        // Same impulse rule as the ball: percent * 25 + 20.
        GetComponent<Rigidbody>().AddForce(moveDir * (percent * force + baseForce), ForceMode.Impulse);
    }

    private void OnCollisionEnter(Collision collision)
    {
     
        // The three tags are checked separately and every hit goes through Clear, which runs only
        // once.
        if (collision.collider.tag == "LanKuang")
        {            
            Clear();
        }
        if (collision.collider.tag == "Buttom")
        {        
           Clear();         
        }

        if (collision.collider.tag == "Obstacle")
        {
            Clear();
        }
    }

    private void Clear()
    {
        // Guards against a second burst if several collisions arrive before destruction.
        if (isClear)
            return;
        isClear = true;
        ClearDelegates();
        GameController.Instance.OneBombDisapper(new Vector2(transform.localPosition.x, transform.localPosition.y), bombSize);
        Singleton<MusicMgr>.Instance.PlayEffect("Bomb");
        CreateBombAni();
        Destroy(gameObject);
    }

    void Start()
    {

    }


    void CreateBombAni()
    {
        GameObject bombAni = Instantiate(bombBrustPrefab);
        bombAni.transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, bombAni.transform.localPosition.z);
        // The prefab's localPosition is set first, and worldPositionStays false keeps those values
        // once it is parented, so the burst lands at the bomb's spot in the same parent.
        bombAni.transform.SetParent(transform.parent, false);
    }

    void Update()
    {
        Physics.gravity = new Vector3(0, gravity, 0);
    }
}
