/*
 * Handles one level button on the level-select screen. The button's GameObject name is parsed as
 * its level number and compared with the highest unlocked level in
 * UserPrefs.unlockLevelsArrays[0]. That comparison decides the lock icon and what a click does.
 */
using UnityEngine;

public class LevelSelectionMenuListnerNew : MonoBehaviour
{

    public GameObject[] Stars = new GameObject[3];
    public GameObject lockedSprite, SelectedSprite, starsBg;
    /// <summary>
    /// Static, so it holds the level last clicked on any button; each button's Start resets it to
    /// -1.
    /// </summary>
    public static int CurrentLevelClicked;

    // Use this for initialization
    void Start()
    {
        CurrentLevelClicked = -1;
        RefreshStatus();
        // The name must be a plain integer such as "7", or int.Parse throws.
        if (UserPrefs.currentLevel == int.Parse(gameObject.name))
        {
            SelectedSprite.SetActive(true);
        }
        else
        {
            SelectedSprite.SetActive(false);
        }
    }

    public void RefreshStatus()
    {
        // The lock icon is only hidden, never shown, so the scene's starting state has to be
        // locked.
        if (UserPrefs.unlockLevelsArrays[0] >= int.Parse(this.gameObject.name))
        {
            if (lockedSprite != null)
            {
                lockedSprite.SetActive(false);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnClick()
    {
        if (this.gameObject.CompareTag("btnLevel"))
        {
            CurrentLevelClicked = int.Parse(this.gameObject.name);
            if (UserPrefs.unlockLevelsArrays[0] >= int.Parse(this.gameObject.name))
            {
                UserPrefs.currentLevel = CurrentLevelClicked;
                UserPrefs.currentEpisode = 1;
                SingeltonBase<GAManager>.Instance.LogDesignEvent("LevelSelectionMenu:Level" + UserPrefs.currentLevel + ":Selected");
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND);
                SingeltonBase<MenuManager>.Instance.SwitchNextMenu();
            }
            else if (CurrentLevelClicked - 1 == UserPrefs.unlockLevelsArrays[0])
            {
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOCKEDLEVELUNLOCK);
            }
            else
            {
                SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LEVELNOTUNLOCKED);
            }
        }
    }

}
