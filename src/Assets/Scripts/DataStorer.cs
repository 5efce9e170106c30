/*
 * Holds plain data records for the game: level layouts with hoop, obstacle and ball-path points,
 * the player's profile and stock, sign-in and daily-count records, mall items, achievements and
 * the player's unlocked and equipped achievements. Every class but Level has one constructor that
 * copies its arguments straight into fields. The list-holding records keep the caller's list
 * rather than a copy.
 */
using System.Collections.Generic;

/// <summary>
///     关卡数据类
/// </summary>
public class Level
{
    //关卡序号
    public int Idx;

    //关卡名称
    public string Name;

    //碰撞时间
    public string CollisionTime;

    //篮筐坐标
    public List<Point> LanKuangPos = new List<Point>();

    //障碍物数据
    public List<ObstacleInfo> ObstaclesHolder = new List<ObstacleInfo>();

    //小球移动坐标集合
    public List<Point> BallMovePos = new List<Point>();
}

/// <summary>
///     障碍物数据
/// </summary>
public class ObstacleInfo
{
    //位置
    public float X;
    /// <summary>
    /// Position is stored as float, while size and the two move points are whole numbers.
    /// </summary>
    public float Y;

    //宽高
    public int W;
    public int H;

    //障碍物类型
    public int T;

    //障碍物移动点1坐标
    public int movePoint1X;
    public int movePoint1Y;

    //障碍物移动点2坐标
    public int movePoint2X;
    public int movePoint2Y;

    public ObstacleInfo(float x, float y, int w, int h, int t, int movePoint1X, int movePoint1Y, int movePoint2X,
        int movePoint2Y)
    {
        X = x;
        Y = y;
        W = w;
        H = h;
        T = t;
        this.movePoint1X = movePoint1X;
        this.movePoint1Y = movePoint1Y;
        this.movePoint2X = movePoint2X;
        this.movePoint2Y = movePoint2Y;
    }
}

/// <summary>
///     角色信息类
/// </summary>
public class PersonInfo
{
    //昵称
    public string nickname = "无敌最俊朗2";
    //人物头像URL
    public string img = "";

    //用户id
    public string userid = "0002";
    //性别
    public int sex = 1;//1是男，2是女

    /// <summary>
    /// Parameter order is nickname, image URL, sex, then user id, unlike the field order; the field
    /// initial values are always overwritten here.
    /// </summary>
    public PersonInfo(string n, string i, int s,string id)
    {
        nickname = n;
        img = i;
        sex = s;
        userid = id;
    }
}

/// <summary>
/// Counts of the player's currency and items, plus the star rating reached on each level.
/// </summary>
public class PersonGameInfo
{
    //钻石数量
    public int diamond;
    //橡皮道具数量
    public int eraserItemCnt;
    //炸弹道具数量
    public int bombItemCnt;
    //计时道具数量
    public int timerItemCnt;
    //抽奖次数
    public int chouJiangCnt;
    //挑战资格次数
    public int tiaoZhanQuanCnt;
    //每一关通关的星级
    public List<int> levelStarList = new List<int>(100);

    /// <summary>
    /// levelStarList takes the caller's list reference and drops the preallocated 100-capacity
    /// list, so later edits through either reference are shared.
    /// </summary>
    public PersonGameInfo(int d, List<int> starList, int eraserCnt, int bombCnt, int timerCnt,int chouJiangCnt,int tiaoZhanQuanCnt)
    {
        diamond = d;
        levelStarList = starList;
        eraserItemCnt = eraserCnt;
        bombItemCnt = bombCnt;
        timerItemCnt = timerCnt;
        this.chouJiangCnt = chouJiangCnt;
        this.tiaoZhanQuanCnt = tiaoZhanQuanCnt;
    }
}

//签到信息
public class SignUpInfo
{
    //领取多少天了
    public int signDay;
    //领取的时间是第几天
    public int signDayOfYear;
    //领取的时间的年
    public int signUpYear = 2019;

    /// <summary>
    /// The second argument is the year and the third the day of the year; for example (3, y, 45)
    /// records three days signed, last on day 45 of year y.
    /// </summary>
    public SignUpInfo(int d, int y,int day)
    {
        signDay = d;
        signUpYear = y;
        signDayOfYear = day;
    }
}

