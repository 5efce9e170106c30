using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using Xunit;

// The rules of a level's result, straight through the game's own GameManager (no scene needed).
[Collection("rules")]
public class GameRuleTests
{
    /// <summary>
    /// These tests drive shared singletons. The "rules" collection makes xUnit run these classes
    /// one after another, never at once.
    /// </summary>
    readonly GameManager game = GameManager.Instance;

    public GameRuleTests()
    {
        Singleton<PlazaManager>.Instance.GetMapData();
        Singleton<PlazaManager>.Instance.curMapIdx = 0;
        // The list holds one open level with no result yet (-1), so level 0's stars can be read
        // after a goal.
        PersonInfoManager.Instance.gameInfo = new PersonGameInfo(0, new List<int> { -1 }, 0, 0, 0, 0, 0);
        PersonInfoManager.Instance.achievementList = new AchievementList(new List<int> { 0, 100, 200 }, 0, 100, 200);
        game.level = new Level { Name = "1", CollisionTime = "3" };
        // A no-op here lets GoalBall finish without a scene.
        game.enterGameOver = () => { };
        // Each test starts from cleared counters. The tests below clear again between goals.
        game.ClearData();
    }

    void Goal(int launches, float seconds, int collisions)
    {
        game.launchTime = launches;
        game.usedTime = seconds;
        game.collisionCnt = collisions;
        game.GoalBall();
    }

    /// <summary>
    /// Example row: 1 launch, 4 s and 3 collisions (the level's CollisionTime) score 300, 3 stars
    /// and status 2.
    /// </summary>
    [Theory]
    [InlineData(1, 4, 3, 300, 3, 2)]
    [InlineData(2, 10, 5, 200, 2, 1)]
    [InlineData(3, 20, 12, 30, 1, 1)]
    [InlineData(4, 40, 20, 0, 1, 1)]
    public void GoalScoresLaunchesTimeAndCollisionsIntoStars(int launches, float seconds, int collisions, int score, int stars, int status)
    {
        Goal(launches, seconds, collisions);

        Assert.Equal(score, game.totalScore);
        Assert.Equal(stars, game.starCnt);
        Assert.Equal(status, game.levelStatus);
        Assert.Equal(stars, PersonInfoManager.Instance.gameInfo.levelStarList[0]);
    }

    [Fact]
    public void ABetterResultIsKeptAndAWorseOneDoesNotLowerIt()
    {
        Goal(1, 4, 0);
        game.ClearData();
        // This result is worse: 1 star for the goal itself, while the stored 3 stays.
        Goal(3, 30, 9);

        Assert.Equal(1, game.starCnt);
        Assert.Equal(3, PersonInfoManager.Instance.gameInfo.levelStarList[0]);
    }

    [Fact]
    public void TheThirdMissLosesTheLevelWithNoStars()
    {
        Assert.False(game.CheckGameLoss());
        // Two misses are already counted, so this check is the third.
        game.failCnt = 2;

        Assert.True(game.CheckGameLoss());
        Assert.Equal(0, game.levelStatus);
        Assert.Equal(0, game.starCnt);
        Assert.Equal(0, PersonInfoManager.Instance.gameInfo.levelStarList[0]);
    }

    [Fact]
    public void GoalsAfterSixtySecondsOrAtEightSecondsWithEightCollisionsEarnTheirBalls()
    {
        var announced = new List<string>();
        AchievementManager.Instance.finishAchievement = announced.Add;

        Goal(1, 61, 0);
        game.ClearData();
        Goal(1, 8, 8);
        game.ClearData();
        // The same 8 s / 8 collision goal is repeated. Its achievement must be announced only
        // once.
        Goal(1, 8, 8);

        Assert.Contains(3, PersonInfoManager.Instance.achievementList.achievementList);
        Assert.Contains(4, PersonInfoManager.Instance.achievementList.achievementList);
        Assert.Equal(new[] { "恭喜解锁成就:地球", "恭喜解锁成就:学霸帽" }, announced);
    }

    [Fact]
    public void NumbersSplitIntoDigitsForTheSpriteDisplays()
    {
        Assert.Equal(new List<int> { 0 }, Tools.GetNumberListWithInt(0));
        Assert.Equal(new List<int> { 1, 2, 8, 0 }, Tools.GetNumberListWithInt(1280));
        // Numbers above 99999 show as five nines.
        Assert.Equal(new List<int> { 9, 9, 9, 9, 9 }, Tools.GetNumberListWithInt(123456));

        var images = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            images[i] = new GameObject("digit" + i);
            images[i].AddComponent<UnityEngine.UI.Image>();
        }
        Sprite[] sprites = new Sprite[10];
        for (int i = 0; i < 10; i++) sprites[i] = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
        // With the flag set, one digit on four images lights only the second image.
        Tools.ShowNumberWithSprs(Tools.GetNumberListWithInt(7), images, sprites, true);

        Assert.Equal(new[] { false, true, false, false }, System.Array.ConvertAll(images, g => g.activeSelf));
        Assert.Same(sprites[7], images[1].GetComponent<UnityEngine.UI.Image>().sprite);
    }
}
