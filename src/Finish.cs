/*
 * Runs the level-complete screen. Opening it marks the level as passed in PlayerPrefs, shows its
 * number and stars, sets the play and unlock buttons, plays a random praise clip and shows ads.
 * Last and Next let the player browse levels here by changing GameManager.CurrentLevel directly,
 * while overLevel remembers the level just finished, so NextLevel knows whether to advance or to
 * open the browsed level. Restart and NextLevel close this screen and reopen Game, which loads
 * whatever CurrentLevel then holds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class Finish : UISingleton<Finish>
{
    public Text levelNum;//当前关卡数的显示
    public GameObject star_1;//三个星星
    public GameObject star_2;
    public GameObject star_3;
    public GameObject playBtn;//关卡order<3，可以直接入关
    public GameObject unlockBtn;
    public GameObject playTip;
    public GameObject unlockTip;
    public GameObject pay;
    public int overLevel;//存放历史关卡
    public GameObject starRoot;//起始星星位置

    protected override void OnEnable()
    {
        base.OnEnable();
      
        GameManager.instance.GameTime += 1;

        #region 开启结算页面Ui相关的显示
        //保存当前关卡的状态
        PlayerPrefs.SetInt(GameManager.instance.CurrentLevelType.ToString() + "_" + GameManager.instance.CurrentLevel, 1);
        //重置星星
        InitStar();
        //显示关卡数
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
        //历史过关
        overLevel = GameManager.instance.CurrentLevel;
        //检查解锁功能
        CheckUnlock();
        //播放庆祝语音
        SoundManager.instance.PlaySound(GetRandomSound());
        //显示广告
        TJAds.ShowBanner(new TJAds.Param()
        {
            place = TJAds.Place.ShouYe,
        });
        if (GameManager.instance.NoAD == false)
            TJAds.ShowNormal(new TJAds.Param());
        #endregion
    }

    //随机调用赞美语音
    public string GetRandomSound()
    {
        string[] s = new string[] { "太厉害了", "太棒了", "真厉害", "真棒", "真聪明","耶" };
        return s[UnityEngine.Random.Range(0, s.Length)];//Range的上限不包含在内
    }

    //解锁关卡后开启关卡
    public void CheckUnlock()
    {
        if (GameManager.instance.UnlockLevel)
        {
            playBtn.SetActive(true);
            playTip.SetActive(true);
            unlockTip.SetActive(false);
            unlockBtn.SetActive(false);
        }
        else
        {
            //前两关一直可以玩
            if (GameManager.instance.CurrentLevel >= 3)
            {
                playBtn.SetActive(false);
                playTip.SetActive(false);
                unlockTip.SetActive(true);
                unlockBtn.SetActive(true);
            }
            else
            {
                playBtn.SetActive(true);
                playTip.SetActive(true);
                unlockTip.SetActive(false);
                unlockBtn.SetActive(false);
            }
        }
        playBtn.SetActive(true);
        playTip.SetActive(true);
        unlockTip.SetActive(false);
        unlockBtn.SetActive(false);
    }
    //下一关
    public void NextLevel()
    {
        // Advance only if the player has not browsed away: finish level 5, press Last to show 4,
        // and NextLevel plays 4 rather than 6.
        if (GameManager.instance.CurrentLevel == overLevel)
        {   //解锁后一直玩关卡，或者只能增加一关
            GameManager.instance.CurrentLevel +=1;
        }
        // Finishing level 16 pushes the stored CurrentLevel to 17 before going to the title, which
        // is why Restart and Last clamp to MAX_LEVEL.
        if (GameManager.instance.CurrentLevel>GameManager.MAX_LEVEL)
        {//当末尾超过16关时退出至游戏首页。
            BackToMain();
        return;
        }
        CheckUnlock();//非解锁关卡可进入否则就不行
        UIManager.instance.Close<Finish>();
        UIManager.instance.Open<Game>();
    }
    //重开
    public void Restart()
    {
        if (GameManager.instance.CurrentLevel > GameManager.MAX_LEVEL)
        {//当末尾超过16关时进入16关
            GameManager.instance.CurrentLevel = GameManager.MAX_LEVEL;
        }
        UIManager.instance.Close<Finish>();
        UIManager.instance.Open<Game>();
    }
    //退出
    public void BackToMain()
    {
        UIManager.instance.Close<Finish>();
        UIManager.instance.Open<Title>();
    }
    //上一关
    public void Last()
    {
        if (GameManager.instance.CurrentLevel == 1)
        {//第一关不能再往前了
            return;
        }
        else
        {
            if (GameManager.instance.CurrentLevel > GameManager.MAX_LEVEL)
            {//当末尾超过16关时降回16关再上一关
                GameManager.instance.CurrentLevel = GameManager.MAX_LEVEL;
            }
            // Starting from 17 this gives 16, then 15.
            GameManager.instance.CurrentLevel -= 1;
            CheckUnlock();
            //星星密度控制
            InitStar();
        }

        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
    }
    //下一关
    public void Next()
    {
        if (GameManager.instance.CurrentLevel >= GameManager.MAX_LEVEL)
        {//最后一关了不能点下一关
            return;
        }
        else if (GameManager.instance.UnlockLevel == false && GameManager.instance.CurrentLevel >= 3)
        {//用户未解锁
            return;
        }
        GameManager.instance.CurrentLevel += 1;
        CheckUnlock();
        InitStar();
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
    }

    //支付
    public void Pay()
    {
        // The callback reruns CheckUnlock after the pay flow reports back.
        pay.GetComponent<Pay>().ShowPay(() => { 
        CheckUnlock();
        });
    }

    //星星Ani结算页面星星从小到大
    public void StarAni()
    {
        // Killing running scale tweens first keeps chains from overlapping when Last or Next call
        // InitStar again quickly.
        star_1.transform.DOKill();
        star_2.transform.DOKill();
        star_3.transform.DOKill();
        star_1.transform.localScale = Vector3.zero;
        star_2.transform.localScale = Vector3.zero;
        star_3.transform.localScale = Vector3.zero;
        // Stars pop in one after another: the first after 0.5 seconds, each growing for 0.3
        // seconds.
        star_1.transform.DOScale(Vector3.one, 0.3f).SetDelay(0.5f).OnComplete(()=> {
           star_2.transform.DOScale(Vector3.one, 0.3f).OnComplete(()=> {

               star_3.transform.DOScale(Vector3.one, 0.3f);
    });
        });
    }
    //初始化星星
    public void InitStar()
    {
        for (int i = 0; i < 3; i++)
            starRoot.GetChild(i).SetActive(false);
      
        // A passed level shows all three stars and any other shows none; there is no partial
        // rating.
        if (PlayerPrefs.HasKey(GameManager.instance.CurrentLevelType.ToString() + "_" + GameManager.instance.CurrentLevel))
        { 
            for (int i = 0; i < 3; i++)
            starRoot.GetChild(i).SetActive(true);//设置显示满满三颗星

            StarAni();
        } 
    }


}
