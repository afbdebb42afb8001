/*
 * Runs the level-select screen. Each time it is enabled it builds one button per level under
 * levelRoot, and each time it is disabled it destroys them again. The pay flow is handed a
 * callback that re-checks every button's lock state after a successful unlock.
 */
using UnityEngine;

public class Level : UISingleton<Level>
{
    public GameObject levelPrefab;
    public GameObject levelRoot;
    public GameObject payBtn;
    public GameObject pay;
    protected override void OnEnable()
    {
        base.OnEnable();
        TJAds.RemoveBanner(new TJAds.Param());
        InitLevel();
        // The second call overrides the first, so the pay button ends up hidden whatever the
        // unlock state is.
        payBtn.SetActive(!GameManager.instance.UnlockLevel);
        payBtn.SetActive(false);
    }
    void InitLevel()
    {
        // Children are named "1" to MAX_LEVEL in creation order. LevelItem turns that name back
        // into the level number when the button is clicked.
        for(int i=0;i<GameManager.MAX_LEVEL;i++)
        {
            GameObject go = Instantiate(levelPrefab, levelRoot.transform);
            go.SetActive(true);
            go.name = (i + 1).ToString();
        }
    }

    void ClearLevels()
    {
        for(int i=0;i<GameManager.MAX_LEVEL;i++)
        {
            Destroy(levelRoot.GetChild(i));
        }
    }
    public void Back()
    {
        UIManager.instance.Open<Title>();
        UIManager.instance.Close<Level>();
    }

    public void Pay()
    {
        pay.GetComponent<Pay>().ShowPay(()=> {
            payBtn.SetActive(!GameManager.instance.UnlockLevel);
            // Runs only after a successful purchase, so the buttons already on screen switch from
            // locked to open without rebuilding the list.
            for (int i=0;i< levelRoot.transform.childCount;i++)
            {
                levelRoot.GetChild(i).GetComponent<LevelItem>().Check();
            }
        });
    }
    protected override void OnDisable()
    {
        base.OnDisable();
        ClearLevels();
    }
}
