/*
 * Runs the title screen: it shows the banner ad, reflects the mute state, and routes the three
 * mode buttons to level select with the chosen LevelType. While enabled it repeats a
 * button-highlight animation every 5s. After the first full run, a one-time pointer appears. The
 * repetition is cancelled when the screen is disabled.
 */
using UnityEngine;
using DG.Tweening;

public class Title : UISingleton<Title> {
    public GameObject soundOn;
    public GameObject soundOff;
    public GameObject levelButton_1;
    public GameObject levelButton_2;
    public GameObject levelButton_3;
    public GameObject point;
    public GameObject payBtn;
    public GameObject pay;
    protected override void OnEnable()
    {
        base.OnEnable();
        CheckVolume();
        // The ad placement value is used exactly as written.
        TJAds.ShowBanner(new TJAds.Param() { place = (TJAds.Place)49 });
        payBtn.SetActive(!GameManager.instance.UnlockLevel);
        // This call overrides the one before it, so the pay button always starts hidden here.
        payBtn.SetActive(false);
        // Ani runs immediately and then every 5 seconds. One full run takes 0.5s of delay plus six
        // 0.2s steps, which is 1.7s, so runs never overlap.
        InvokeRepeating("Ani", 0, 5);
    }

    public void CheckVolume()
    {
        if(GameManager.instance.Volume==0)
        {
            soundOn.SetActive(false);
            soundOff.SetActive(true);
        }
        else
        {
            soundOn.SetActive(true);
            soundOff.SetActive(false);
        }
    }
    public void Level_1()
    {
        // The chosen LevelType becomes part of every pass key, so each mode keeps its own
        // progress.
        GameManager.instance.CurrentLevelType = LevelType.Level_1;
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Title>();
    }
    public void Level_2()
    {
        GameManager.instance.CurrentLevelType = LevelType.Level_2;
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Title>();
    }

    public void Level_3()
    {
        GameManager.instance.CurrentLevelType = LevelType.Level_3;
        UIManager.instance.Open<Level>();
        UIManager.instance.Close<Title>();
    }

    public void Sound()
    {
        // Toggles the sound: a volume of 0 means muted, so the button unmutes, and any other value
        // mutes. The icons are then refreshed from the new volume.
        if (GameManager.instance.Volume == 0)
        {
            SoundManager.instance.CancelMute();
        }
        else
        {
            SoundManager.instance.Mute();
        }
        CheckVolume();
    }

    public void Pay()
    {
        pay.GetComponent<Pay>().ShowPay(() => {
            payBtn.SetActive(!GameManager.instance.UnlockLevel);
        });
    }

    public void Ani()
    {
        // Killing earlier tweens ensures that a run does not stack on an unfinished one.
        levelButton_1.transform.DOKill();
        levelButton_2.transform.DOKill();
        levelButton_3.transform.DOKill();
        // The buttons pulse one after another to 1.3x and back, each step taking 0.2s, after a
        // 0.5s delay.
        levelButton_1.transform.DOScale(Vector3.one * 1.3f, 0.2f).SetDelay(0.5f).OnComplete(()=> {
            levelButton_1.transform.DOScale(Vector3.one, 0.2f).OnComplete(()=> {
                levelButton_2.transform.DOScale(Vector3.one * 1.3f, 0.2f).OnComplete(()=> {
                    levelButton_2.transform.DOScale(Vector3.one, 0.2f).OnComplete(() => {
                        levelButton_3.transform.DOScale(Vector3.one * 1.3f, 0.2f).OnComplete(() => {
                            levelButton_3.transform.DOScale(Vector3.one, 0.2f);
                            // The "FirstTitle" key ensures the pointer is shown only once per
                            // install, after the first time the three buttons have pulsed.
                            if(!PlayerPrefs.HasKey("FirstTitle"))
                            {
                                point.SetActive(true);
                                point.GetComponent<Point>().ShowAni();
                                PlayerPrefs.SetInt("FirstTitle", 1);
                            }
                        });
                    });
                });
            });
        });
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Stopping the repeat here keeps Ani from tweening the buttons while the title screen is
        // hidden.
        CancelInvoke("Ani");
        point.SetActive(false);
    }
}
