using UnityEngine;


/// <summary>
/// 简而言之：通过这个类来存放导入的json文件
/// -------
/// 定义自己想要存放的信息（该类是一个类别，可以产生很多个该类的实例化对象）
/// </summary>
public class LevelInfo
{

    /// <summary>
    /// All fields stay strings as in the JSON. They are parsed when items spawn, so bad values
    /// throw then.
    /// </summary>
    public string type;//图形类型，1、2

    public string shape;//图形形状

    public string shapeColor;//图形颜色，1-10

    public string size;//图形大小

    public string dir;//图形移动方向

    public string pos; //图形位置，x和y用逗号隔开

    public string showTime;//第多少步出现
}
