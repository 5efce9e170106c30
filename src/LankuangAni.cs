/*
 * Spawns a ball inside the hoop object on Awake, and when the hoop animation's end event fires,
 * notifies LoadingMap and removes the hoop.
 */
using UnityEngine;

public class LankuangAni : MonoBehaviour
{
    public GameObject ballPrefab;

    void Awake()
    {
        CreateBall();
    }

    void CreateBall()
    {
        Debug.Log("===============CreateBall==========");
        GameObject ball = Instantiate(ballPrefab);
        ball.transform.SetParent(transform, false);
    }

    //篮筐动画结束的动画事件
    public void LanKuangAniEnd()
    {
        LoadingMap.Instance.OnLanKuangAniCallback();
        Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
