//广场加载的场景序号，0加载 1广场 2关卡游戏 3选关 4每日挑战 5新手引导
public enum EbasketballSceneType
{
    /// <summary>
    /// Values are scene build indices, as listed above; 0 and 1 are loaded by number elsewhere.
    /// </summary>
    Level = 3,
    Game = 4,
    Help = 5,
}
