using UnityEngine;

/// <summary>
/// Shows the menus one at a time, in the order of the menus array.
/// </summary>
public class MenuManager : SingeltonBase<MenuManager>
{
    public GameObject[] menus;
    int currentMenu;

    public void SwitchNextMenu()
    {
        ShowMenu(currentMenu + 1);
    }

    public void SwitchPreviousMenu()
    {
        ShowMenu(currentMenu - 1);
    }

    void ShowMenu(int menu)
    {
        menus[currentMenu].SetActive(false);
        currentMenu = menu;
        menus[currentMenu].SetActive(true);
    }
}