//存档每天次数的数据
public class SaveCntInfo
{
    //次数
    public int cnt;
    //次数是多少天之内的
    public int signDay;
    //次数时间是哪一年
    public int signUpYear = 2019;

    /// <summary>
    /// As with SignUpInfo, the second argument is the year and the third goes to signDay.
    /// </summary>
    public SaveCntInfo(int cnt,int year,int day)
    {
        this.cnt = cnt;
        signUpYear = year;
        signDay = day;
    }
}

/// <summary>
/// One mall entry with its index, texts, diamond and RMB prices, and how many units it grants.
/// </summary>
public class MallItemInfo
{
    //道具序号
    public int itemIdx;
    //道具描述
    public string itemInfo = "";
    //道具名称
    public string itemName = "";
    //道具价格,钻石
    public int itemPriceDiamond;
    //道具的数量
    public int itemCnt;
    //道具价格,RMB
    public int itemPriceRMB;

    public MallItemInfo(int idx, string name,string info, int priceDiamond, int cnt, int rmb)
    {
        itemIdx = idx;
        itemInfo = info;
        itemName = name;
        itemPriceDiamond = priceDiamond;
        itemCnt = cnt;
        itemPriceRMB = rmb;
    }
}

/// <summary>
/// One achievement with its type, id, texts and the thresholds used to unlock it.
/// </summary>
public class AchievementItem
{
    //对应AchievementType，1皮肤，2小球，3星星
    public int achievementType;
    //主键Id
    public int achievementId;
    //解锁条件id
    public int unlockItemId;
    //使用次数
    public int useCnt;
    //游戏时间
    public int gameTime;
    //花费的钻石
    public int spendDiamond;
    //花费的RMB
    public int spendRMB;
    //广告时长
    public int adTime;
    //解锁所需学霸帽数量
    public int unlockBallCnt;
    //解锁所需那颗星星的数量
    public int unlockStarCnt;
    //图标解锁要求的碰撞时间
    public int collisionTime;
    //花费的钻石解锁
    public int costDiamond;
    //成就名称
    public string achievementName = "";
    //成就解锁条件
    public string unlockCondition = "";
    //成就描述
    public string achievementInfo = "";

    /// <summary>
    /// After the three strings the ints run unlockItemId, useCnt, gameTime, spendDiamond, spendRMB,
    /// costDiamond, adTime, unlockBallCnt, unlockStarCnt, collisionTime; costDiamond precedes
    /// adTime here, and since all are int a swapped argument still compiles.
    /// </summary>
    public AchievementItem(int achievementType, int achievementId, string achievementName,string unlockCondition, string achievementInfo,
        int unlockItemId, int useCnt, int gameTime, int spendDiamond,int spendRMB, int costDiamond, int adTime, int unlockBallCnt, int unlockStarCnt,int collisionTime)
    {
        this.achievementType = achievementType;
        this.achievementId = achievementId;
        this.achievementName = achievementName;
        this.unlockCondition = unlockCondition;
        this.achievementInfo = achievementInfo;
        this.unlockItemId = unlockItemId;
        this.useCnt = useCnt;
        this.gameTime = gameTime;
        this.spendDiamond = spendDiamond;
        this.spendRMB = spendRMB;
        this.costDiamond = costDiamond;
        this.adTime = adTime;
        this.unlockBallCnt = unlockBallCnt;
        this.unlockStarCnt = unlockStarCnt;
        this.collisionTime = collisionTime;
    }
}

public class AchievementList
{
    //正在使用的球id
    public int useBallId;
    //正在使用的星星id
    public int useStarId;
    //正在使用的皮肤id
    public int useGroundId;
    //解锁的成就列表
    public List<int> achievementList = new List<int>(100);

    /// <summary>
    /// As in PersonGameInfo, the unlocked id list is stored as the caller's own list.
    /// </summary>
    public AchievementList(List<int> achievementList, int useBallId, int useStarId, int useGroundId)
    {
        this.achievementList = achievementList;
        this.useBallId = useBallId;
        this.useStarId = useStarId;
        this.useGroundId = useGroundId;
    }
}

/// <summary>
///     坐标信息类
/// </summary>
public class Point
{
    //图片坐标
    public int X;
    public int Y;

    public Point(int x, int y)
    {
        X = x;
        Y = y;
    }
}
