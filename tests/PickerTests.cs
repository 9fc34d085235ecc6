/*
 * Opens the level picker scene with a chosen current level and highest unlocked level, then checks
 * the level buttons, the panels and the menu buttons. OpenPicker writes UserPrefs before loading
 * because the scene reads them on start, then runs one frame. Button finds a level's button by its
 * GameObject name, which is the level number.
 */
using UnityEngine;
using Xunit;

public class PickerTests : SceneTest
{
    LevelSelectionMenuManager OpenPicker(int currentLevel, int highestUnlocked)
    {
        UserPrefs.currentLevel = currentLevel;
        UserPrefs.unlockLevelsArrays[0] = highestUnlocked;
        LevelSelectionMenuManager picker = Scenes.Menu();
        Engine.Frames(1);
        return picker;
    }

    static LevelSelectionMenuListnerNew Button(int level)
    {
        return GameObject.Find(level.ToString()).GetComponent<LevelSelectionMenuListnerNew>();
    }

    [Fact]
    public void ButtonsShowLockedAndSelectedStatus()
    {
        OpenPicker(3, 5);
        // A level is locked when it is above the highest unlocked one, and only the current level
        // shows as selected.
        for (int level = 1; level <= 12; level++)
        {
            Assert.Equal(level > 5, Button(level).lockedSprite.activeSelf);
            Assert.Equal(level == 3, Button(level).SelectedSprite.activeSelf);
        }
    }

    [Fact]
    public void PickingAnUnlockedLevelMakesItCurrentAndShowsTheNextMenu()
    {
        OpenPicker(1, 5);
        // The episode is set to 2 so the test can see that picking a level sets it back to 1.
        UserPrefs.currentEpisode = 2;
        GameObject.Find("4").SendMessage("OnClick");
        Assert.Equal(4, UserPrefs.currentLevel);
        Assert.Equal(1, UserPrefs.currentEpisode);
        Assert.Contains("design event LevelSelectionMenu:Level4:Selected", Log);
        Assert.Contains("played click", Log);
        GameObject[] menus = SingeltonBase<MenuManager>.Instance.menus;
        // Picking a level hides the picker menu at index 1 and shows the menu at index 2.
        Assert.False(menus[1].activeSelf);
        Assert.True(menus[2].activeSelf);
    }

    [Fact]
    public void LockedLevelsGiveTheirStateAndKeepTheCurrentLevel()
    {
        OpenPicker(2, 5);
        // Level 6, one past the highest unlocked, gives the unlock offer state; level 8, further
        // out, gives the not unlocked state.
        GameObject.Find("6").SendMessage("OnClick");
        Assert.Equal(GameManager.GameState.LOCKEDLEVELUNLOCK, State());
        GameObject.Find("8").SendMessage("OnClick");
        Assert.Equal(GameManager.GameState.LEVELNOTUNLOCKED, State());
        // Both locked clicks still play a click sound.
        Assert.Equal(2, Count(Log, "played click"));
        Assert.Equal(2, UserPrefs.currentLevel);
    }

    [Fact]
    public void OpensOnThePanelOfTheCurrentLevelAndFollowsTheCoins()
    {
        UserPrefs.totalCoins = 250;
        // Level 13 opens the second of the three panels.
        LevelSelectionMenuManager picker = OpenPicker(13, 13);
        Assert.Equal(new[] { false, true, false }, System.Array.ConvertAll(picker.panels, p => p.activeSelf));
        Assert.Equal("250", picker.coinsLabel.text);
        // The coins label is refreshed every frame, not only at start.
        UserPrefs.totalCoins = 300;
        Engine.Frames(1);
        Assert.Equal("300", picker.coinsLabel.text);
    }

    [Fact]
    public void PanelArrowsWrapAndSlideTheNewPanelIn()
    {
        LevelSelectionMenuManager picker = OpenPicker(1, 1);
        // Left from the first panel wraps to the last, which starts 700 to the left and slides in
        // to (0, -47, 0) within 66 frames; right from the last wraps to the first, starting 700 to
        // the right.
        picker.LeftPanel();
        Assert.False(picker.panels[0].activeSelf);
        Assert.True(picker.panels[2].activeSelf);
        Assert.Equal(-700, picker.panels[2].transform.localPosition.x);
        Engine.Frames(30);
        Assert.InRange(picker.panels[2].transform.localPosition.x, -700, -1);
        Engine.Frames(36);
        Assert.Equal(new Vector3(0, -47, 0), picker.panels[2].transform.localPosition);

        picker.RightPanel();
        Assert.False(picker.panels[2].activeSelf);
        Assert.True(picker.panels[0].activeSelf);
        Assert.Equal(700, picker.panels[0].transform.localPosition.x);
        Engine.Frames(66);
        Assert.Equal(new Vector3(0, -47, 0), picker.panels[0].transform.localPosition);
    }

    [Fact]
    public void BackShopAndUnlockAllButtons()
    {
        LevelSelectionMenuManager picker = OpenPicker(1, 1);
        // Back returns to the menu at index 0 and hides the picker.
        picker.Back();
        Assert.True(SingeltonBase<MenuManager>.Instance.menus[0].activeSelf);
        Assert.False(picker.gameObject.activeSelf);
        picker.Shop();
        Assert.Equal(GameManager.GameState.STORE, State());
        Assert.Equal(2, Count(Log, "played click"));
        picker.UnlockAllLevels();
        Assert.Equal(GameManager.GameState.UNLOCKALLLEVELS, State());
    }
}
