/// <summary>
/// 关卡类型：三套关卡。ToString() builds the level file paths and the saved pass keys, e.g. "Level_1_5".
/// </summary>
public enum LevelType
{
    Level_1,
    Level_2,
    Level_3
}
