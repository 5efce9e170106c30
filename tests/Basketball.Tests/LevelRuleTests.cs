/*
 * Calls PersonInfoManager and GameSettlementBox directly, without the host, and checks the star
 * list that holds one entry per open level, with -1 for an open level not yet scored. The
 * constructor runs before each test, loads the level data and swaps GameManager's and
 * PlazaManager's delegates for no-ops or for adding to hints. The shared collection keeps these
 * tests from running alongside ManagerRuleTests, which use the same singletons.
 */
using System.Collections.Generic;
using FrameWork;
using UnityEngine;
using Xunit;

// Opening levels and tiers: PersonInfoManager's rules and the result box's next-level button, in the game's own code.
[Collection("rules")]
public class LevelRuleTests
{
    readonly PersonInfoManager person = PersonInfoManager.Instance;
    readonly List<string> hints = new List<string>();

    public LevelRuleTests()
    {
        PlazaManager.Instance.GetMapData();
        person.refreshMapBtns = null;
        GameManager game = GameManager.Instance;
        game.showHintBox = (content, hintType, p) => hints.Add(content);
        game.refreshGameData = () => { };
        game.enterGameStart = () => { };
        game.playAgainDelegate = () => { };
        PlazaManager.Instance.showHintDelegate = (content, hintType, goodType) => hints.Add(content);
    }

    List<int> Stars(params int[] stars) => person.gameInfo.levelStarList = new List<int>(stars);

    [Fact]
    public void AStarOnTheLastOpenLevelOpensTheNextInsideItsTierOnly()
    {
        Stars(-1);
        person.ChangeLevelStar(0, 2);
        Assert.Equal(new List<int> { 2, -1 }, person.gameInfo.levelStarList);

        // Zero stars on the newly opened level are stored but open nothing further.
        person.ChangeLevelStar(1, 0);
        Assert.Equal(new List<int> { 2, 0 }, person.gameInfo.levelStarList);

        // A worse score on a level behind the last open one keeps the stored 3 and opens nothing.
        Stars(3, -1);
        person.ChangeLevelStar(0, 1);
        Assert.Equal(new List<int> { 3, -1 }, person.gameInfo.levelStarList);

        // Level 5 ends the first tier, so its stars add no sixth entry.
        Stars(3, 3, 3, 3, -1);
        person.ChangeLevelStar(4, 3);
        Assert.Equal(new List<int> { 3, 3, 3, 3, 3 }, person.gameInfo.levelStarList);
    }

    [Fact]
    public void UnlockingATierOpensItsFirstLevelUntilTheLastLevel()
    {
        Stars(2, 2, 2, 2, 2);
        person.UnlockStar();
        Assert.Equal(6, person.gameInfo.levelStarList.Count);

        // With all ten levels open, unlocking adds nothing.
        Stars(1, 1, 1, 1, 1, 1, 1, 1, 1, 1);
        person.UnlockStar();
        Assert.Equal(10, person.gameInfo.levelStarList.Count);
    }

    void NextLevel(int curMapIdx)
    {
        PlazaManager.Instance.curMapIdx = curMapIdx;
        new GameObject("GameSettlementBox").AddComponent<GameSettlementBox>().OnNextLevelBtn();
    }

    [Fact]
    public void TheNextLevelButtonNeedsTenStarsAtATiersEndAndStopsAtTheLastLevel()
    {
        Stars(3, 3, -1);
        NextLevel(1);
        Assert.Equal(2, PlazaManager.Instance.curMapIdx);

        // Nine stars in the first tier are one short of ten, so the button stays on level 5 with a
        // hint; ten stars move on and open level 6.
        Stars(2, 2, 2, 2, 1);
        NextLevel(4);
        Assert.Equal(4, PlazaManager.Instance.curMapIdx);

        Stars(2, 2, 2, 2, 2);
        NextLevel(4);
        Assert.Equal(5, PlazaManager.Instance.curMapIdx);
        Assert.Equal(new List<int> { 2, 2, 2, 2, 2, -1 }, person.gameInfo.levelStarList);

        Stars(3, 3, 3, 3, 3, 3, 3, 3, 3, 3);
        NextLevel(9);
        Assert.Equal(9, PlazaManager.Instance.curMapIdx);
        Assert.Equal(new[] { "请提高通关评价，解锁关卡", "当前是最后一关了" }, hints);
    }

    [Fact]
    public void ATierBoxOpensOnceForFiftyDiamonds()
    {
        person.boxArray = new List<int>();
        person.gameInfo.diamond = 0;

        person.OpenMapBox(5);
        person.OpenMapBox(5);

        Assert.Equal(50, person.gameInfo.diamond);
        Assert.Equal(new List<int> { 5 }, person.boxArray);
        Assert.Equal(new[] { "恭喜获得钻石 X50" }, hints);
    }
}
