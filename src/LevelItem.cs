/*
 * A single level button. It derives its number from its position among its siblings, and shows one
 * of three states: passed, open or locked.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LevelItem : MonoBehaviour {
    public GameObject locking;
    public GameObject pass;
    public Text levelNum;
    public GameObject point;
    private void OnEnable()
    {
        levelNum.text = (transform.GetSiblingIndex() + 1).ToString();
        // A listener is added on every enable. Because Level destroys and recreates the buttons
        // each time it opens, each instance normally gets one listener.
        GetComponent<Button>().onClick.AddListener(OpenLevel);
        Check();
    }

    public void Check()
    {
        // A level counts as passed when a PlayerPrefs key of the form "<LevelType>_<number>"
        // exists, for example "Level_1_4". PausePanel reads the same key.
        if (!PlayerPrefs.HasKey(GameManager.instance.CurrentLevelType.ToString() + "_" + (transform.GetSiblingIndex() + 1).ToString()))
        {
            // Sibling indices 0 to 2 are always open, so levels 1 to 3 are free and the rest need
            // UnlockLevel.
            if (GameManager.instance.UnlockLevel || transform.GetSiblingIndex() <= 2)
            {
                pass.SetActive(false);
                locking.SetActive(false);
            }
            else
            {
                locking.SetActive(true);
                pass.SetActive(false);
            }
        }
        else
        {
            pass.SetActive(true);
            locking.SetActive(false);
        }

        // The "FirstLevel" key makes the pointer animation appear only once per install, on the
        // first button.
        if(transform.GetSiblingIndex()==0&&!PlayerPrefs.HasKey("FirstLevel"))
        {
            point.SetActive(true);
            point.GetComponent<Point>().ShowAni();
            PlayerPrefs.SetInt("FirstLevel", 1);
        }
    }
    public void OpenLevel()
    {
        GameManager.instance.CurrentLevel = gameObject.name.ToInt();
        UIManager.instance.Open<Game>();
        UIManager.instance.Close<Level>();
    }

}
