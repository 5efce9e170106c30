/*
 * Keeps session-wide plaza state and the level list. GetMapData loads the text assets Maps/1,
 * Maps/2 and so on from Resources, parsing each as JSON into a Level until a number is missing,
 * and sets mapCnt to the count. GetOneMapWithIdx serves those levels by zero-based index, so index
 * 0 is Maps/1. Other scripts show hints through showHintDelegate.
 */
using System.Collections.Generic;
using System.Globalization;
using FrameWork;
using SimpleJSON;
using UnityEngine;

public class PlazaManager : Singleton<PlazaManager>
{
    //当前关卡序号
    public int curMapIdx = 0;
    //关卡数量
    public int mapCnt = 0;
    //商城是否可以用RMB购买钻石
    public bool canBuyDiamond = true;
    //本次运行是否显示过公告
    public bool isShowAnnounce = false;
    public string version = "1.0.0";

    public delegate void ShowHintDelegate(string content, int hintType = 0, int goodType = -1);
    public ShowHintDelegate showHintDelegate;

    public delegate void RefreshAchievement();
    public RefreshAchievement refreshAchievement;

    private List<Level> levelList = new List<Level>(100);

    //从Resources/Maps读取关卡，直到没有下一关
    public void GetMapData()
    {
        levelList.Clear();
        TextAsset mapText = Resources.Load<TextAsset>("Maps/1");
        while (mapText != null)
        {
            levelList.Add(ParseLevel(JSONNode.Parse(mapText.text)));
            // The next file number is Count + 1: after Maps/1 and Maps/2 the list holds 2, so
            // Maps/3 is tried next. The first gap in the numbering ends the list.
            mapText = Resources.Load<TextAsset>("Maps/" + (levelList.Count + 1));
        }
        mapCnt = levelList.Count;
    }

    public Level GetOneMapWithIdx(int idx)
    {
        return levelList[idx];
    }

    private Level ParseLevel(JSONNode node)
    {
        Level level = new Level();
        level.Idx = int.Parse(node["Idx"]);
        level.Name = node["Name"];
        level.CollisionTime = node["CollisionTime"];
        level.LanKuangPos = ParsePoints(node["LanKuangPos"]);
        level.BallMovePos = ParsePoints(node["BallMovePos"]);
        JSONNode obstacles = node["ObstaclesHolder"];
        for (int i = 0; i < obstacles.Count; i++)
        {
            JSONNode o = obstacles[i];
            // Only X and Y may be fractional, and they are parsed with the invariant culture so a
            // dot is the decimal mark on every device; all other obstacle fields must be whole
            // numbers.
            level.ObstaclesHolder.Add(new ObstacleInfo(float.Parse(o["X"], CultureInfo.InvariantCulture), float.Parse(o["Y"], CultureInfo.InvariantCulture),
                int.Parse(o["W"]), int.Parse(o["H"]), int.Parse(o["T"]),
                int.Parse(o["movePoint1X"]), int.Parse(o["movePoint1Y"]), int.Parse(o["movePoint2X"]), int.Parse(o["movePoint2Y"])));
        }
        return level;
    }

    private List<Point> ParsePoints(JSONNode points)
    {
        List<Point> list = new List<Point>(2);
        // A missing points node gives an empty list.
        for (int i = 0; points != null && i < points.Count; i++)
        {
            list.Add(new Point(int.Parse(points[i]["X"]), int.Parse(points[i]["Y"])));
        }
        return list;
    }
}
