/*
 * Serializable level data: an asset holds one shape list per level, and each shape is described
 * entirely by string fields.
 */
using UnityEngine;

[System.Serializable]
public class Shape
{
    public string type;
    public string shape;
    public string shapeColor;
    public string size;
    public string dir;
    public string pos;
    public string ShowTime;
}

[System.Serializable]
public class LevelShapes
{
    public Shape[] shapes;
}

[CreateAssetMenu]
public class Levels : ScriptableObject
{
    public LevelShapes[] levels;
}
