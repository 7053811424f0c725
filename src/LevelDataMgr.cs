/// <summary> 数据管理类 </summary>
public class LevelDataMgr
{
    private static LevelDataMgr instance;
    /// <summary>
    /// Lazily creates a single shared instance.
    /// </summary>
    public static LevelDataMgr GetInstance()
    {
        if (instance == null)
        {
            instance = new LevelDataMgr();
        }
        return instance;
    }

    /// <summary> 添加到每10关为一个难度的分数 </summary>
    public int maxLvScore = 1500;

    public int GetLevelScore(int level)
    {
        // Returns 500 for every level; the level argument is not used.
        return 500;
    }
}
