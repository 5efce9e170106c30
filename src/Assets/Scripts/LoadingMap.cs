/*
 * Builds the current level's obstacles and goal (lanKuang) objects under obstacleHolder from
 * GameManager's map data, and cuts obstacles apart when a bomb bursts. Awake registers the
 * singleton and subscribes to three GameManager events, which OnExitRoom removes again. Start
 * builds the map once; RefreshMapData empties obstacleList and lanKuangList, then rebuilds from
 * fresh data. On a burst, each tracked obstacle that overlaps the blast rectangle drops its
 * overlapped part as a falling obstacle, and what is left is shrunk in place, split into extra
 * obstacles, or destroyed. The lanKuang field holds the last goal created, which the goal
 * animation methods use.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class LoadingMap : MonoBehaviour {
    /// <summary>
    /// Returns the LoadingMap whose Awake ran last, or null before any Awake has run.
    /// </summary>
    public static LoadingMap Instance { get { return _instance; } }
    static LoadingMap _instance;
    void Awake()
    {
        // GameManager.Instance must already exist here, because the subscriptions below
        // dereference it.
        _instance = this;
        GameManager.Instance.refreshGameData += RefreshMapData;
        GameManager.Instance.enterExitRoom += OnExitRoom;
        GameManager.Instance.bombBurst += OnBombBrust;
    }
    /// <summary>
    /// Holds every obstacle made by CreateOneObstacle, including pieces split off by bursts.
    /// Falling obstacles are never added, so Clear and later bursts ignore them.
    /// </summary>
    List<GameObject> obstacleList = new List<GameObject>(50);
    /// <summary>
    /// Goal objects kept only so Clear can destroy them.
    /// </summary>
    List<GameObject> lanKuangList = new List<GameObject>(20);
    public GameObject obstacleHolder;
    public GameObject lanKuangPrefab;
    /// <summary>
    /// Indexed by ObstacleInfo.T, so every obstacle type in the map data must be a valid index
    /// here.
    /// </summary>
    public GameObject[] obstaclePrefabs;
    public GameObject fallingObstaclePrefab;
    /// <summary>
    /// This array and lanKuangSprs are indexed by AchievementManager's current ground index.
    /// </summary>
    public GameObject[] lanKuangAniPrefabs;
    public Sprite[] lanKuangSprs;
    /// <summary>
    /// Overwritten by each CreateOneLanKuang call, so with several goal points only the last one is
    /// referenced here.
    /// </summary>
    GameObject lanKuang;
    // Use this for initialization
    void Start () {
        RefreshMap();
    }
    /// <summary>
    /// Activates the stored goal and sets isGoal before calling GoalBall, so GoalBall already sees
    /// the flag as true.
    /// </summary>
    public void OnLanKuangAniCallback()
    {
        lanKuang.SetActive(true);
        GameManager.Instance.isGoal = true;
        GameManager.Instance.GoalBall();
    }
    void OnBombBrust(Vector2 bombPos,Vector2 bombSize)
    {
        // Iterates a copy because CheckBombBrustAffect adds split pieces to obstacleList and
        // removes destroyed items. Changing a List inside its own foreach throws, and the copy
        // also keeps pieces created by this burst from being hit a second time.
        List<GameObject> tmpObstacleList = new List<GameObject>(50);
        foreach(GameObject item in obstacleList)
        {
            tmpObstacleList.Add(item);
        }
        foreach (GameObject item in tmpObstacleList)
        {
            CheckBombBrustAffect(bombPos, bombSize, item);
        }
    }
    public void CreateLankuangAni()
    {
        // Exactly two BallMovePos points is the case where CreateOneLanKuang gave the goal an
        // AutoMove, so the goal is frozen where the animation is placed.
        if (GameManager.Instance.level.BallMovePos.Count == 2)
        {
            lanKuang.GetComponent<AutoMove>().isMove = false;
        }
        GameObject ani = Instantiate(lanKuangAniPrefabs[AchievementManager.Instance.GetCurGroundIdx()]);
        // The local position is set before SetParent with worldPositionStays false, so these x and
        // y values end up relative to obstacleHolder. The prefab's own z is kept.
        ani.transform.localPosition = new Vector3(lanKuang.transform.localPosition.x, lanKuang.transform.localPosition.y, ani.transform.localPosition.z);
        ani.transform.SetParent(obstacleHolder.transform, false);
    }
    /// <summary>
    /// The blast is the rectangle bombPos ± bombSize (half extents), and the obstacle is info.W by
    /// info.H centred on its local position. xDiff and yDiff become the overlap size on each axis.
    /// Example: bomb x 80, half width 50, obstacle x 0, W 100 gives xDiff = 50 + 50 − 80 = 20,
    /// which is the strip from 30 to 50.
    /// </summary>
    void CheckBombBrustAffect(Vector2 bombPos,Vector2 bombSize,GameObject item)
    {
        float xDiff = bombSize.x + item.GetComponent<ObstacleBox>().info.W / 2 - Mathf.Abs(item.transform.localPosition.x - bombPos.x);
        float yDiff = bombSize.y + item.GetComponent<ObstacleBox>().info.H / 2 - Mathf.Abs(item.transform.localPosition.y - bombPos.y);
        float oldW = item.GetComponent<ObstacleBox>().info.W;
        float oldH = item.GetComponent<ObstacleBox>().info.H;
        bool isHorizontal = item.GetComponent<ObstacleBox>().isHorizontal;
        ObstacleInfo oldInfo = item.GetComponent<ObstacleBox>().info;
        // The overlap can be no wider than the obstacle or than the blast's full width. When one
        // contains the other, it equals the smaller of the two.
        if (xDiff > oldW)
        {
            xDiff = oldW;
        }
        if (xDiff > bombSize.x * 2)
        {
            xDiff = bombSize.x * 2;
        }
        if (yDiff > oldH)
        {
            yDiff = oldH;
        }
        if (yDiff > bombSize.y * 2)
        {
            yDiff = bombSize.y * 2;
        }
        // Both overlaps must be positive for the rectangles to intersect. Otherwise the obstacle
        // is left untouched.
        if (xDiff > 0 && yDiff > 0)
        {
            int type = item.GetComponent<ObstacleBox>().info.T;
            float oldX = item.transform.localPosition.x;
            float oldY = item.transform.localPosition.y;
            // By default the cut ends at the blast's right or top edge. An obstacle lying left of
            // or below the bomb instead takes the cut from the blast's left or bottom edge. A cut
            // spanning the whole obstacle keeps its centre. In the example above, centerX = 80 −
            // 50 + 10 = 40.
            float centerX = bombPos.x + bombSize.x - xDiff / 2;
            float centerY = bombPos.y + bombSize.y - yDiff / 2;
            if (oldX < bombPos.x)
            {
                centerX = bombPos.x - bombSize.x + xDiff / 2;
            }
            if(xDiff>=oldW)
            {
                centerX = oldX;
            }
            if (oldY < bombPos.y)
            {
                centerY = bombPos.y - bombSize.y + yDiff / 2;
            }
            if (yDiff >= oldH)
            {
                centerY = oldY;
            }
            // The cut piece keeps the obstacle's type and move points, but its size is truncated
            // to whole units. It becomes the falling obstacle.
            ObstacleInfo info = new ObstacleInfo(centerX, centerY, (int)xDiff, (int)yDiff, type, oldInfo.movePoint1X, oldInfo.movePoint1Y, oldInfo.movePoint2X, oldInfo.movePoint2Y);
            CreateFallingObstacle(info, isHorizontal);
            // Y grows upward here (top = centre + H/2). The edges below decide which sides of the
            // obstacle the cut touches, and so which branch reshapes it.
            float cutLeft = centerX - xDiff / 2;
            float cutRight = centerX + xDiff / 2;
            float cutTop = centerY + yDiff / 2;
            float cutBottom = centerY - yDiff / 2;
            float left = oldX - oldW / 2;
            float right = oldX + oldW / 2;
            float top = oldY + oldH/ 2;
            float bottom = oldY - oldH / 2;
            Debug.Log(Tools.IsTwoFloatEqual(cutTop, top)+"==================tmp");
            // The cut removes a full-height strip from the left edge. The item shrinks to the
            // right remainder and its centre moves right by xDiff/2. Example: X 0, W 100, xDiff 20
            // gives X 10, W 80.
            if (Tools.IsTwoFloatEqual(cutLeft, left) && yDiff == oldH && xDiff != oldW)//爆炸中心 左侧
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX + xDiff / 2, oldY, (int)oldW - (int)xDiff, (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX + xDiff / 2, oldY, 0);
                return;
            }
            // Mirror case: a full-height strip is removed from the right edge, so the centre moves
            // left.
            if (Tools.IsTwoFloatEqual(cutRight, right) && yDiff == oldH && xDiff != oldW)
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX - xDiff / 2, oldY, (int)oldW - (int)xDiff, (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX - xDiff / 2, oldY, 0);
                return;
            }
            // A full-width strip is removed from the top, so the item shrinks and moves down by
            // yDiff/2.
            if (Tools.IsTwoFloatEqual(cutTop, top) && xDiff == oldW && yDiff != oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX, oldY -yDiff/2, (int)oldW, (int)oldH-(int)yDiff, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX, oldY - yDiff / 2, 0);
                return;
            }
            // A full-width strip is removed from the bottom, so the item moves up by yDiff/2.
            if (Tools.IsTwoFloatEqual(cutBottom, bottom) && xDiff == oldW && yDiff != oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX, oldY + yDiff / 2, (int)oldW, (int)oldH - (int)yDiff, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX, oldY + yDiff / 2, 0);
                return;
            }
            // A notch in the top edge. The item becomes the full-height part right of the cut, its
            // transform x working out to (right + cutRight)/2. tmp2 is the column under the cut,
            // and tmp3 is the full-height part left of it at (left + cutLeft)/2. New pieces get
            // isHorizontal from W > H in CreateOneObstacle, while the reused item keeps its old
            // flag.
            if (Tools.IsTwoFloatEqual(cutTop, top) && xDiff != oldW && yDiff != oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo((right+cutRight)/2,oldY + yDiff/2, (int)(right - cutRight), (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX + (xDiff+cutLeft-left)/2, oldY, 0);
                ObstacleInfo tmp2 = new ObstacleInfo(tmp.X-tmp.W/2-info.W/2, oldY - info.H/2,info.W,(int)oldH- info.H ,type,info.movePoint1X,info.movePoint1Y,info.movePoint2X,info.movePoint2Y);
                CreateOneObstacle(tmp2);
                int tmpWH = (int)(cutLeft-left);
                ObstacleInfo tmp3 = new ObstacleInfo(tmp.X - tmp2.W - tmp.W/2- tmpWH/2, oldY, tmpWH, (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp3);
                return;
            }
            // Same three-way split for a notch in the bottom edge, except that the column tmp2
            // sits above the cut.
            if (Tools.IsTwoFloatEqual(cutBottom, bottom) && xDiff != oldW && yDiff != oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo((right + cutRight) / 2, oldY + yDiff / 2, (int)(right - cutRight), (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX + (xDiff + cutLeft - left) / 2, oldY, 0);
                ObstacleInfo tmp2 = new ObstacleInfo(tmp.X - tmp.W / 2 - info.W / 2, oldY + info.H / 2, info.W, (int)oldH - info.H, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp2);
                int tmpWH = (int)(cutLeft - left);
                ObstacleInfo tmp3 = new ObstacleInfo(tmp.X - tmp2.W - tmp.W / 2 - tmpWH / 2, oldY, tmpWH, (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp3);
                return;
            }
            // A notch in the left edge. The item becomes the full-width band above the cut, tmp2
            // is the part beside the cut on its right, and tmp3 is the full-width band below. Each
            // piece's y is stacked from the previous piece's centre and height.
            if (Tools.IsTwoFloatEqual(cutLeft, left) && xDiff != oldW && yDiff != oldH)//爆炸中心 左侧
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX, top - (top - cutTop) / 2, (int)oldW, (int)(top - cutTop), type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX, top - (top - cutTop) / 2, 0);
                ObstacleInfo tmp2 = new ObstacleInfo(oldX + info.W / 2, tmp.Y - (tmp.H + info.H) / 2, (int)oldW - info.W, info.H, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp2);
                int tmpWH = (int)(cutBottom - bottom);
                ObstacleInfo tmp3 = new ObstacleInfo(oldX,tmp2.Y-(tmp2.H+tmpWH)/2,(int)oldW,tmpWH,type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp3);
                return;
            }
            // Mirror of the left-edge notch, with tmp2 to the left of the cut.
            if (Tools.IsTwoFloatEqual(cutRight, right) && xDiff != oldW && yDiff != oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX, top - (top - cutTop) / 2, (int)oldW, (int)(top - cutTop), type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX, top - (top - cutTop) / 2, 0);
                ObstacleInfo tmp2 = new ObstacleInfo(oldX - info.W / 2, tmp.Y - (tmp.H + info.H) / 2, (int)oldW - info.W, info.H, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp2);
                int tmpWH = (int)(cutBottom - bottom);
                ObstacleInfo tmp3 = new ObstacleInfo(oldX, tmp2.Y - (tmp2.H + tmpWH) / 2, (int)oldW, tmpWH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp3);
                return;
            }
            // With yDiff equal to oldH, centerY is oldY, so this is a full-height slice through
            // the middle. The item keeps the right part and tmp2 is the left part, centred at
            // cutLeft − tmpWH/2.
            if (Tools.IsTwoFloatEqual(cutBottom, bottom) && xDiff != oldW && yDiff == oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo((right + cutRight) / 2, oldY + yDiff / 2, (int)(right - cutRight), (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX + (xDiff + cutLeft - left) / 2, oldY, 0);
                int tmpWH = (int)(cutLeft - left);
                ObstacleInfo tmp2 = new ObstacleInfo(tmp.X-xDiff - tmp.W / 2 - tmpWH / 2, oldY, tmpWH, (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp2);
                return;
            }
            // Same split as the branch above, taken when the cut's top lies at least 0.0001 above
            // the obstacle's top.
            if (cutTop - top >= 0.0001 && xDiff != oldW && yDiff == oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo((right + cutRight) / 2, oldY + yDiff / 2, (int)(right - cutRight), (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX + (xDiff + cutLeft - left) / 2, oldY, 0);
                int tmpWH = (int)(cutLeft - left);
                ObstacleInfo tmp2 = new ObstacleInfo(tmp.X - xDiff - tmp.W / 2 - tmpWH / 2, oldY, tmpWH, (int)oldH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp2);
                return;
            }
            // A full-width slice through the middle, since the top and bottom cases were handled
            // above. The item keeps the upper part and tmp2 is the part below the cut.
            if(xDiff == oldW && yDiff != oldH)
            {
                ObstacleInfo tmp = new ObstacleInfo(oldX, top - (top - cutTop) / 2, (int)oldW, (int)(top - cutTop), type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                item.GetComponent<ObstacleBox>().InitData(tmp, isHorizontal);
                item.transform.localPosition = new Vector3(oldX, top - (top - cutTop) / 2, 0);
                int tmpWH = (int)(cutBottom - bottom);
                ObstacleInfo tmp2 = new ObstacleInfo(oldX, tmp.Y - yDiff - (tmp.H + tmpWH) / 2, (int)oldW, tmpWH, type, info.movePoint1X, info.movePoint1Y, info.movePoint2X, info.movePoint2Y);
                CreateOneObstacle(tmp2);
                return;
            }
            // Reached when no branch matched, for example when the cut covers the whole obstacle.
            // Only the falling piece remains. Destroy is deferred to the end of the frame, but the
            // list entry is removed at once.
            GameObject.Destroy(item);
            obstacleList.Remove(item);
        }
    }
    /// <summary>
    /// Falling pieces are parented to obstacleHolder but not tracked in obstacleList.
    /// </summary>
    void CreateFallingObstacle(ObstacleInfo info,bool isHorizontal)
    {
        GameObject obj = Instantiate(fallingObstaclePrefab);
        obj.GetComponent<FallingObstacle>().InitData(info, isHorizontal);
        obj.transform.SetParent(obstacleHolder.transform, false);
        obj.transform.localPosition = new Vector3(info.X, info.Y, 0);
    }
    /// <summary>
    /// Removes the three Awake subscriptions, so map refreshes and bursts stop reaching this
    /// object. Existing objects are not cleared.
    /// </summary>
    public void OnExitRoom()
    {
        GameManager.Instance.bombBurst -= OnBombBrust;
        GameManager.Instance.refreshGameData -= RefreshMapData;
        GameManager.Instance.enterExitRoom -= OnExitRoom;
    }
    public void Clear()
    {
        foreach (GameObject item in obstacleList)
        {
            // Unity's overloaded bool test skips entries whose objects were already destroyed
            // elsewhere.
            if (item)
            {
                GameObject.Destroy(item);
            }
        }
        obstacleList.Clear();

        foreach (GameObject item in lanKuangList)
        {
            if (item)
            {
                GameObject.Destroy(item);
            }
        }
        lanKuangList.Clear();
    }
    public void RefreshMapData()
    {
        // Clearing first keeps the rebuild from stacking new objects on top of the old ones.
        Clear();
        RefreshMap();
    }
    void RefreshMap()
    {
        // Obstacles are built before goals, then GameController is asked to create its show ball
        // and bomb.
        Level level = GameManager.Instance.GetCurMapData();
        RefreshObstacles(level.ObstaclesHolder);
        RefreshLanKuang(level.LanKuangPos);
        GameController.Instance.CreateShowBall();
        GameController.Instance.CreateShowBomb(false);
    }

    void CreateOneLanKuang(Point point)
    {
        // Nothing is created, and nothing is tracked, if obstacleHolder is unassigned or
        // destroyed.
        if(obstacleHolder)
        {
            lanKuang = Instantiate(lanKuangPrefab);
            lanKuang.transform.SetParent(obstacleHolder.transform, false);
            lanKuang.transform.localPosition = new Vector3(point.X, point.Y, 0);
            lanKuang.GetComponent<Image>().sprite = lanKuangSprs[AchievementManager.Instance.GetCurGroundIdx()];
            // This uses GameManager.Instance.level, not the Level that RefreshMap got from
            // GetCurMapData.
            if (GameManager.Instance.level.BallMovePos.Count == 2)
                lanKuang.AddComponent<AutoMove>().InitData(new Vector2(GameManager.Instance.level.BallMovePos[0].X, GameManager.Instance.level.BallMovePos[0].Y),new Vector2(GameManager.Instance.level.BallMovePos[1].X, GameManager.Instance.level.BallMovePos[1].Y));
            
            lanKuangList.Add(lanKuang);
        }
    }
    void RefreshLanKuang( List<Point>points)
    {
        foreach (Point item in points)
        {
            CreateOneLanKuang(item);
        }
    }

    void CreateOneObstacle(ObstacleInfo info)
    {
        if (obstacleHolder)
        {
            // The info's type picks the prefab. Every obstacle gets an AutoMove set up with the
            // info's two move points, and isHorizontal is true only when W exceeds H, so square
            // obstacles count as vertical.
            GameObject obj = Instantiate(obstaclePrefabs[info.T]);
            obj.GetComponent<ObstacleBox>().InitData(info,(info.W> info.H));
            obj.transform.SetParent(obstacleHolder.transform, false);
            obj.transform.localPosition = new Vector3(info.X, info.Y, 0);
            obj.AddComponent<AutoMove>().InitData(new Vector2(info.movePoint1X, info.movePoint1Y), new Vector2(info.movePoint2X, info.movePoint2Y));

            obstacleList.Add(obj);
        }
    }
    void RefreshObstacles(List<ObstacleInfo>infos)
    {
        // Obstacles are created in map-data order and appended to obstacleList in that order.
        foreach (ObstacleInfo item in infos)
        {
            CreateOneObstacle(item);
        }
    }
}
