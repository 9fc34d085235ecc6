using UnityEngine;

/// <summary>
/// Keeps the level's HUD, so the level's other classes can reach it.
/// </summary>
public class SubMenusManager : SingeltonBase<SubMenusManager>
{
    public HUDMenuEventListner hud;

    public void SetHud(GameObject hudObject)
    {
        hud = hudObject.GetComponent<HUDMenuEventListner>();
    }
}
