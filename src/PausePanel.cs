/*
 * Implements the in-game pause panel. When it opens it records the level being played. Last and
 * Next then let the player browse other levels by changing GameManager.CurrentLevel directly and
 * updating the title and stars to match. Continue reloads the game if the browsed level differs
 * from the recorded one. Close puts the recorded level back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class PausePanel : MonoBehaviour
{
    public Text levelNum;
    /// <summary>
    /// Snapshot of the level that was being played when the panel opened. Continue and Close
    /// compare against it or restore it.
    /// </summary>
    public int currentLevel;
    public GameObject starRoot;
    public GameObject star_1;
    public GameObject star_2;
    public GameObject star_3;
    public void ShowPause()
    {
        this.gameObject.transform.SetAsLastSibling();
        this.gameObject.SetActive(true);
        this.gameObject.GetComponent<CanvasGroup>().DOFade(1, 0.5f);
        currentLevel = GameManager.instance.CurrentLevel;
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
        InitStar();
    }

    public void Continue()
    {
        // If the player browsed to another level, the Game panel is closed and reopened,
        // presumably so that it loads the newly selected level. Otherwise play simply resumes.
        if (currentLevel != GameManager.instance.CurrentLevel)
        {
            UIManager.instance.Close<Game>();
            UIManager.instance.Open<Game>();
        }
        ClosePause();
    }
    public void Restart()
    {
        UIManager.instance.Close<Game>();
        UIManager.instance.Open<Game>();
        ClosePause();
    }

    public void BackToMain()
    {
        UIManager.instance.Open<Title>();
        UIManager.instance.Close<Game>();
        ClosePause();
    }

    public void Last()
    {
        if (GameManager.instance.CurrentLevel == 1) return;
        // Clamps an out-of-range level down to MAX_LEVEL before stepping back, so the result stays
        // within range. The check against 1 stops the level from going below 1.
        if(GameManager.instance.CurrentLevel>GameManager.MAX_LEVEL)
        {
            GameManager.instance.CurrentLevel = GameManager.MAX_LEVEL;
        }
        GameManager.instance.CurrentLevel--;
        InitStar();
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
    }

    public void Next()
    {
        if (GameManager.instance.CurrentLevel >=GameManager.MAX_LEVEL) return;
        // Without the unlock, browsing forward stops at level 3, which matches the three free
        // levels in LevelItem.
        if (!GameManager.instance.UnlockLevel&&GameManager.instance.CurrentLevel >= 3) return;
        GameManager.instance.CurrentLevel++;
        InitStar();
        levelNum.text = "第" + GameManager.instance.CurrentLevel + "关";
    }

    public void InitStar()
    {
        for(int i=0;i<3;i++)
        {
            starRoot.GetChild(i).SetActive(false);
        }
        // Stars are all or nothing: all three show when the pass key for this type and level
        // exists, and none show otherwise.
        if (PlayerPrefs.HasKey(GameManager.instance.CurrentLevelType.ToString() + "_" + GameManager.instance.CurrentLevel))
        {
            for (int i = 0; i < 3; i++)
            {
                starRoot.GetChild(i).SetActive(true);
            }
            StarAni();

        }
    }

    public void ClosePause()
    {
        this.gameObject.SetActive(false);
        this.gameObject.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void Close()
    {
        GameManager.instance.CurrentLevel = currentLevel;
        this.gameObject.SetActive(false);
        this.gameObject.GetComponent<CanvasGroup>().alpha = 0;
    }

    public void StarAni()
    {
        // Killing the existing tweens first stops a half-finished chain from a previous browse
        // from fighting the reset to zero scale.
        star_1.transform.DOKill();
        star_2.transform.DOKill();
        star_3.transform.DOKill();
        star_1.transform.localScale = Vector3.zero;
        star_2.transform.localScale = Vector3.zero;
        star_3.transform.localScale = Vector3.zero;
        // The stars pop in one after another, 0.3s each, so all three are in place after about
        // 0.9s.
        star_1.transform.DOScale(Vector3.one, 0.3f).SetDelay(0).OnComplete(()=> {
            star_2.transform.DOScale(Vector3.one, 0.3f).OnComplete(()=> {
                star_3.transform.DOScale(Vector3.one, 0.3f);
            });
        });
        
    }
}
