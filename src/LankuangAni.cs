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

    // Update is called once per frame
    void Update()
    {
        
    }
}
