/*
 * Swings a pointer back and forth between two angles every frame and reports how far along that
 * sweep it is as a fraction.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class StrengthBar : MonoBehaviour
{
    public float curProgress = 15;

    public GameObject pointer;


    public bool isChallengeMode = false;

    private bool isChangeBar = true;

    /// <summary>
    /// Sweep speed in degrees per second, scaled by frame time.
    /// </summary>
    private float changeA = 65;

    private float dir = -1;

    private float startAngle = 18;

    private float endAngle = -93;



    // Start is called before the first frame update
    void Start()
    {
        // Challenge mode sweeps upward from -20 to 95 instead of downward from 18 to -93.
        if (isChallengeMode)
        {
            startAngle = -20;
            endAngle = 95;
            dir = 1;

        }
    }

    // Update is called once per frame
    void Update()
    {
        ChangeBar();
    }


    public float GetCurPercent()
    {
        float zongJu = -startAngle + endAngle;
        // In normal mode the span is -111, so 15 gives (15-18)/-111 ≈ 0.027 and -93 gives 1. In
        // challenge mode -20 gives 0 and 95 gives 1.
        return (curProgress - startAngle) / zongJu;
    }

    private void ChangeBar()
    {
        if (isChangeBar)
        {
            curProgress += Time.deltaTime * changeA * (dir);
      

            if (!isChallengeMode)
            {
                // An overshoot is clamped to the limit and the direction flips, which keeps the
                // pointer within range.
                if (curProgress < endAngle)
                {
                    curProgress = endAngle;
                    dir = 1;
                }
                else if (curProgress > startAngle)
                {
                    curProgress = startAngle;
                    dir = -1;
                }
            }
            else
            {
                if (curProgress > endAngle)
                {
                    curProgress = endAngle;
                    dir = -1;
                }
                else if (curProgress < startAngle)
                {
                    curProgress = startAngle;
                    dir = 1;
                }
            }
            

            


            pointer.transform.localRotation = Quaternion.Euler(0, 0, curProgress);
        }
    }
}
