/*
 * Ball for the launch challenge, with weaker gravity and a smaller impulse than the main ball. Its
 * first floor hit is reported once to LaunchChallengeScene. It never destroys itself.
 */
using FrameWork;
using UnityEngine;

public class LaunchChallengeBall : MonoBehaviour
{
    int gravity = -25;

    /// <summary>
    /// Impulse is percent * 15 + 15; full power (percent 1) gives 30.
    /// </summary>
    float force = 15f;

    Vector3 moveDir = Vector3.up;

    private bool isSendOver = false;

    private float baseForce = 15;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Physics.gravity = new Vector3(0, gravity, 0);
    }


    private void OnCollisionEnter(Collision collision)
    {

        if (collision.collider.tag == "Buttom")
        {
            Singleton<MusicMgr>.Instance.PlayEffect("CollideButtom");
            // isSendOver makes the scene hear about the floor only once, however often the ball
            // bounces.
            if (!isSendOver)
            {
                SingletonMonoBehaviour<LaunchChallengeScene>.Instance.BallFallButtom();
                isSendOver = true;
            }
        
        }
    }

    public void InitData(Vector3 dir, float percent)
    {
        moveDir = dir;
    
        // Gravity is not enabled here, so the ball falls only if its Rigidbody already uses
        // gravity.
        GetComponent<Rigidbody>().AddForce(moveDir * (percent * force + baseForce), ForceMode.Impulse);
    }
}
