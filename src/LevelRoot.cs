using UnityEngine;

/// <summary>
/// 存放每一关的数据类LevelInfo组成的JSon数组
/// </summary>
public class LevelRoot
{
    /// <summary>
    /// The field name is the JSON key, e.g. {"ShapeList":[...]}.
    /// </summary>
    public LevelInfo[] ShapeList;
}
