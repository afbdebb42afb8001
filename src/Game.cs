/*
 * Runs one level on screen. Enabling sets ShowTime to 0, and the ShowTime setter calls SetLevel,
 * which spawns each entry of the level JSON whose showTime equals the current step; each match in
 * DragItem raises ShowTime to spawn the next step. When a step spawns nothing and the shape and
 * hole roots are both empty, the level is won. An idle timer pauses all moving items after 15
 * seconds and shows a guide from a matching shape to its hole, and a drag ends the pause.
 * Disabling destroys every spawned object.
 */
using UnityEngine;
using DG.Tweening;
using Newtonsoft.Json;

public class Game : UISingleton<Game>
{
    [Header("以下存放全部图形图片")]
    public Sprite[] circles;
    public Sprite[] triangles;
    public Sprite[] rectangle;
    public Sprite[] ovals;
    public Sprite[] squares;
    public Sprite[] pentagons;
    public Sprite[] circlesHole;
    public Sprite[] trianglesHole;
    public Sprite[] rectangleHole;
    public Sprite[] ovalsHole;
    public Sprite[] squaresHole;
    public Sprite[] pentagonsHole;
    [Tooltip("当前展示次数")]
    private int showTimes;

    [Tooltip("存放当前关卡图形集合")]
    public GameObject[] shapes;
    [Tooltip("图形预制件")]
    public GameObject shapePrefab;
    [Tooltip("根物体")]
    public GameObject shapeRoot;
    [Tooltip("根物体")]
    public GameObject holeRoot;
    [Tooltip("存放背景根物体")]
    public GameObject bgRoot;

    public GameObject guidePrefab;
    public GameObject guide;

    /// <summary>
    /// While true, the idle timer stands still and GetHintPos is allowed to run.
    /// </summary>
    public bool isMovePausing;//提示是否正在播放
    public float  timer;//计时

    public GameObject pausePanel;
    protected override void OnEnable()//物体激活时初始化本关
    {
        base.OnEnable();
        shapes = new GameObject[ReadLevel().Length];
        // Assigning ShowTime spawns the step-0 items before the level-1 pause below, so the pause
        // and the hint have items to act on.
        ShowTime = 0;
        timer =0;
        isMovePausing = false;
        if (GameManager.instance.CurrentLevel == 1)
        {
            PauseAllMove();
            GetHintPos();
        }
        TJAds.RemoveBanner(new TJAds.Param());
    }

    //用于外部其它类调用
    public  LevelInfo[] ReadLevel()
    {
        // Each call loads and deserializes the asset at Resources/LevelInfo/<type>/Level_<n>, e.g.
        // LevelInfo/Level_2/Level_5, and returns its ShapeList.
        return JsonConvert.DeserializeObject<LevelRoot>(
         Resources.Load<TextAsset>(  "LevelInfo/" +
         GameManager.instance.CurrentLevelType.ToString()
            + "/Level_" + GameManager.instance.CurrentLevel
             ).text).ShapeList;
    }
    //按照读取的JSon数据生成图形
    public void SetLevel()
    {
        // flag stays true only when no entry belongs to the current step.
        bool flag =true;
        for (int i = 0; i < ReadLevel().Length; i++)
        {
            //如果在第i步的时候
            if (ReadLevel()[i].showTime.ToInt() == ShowTime)
            {//更新flag
                flag = false;

                //生成预制件
                GameObject item =Instantiate(shapePrefab);

                // A type of "1" becomes a draggable shape under shapeRoot; any other value becomes
                // a hole under holeRoot.
                if (ReadLevel()[i].type.ToInt() == 1)
                {
                    item.transform.SetParent(shapeRoot.transform);
                    item.name = "Shape";
                    item.GetComponent<DragItem>().type = 1;
                }
                else
                {
                    item.transform.SetParent(holeRoot.transform);
                    item.name = "Hole";
                    item.GetComponent<DragItem>().type = 2;
                }
                SetItem(item, i);
            }
        }
        // Win trace: the last shape fits and moves to bgRoot, its hole is destroyed, and a second
        // later ShowTime rises to a step with no entries, so both roots are empty and Finish
        // opens.
        if (flag&&holeRoot.transform.childCount==0&&shapeRoot.transform.childCount==0)
        {
            Debug.Log("赢了");
            UIManager.instance.Open<Finish>();
            UIManager.instance.Close<Game>();//游戏完成后gameobject失活，不能再点击了
        }
    }

    //当GameObject活跃状态的时候，开始计时
    //只要timer大于15秒就执行一次提示动作
    private  void Update()
    {
        if (this.gameObject.activeSelf == true && !isMovePausing)
        {
            // The timer counts only while not paused; after a hint it stays paused until a drag
            // begins.
            timer +=Time.deltaTime;
        }
        if (timer>=15)
        {
            PauseAllMove();
            GetHintPos();
            timer = 0;
        }
    }

