/*
 * Animation event relay that tells AnimationController the launch animation ended.
 */
using FrameWork;
using UnityEngine;

public class LaunchAni : MonoBehaviour
{
    public void LaunchAniEnd()
    {
        SingletonMonoBehaviour<AnimationController>.Instance.LanunchAniEnd();
    }
}
