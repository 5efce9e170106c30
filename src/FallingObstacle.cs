/*
 * Skins and sizes a UI obstacle from obstacle data, then destroys it once it falls to the screen's
 * bottom edge.
 */
using FrameWork;
using UnityEngine;
using UnityEngine.UI;

public class FallingObstacle : MonoBehaviour
{

    public Sprite[] horizontalBlockSpr;
    public Sprite[] verticalBlockSpr;

    public void InitData(ObstacleInfo info, bool isHorizontal)
    {
        if (isHorizontal)
        {
            GetComponent<Image>().sprite = horizontalBlockSpr[Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        }
        else
        {
            GetComponent<Image>().sprite = verticalBlockSpr[Singleton<AchievementManager>.Instance.GetCurGroundIdx()];
        }



        GetComponent<RectTransform>().sizeDelta = new Vector2(info.W, info.H);
    }

    // Update is called once per frame
    void Update()
    {
       

        // Screen.height / 2 is integer division, so at a height of 1920 the block is destroyed at
        // local y -960 or below.
        if (transform.localPosition.y <= -Screen.height / 2)
        {
            Destroy(gameObject);
        }
    }
}