    //扫描当前场景，该执行一次
    public void GetHintPos()
    {
        if (isMovePausing == false)
        {
            return;
        }
        //如果不在提示中就执行一次
        GameObject shapeHint =null;
        GameObject holeHint =null;
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            for (int j = 0; j < holeRoot.transform.childCount; j++)
            {
                // Pairs match on shape and color only, and later pairs overwrite earlier ones, so
                // the hint uses the last matching pair found.
                if (shapeRoot.GetChild(i).GetComponent<DragItem>().shape == holeRoot.GetChild(j).GetComponent<DragItem>().shape
                    && shapeRoot.GetChild(i).GetComponent<DragItem>().shapeColor == holeRoot.GetChild(j).GetComponent<DragItem>().shapeColor) {
                    shapeHint = shapeRoot.GetChild(i);
                    holeHint = holeRoot.GetChild(j);
                }
            }
        }
        if (shapeHint != null)
            ShowHint(shapeHint, holeHint);//记录之后执行gameobject方法
    }

    //提示
    public void ShowHint(GameObject ori,GameObject end)
    {
        Debug.Log("ShowHint"+ori+"  "+end);
        guide = Instantiate(guidePrefab, transform);
        guide.transform.localPosition = ori.transform.localPosition;
        guide.GetComponent<Guide>().ShowAni(ori, end);
    }

    //核心方法：
    //暂停移动并设置游戏为暂停模式
    public  void PauseAllMove()
    {
        isMovePausing = true;
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            // Only moving items (dir not 0) have move tweens to pause.
            if (shapeRoot.GetChild(i).GetComponent<DragItem>().dir != 0)//如果不是0的话
            {
                shapeRoot.GetChild(i).GetComponent<DragItem>().PauseMove();
            }
        }
        for (int i = 0; i < holeRoot.transform.childCount; i++)
        {
            if (holeRoot.GetChild(i).GetComponent<DragItem>().dir != 0)
            {
                holeRoot.GetChild(i).GetComponent<DragItem>().PauseMove();
            }
        }
    }
    //继续移动
    public void GoOnAllMove()
    {
        isMovePausing = false;
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            if (shapeRoot.GetChild(i).GetComponent<DragItem>().dir != 0)
                shapeRoot.GetChild(i).GetComponent<DragItem>().GoOnMove();
        }
        for (int i = 0; i < holeRoot.transform.childCount; i++)
        {
            if (holeRoot.GetChild(i).GetComponent<DragItem>().dir != 0)
                holeRoot.GetChild(i).GetComponent<DragItem>().GoOnMove();
        }
    }
    //初始化图形
    public void SetItem(GameObject item, int index)
    {
        //对物体身上的脚本传递其形状和颜色
        item.GetComponent<DragItem>().shape = ReadLevel()[index].shape.ToInt();
        item.GetComponent<DragItem>().shapeColor = ReadLevel()[index].shapeColor.ToInt();

        //调整尺寸
        if (ReadLevel()[index].size.ToInt() == 1)
        {
            item.GetComponent<DragItem>().size = 1;
        }
        else if (ReadLevel()[index].size.ToInt() == 2)
        {
            item.GetComponent<DragItem>().size = 0.8f;
        }


        //调整移动方向
        if (ReadLevel()[index].dir == "X")
        {
            item.GetComponent<DragItem>().dir = 1;
        }
        else if (ReadLevel()[index].dir == "-X")
        {
            item.GetComponent<DragItem>().dir = -1;
        }
        else if (ReadLevel()[index].dir == "Y")
        {
            item.GetComponent<DragItem>().dir = 2;
        }
        else if (ReadLevel()[index].dir == "-Y")
        {
            item.GetComponent<DragItem>().dir = -2;
        }
        else if (ReadLevel()[index].dir == "0")
        {
            item.GetComponent<DragItem>().dir = 0;
        }

        //图形位置读取
        item.GetComponent<DragItem>().pos =ReadLevel()[index].pos.ToVec2();
        //图形时间读取
        item.GetComponent<DragItem>().ShowTime = ReadLevel()[index].showTime.ToInt();
        //将所有属性交付给GameObject初始化
        item.GetComponent<DragItem>().InitItem();
    }

    /// <summary>
    /// 属性
    /// </summary>
    public int ShowTime
    {
        get
        {
            return showTimes;
        }

        set
        {
            // Each assignment runs SetLevel, even when the value is unchanged.
            showTimes = value;
            SetLevel();//展示次数变化的时候生成下一批图形
        }
    }
    //清空所有创建的gameobject重新开始一批图形集合
    public void ClearRoot()
    {
        // Destroy takes effect at the end of the frame, so children stay counted while these loops
        // run.
        for (int i = 0; i < bgRoot.transform.childCount; i++)
        {
           Destroy(bgRoot.GetChild(i));
        }
        for (int i = 0; i < shapeRoot.transform.childCount; i++)
        {
            Destroy(shapeRoot.GetChild(i));
        }
        for (int i = 0; i < holeRoot.transform.childCount; i++)
        {
            Destroy(holeRoot.GetChild(i));
        }
    }
    //GameObject失活清除根集合
    protected override void OnDisable()
    {
        base.OnDisable();
        ClearRoot();
        Destroy(guide);
    }
}
