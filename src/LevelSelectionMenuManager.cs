/*
 * Shows one page of level buttons at a time, twelve levels per page, starting on the page that
 * holds the current level. Left and right navigation wrap around the pages and slide the new page
 * in with iTween. The coin label is refreshed every frame.
 */
using UnityEngine;

public class LevelSelectionMenuManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        RefreshStatus();
    }

    public GameObject[] panels;
    int currentPanel;

    public UILabel coinsLabel;

    private int levelsPerPanel = 12;

    public void RefreshStatus()
    {
        // Integer division maps levels to pages: levels 1-12 go to page 0 and level 13 to page 1.
        // There must be a panel for that index, or no page is shown.
        int panelNo = (UserPrefs.currentLevel - 1) / levelsPerPanel;
        currentPanel = panelNo;
        for (int i = 0; i < panels.Length; i++)
        {
            if (i == panelNo)
            {
                panels[i].SetActive(true);
            }
            else
            {
                panels[i].SetActive(false);
            }
        }
    }

    public UIScrollView dragPanel;

    // Update is called once per frame
    void Update()
    {
        coinsLabel.text = UserPrefs.totalCoins.ToString();
    }

    public void Back()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
        SingeltonBase<MenuManager>.Instance.SwitchPreviousMenu();
    }

    public void Shop()
    {
        Resources.UnloadUnusedAssets();
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
    }

    public void UnlockAllLevels()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.UNLOCKALLLEVELS);
    }

    // panel navigation
    public void LeftPanel()
    {
        panels[currentPanel].SetActive(false);
        // Wraps from the first page to the last.
        currentPanel = (currentPanel == 0) ? panels.Length - 1 : currentPanel - 1;
        panels[currentPanel].SetActive(true);
        // Resets the page to its resting position, then MoveFrom slides it in from x = -700 over
        // 1.3 seconds. RightPanel slides in from +700.
        panels[currentPanel].transform.localPosition = new Vector3(0, -47, 0);
        iTween.MoveFrom(panels[currentPanel], iTween.Hash("x", -700, "time", 1.3f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
    }

    public void RightPanel()
    {
        panels[currentPanel].SetActive(false);
        currentPanel = (currentPanel == panels.Length - 1) ? 0 : currentPanel + 1;
        panels[currentPanel].SetActive(true);
        panels[currentPanel].transform.localPosition = new Vector3(0, -47, 0);
        iTween.MoveFrom(panels[currentPanel], iTween.Hash("x", 700, "time", 1.3f, "isLocal", true, "easeType", iTween.EaseType.easeOutCubic));
    }
}
