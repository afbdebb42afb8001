/*
 * Holds game-wide state behind a lazily created singleton: on first access with no instance, a
 * GameObject named GameManager is created with this component. Current level, volume, unlock and
 * no-ads flags live in PlayerPrefs and survive restarts, while level type, play count, start time
 * and hint count live only in memory. Update shows the object named Hint once ten minutes have
 * passed since Awake.
 */
using System;
using UnityEngine;
using System.Text;

public class GameManager : MonoBehaviour
{
    public const int MAX_LEVEL = 16;
    //提示
    GameObject hint;
    //单例化
    private static GameManager _instance;
    public static GameManager instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject go = new GameObject();
                go.name = "GameManager";
                _instance = go.AddComponent<GameManager>();
                return _instance;
            }
            return _instance;
        }
    }
    private void Awake()
    {

        StartTime = System.DateTime.Now;
        // Hint is looked up by name once, here, and Update uses it later.
        hint = GameObject.Find("Hint");
    }
    //当前关卡数
    public int CurrentLevel
    {
        get
        {
            return PlayerPrefs.GetInt("CurrentLevel",1);
        }
        set
        {
            PlayerPrefs.SetInt("CurrentLevel", value);
        }
    }
    //当前关卡类型
    private LevelType currentLevelType;
    public LevelType CurrentLevelType
    {
        get
        {
            return currentLevelType;
        }
        set
        {
            currentLevelType = value;
        }
    }

    //音量大小
    public float Volume
    {
        get
        {
            return PlayerPrefs.GetFloat("Volume", 1);
        }
        set
        {
            PlayerPrefs.SetFloat("Volume", value);
        }
    }
    //总游玩次数
    private int gameTime;
    public int GameTime
    {
        get
        {
            return gameTime;
        }
        set
        {
            gameTime = value;
        }
    }

    //开始游戏时间
    private DateTime startTime; 
    public DateTime StartTime
    {
        get
        {
            return startTime;
        }

        set
        {
            startTime = value;
        }
    }
    //是否解锁全部关卡
    public bool UnlockLevel
    {
        get
        {
            // Stored as the text from bool.ToString, "True" or "False"; with no saved key the
            // default "False" parses to false.
            return bool.Parse(PlayerPrefs.GetString("UnlockLevel", false.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("UnlockLevel", value.ToString());
        }
    }

    //是否永久去广告
    public bool NoAD
    {
        get
        {
            return bool.Parse(PlayerPrefs.GetString("NoAD", false.ToString()));
        }
        set
        {
            PlayerPrefs.SetString("NoAD", value.ToString());
        }
    }


    //提示次数
    private int hintTime;
    public int HintTime
    {
        get
        {
            return hintTime;
        }

        set
        {
            hintTime = value;
        }
    }
    //Update每一帧执行，只要超过10分钟就执行一次提示动作
    private void Update()
    {
        if ((DateTime.Now - StartTime).Minutes >= 10&&isHintShowing==false)
        {
            // Setting isHintShowing first stops this from firing again on the next frame.
            isHintShowing = true;
            HintTime += 1;//记录提示次数
            hint.GetComponent<Hint>().ShowHint();
        }
    }
    public bool isHintShowing;//提示是否播放中
}
