/*
 * Ball used by the guide scene: InitData counts a launch and throws it with the same impulse rule
 * as the main ball. Entering the basket trigger tells NewGuideScene it scored and destroys it. It
 * has no miss handling and no event subscriptions.
 */
using FrameWork;
using UnityEngine;

public class GuidBall : MonoBehaviour
{
    int gravity = -35;

    float force = 25f;

    Vector3 moveDir = Vector3.up;

    private int collisionTime;
    private int collisionObstacleTime;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Sets the global gravity every frame, as the other projectiles do.
        Physics.gravity = new Vector3(0, gravity, 0);



    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "LanKuang")
        {
            SingletonMonoBehaviour<NewGuideScene>.Instance.BallGoal();
            Destroy(gameObject);
        }
    }

    private float baseForce = 20;
    public void InitData(Vector3 dir, float percent)
    {
        Singleton<GameManager>.Instance.launchTime++;

        moveDir = dir;

        GetComponent<Rigidbody>().useGravity = true;
        GetComponent<Rigidbody>().AddForce(moveDir * (percent * force + baseForce), ForceMode.Impulse);
    }
}
