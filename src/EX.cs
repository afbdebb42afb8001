/*
 * Extension helpers that parse level text into numbers and vectors and reach the components and
 * child objects of a GameObject.
 */
using System;
using UnityEngine;
/// <summary>
/// 扩展方法：将字符串转化为int
/// </summary>
public  static  class EX
{
    public static int ToInt(this string str)
    {
        return Int32.Parse(str);
    }
    public static int ToInt(this char value)
    {
        return (Int32.Parse(value.ToString()));
    }
    //扩展方法，获取Getcomponent
    public static T GetScript<T>(this GameObject  obj)
    {
        return obj.GetComponent<T>();
    }
    /// <summary>
    /// 将字符串转换成vector2
    /// </summary>
    public static Vector2 ToVec2(this string str)
    {
        // Expects text like "2,1", which gives (2, 1); any parts after the second are ignored.
        string[] sArray = str.Split(',');
        return new Vector2(sArray[0].ToFloat(), sArray[1].ToFloat());
    }
    //获取子类
    public static GameObject GetChild(this GameObject obj,int i)
    {
        // Index i must be within the transform's child count.
        return obj.transform.GetChild(i).gameObject;
    }
    /// <summary>
    /// 将字符串转换为float
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public static float ToFloat(this string str)
    {
        return float.Parse(str);
    }
 

}
