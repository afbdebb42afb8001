/*
 * Shows a play-time reminder panel by fading it in and bringing it to the front. Closing it hides
 * it and restarts the play-time clock.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class Hint : MonoBehaviour {
    public Text tip;
    public void ShowHint()
    {
        Debug.Log(GameManager.instance.HintTime);
        this.gameObject.SetActive(true);
        // The minutes shown are HintTime times ten, so a HintTime of 3 reads as 30 minutes.
        tip.text = "已经游玩了" + GameManager.instance.HintTime * 10 + "分钟了，\n要注意保护宝宝的眼睛哦！";
        this.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        this.transform.SetAsLastSibling();
    }

    public void Close()
    {
        // Resetting StartTime here means the next reminder is timed from when this one was
        // dismissed.
        GameManager.instance.StartTime = System.DateTime.Now;
        this.GetComponent<CanvasGroup>().alpha = 0;
        GameManager.instance.isHintShowing = false;
        this.transform.SetAsFirstSibling();
    }
}
