using EVP;
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// Runs the level around the player's car: failing and reviving it, the rain sound, the traffic
/// and the choice of car.
/// </summary>
public class VehicleManager : MonoBehaviour
{
    public AudioSource rainSound;
    /// <summary>The player's cars; the first is driven when the level starts.</summary>
    public GameObject[] vehicles;
    public VehicleController[] trafficCars;
    int currentVehicle;

    void Start()
    {
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.GAMEPLAY);
    }

    public void LevelFailed()
    {
        WheelControllerGenericNew.isLevelFinished = true;
        Hud().GetComponent<UIPanel>().alpha = 0;
        Time.timeScale = 0;
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GAProgressionStatus.Fail, "LevelFail", "Episode" + UserPrefs.currentEpisode, "Level" + UserPrefs.currentLevel, 0);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.LEVELFAILED);
    }

    public void MuteRainSound(bool mute)
    {
        rainSound.mute = mute;
    }

    public void RepairCar()
    {
        Hud().healthSprite.fillAmount = 1;
    }

    public void ReviveCar(bool repair)
    {
        WheelControllerGenericNew.isLevelFinished = false;
        if (repair)
            RepairCar();
    }

    public void ReduceEnemySpeedForTutorial(bool reduce)
    {
        foreach (VehicleController car in trafficCars)
            car.maxSpeedForward = reduce ? car.maxSpeedForward / 2 : car.maxSpeedForward * 2;
    }

    /// <summary>Swaps the player's car for the next one, in its place, and hands it to the HUD.</summary>
    public void SelectNextVehicle()
    {
        GameObject current = vehicles[currentVehicle];
        currentVehicle = (currentVehicle + 1) % vehicles.Length;
        GameObject next = vehicles[currentVehicle];
        next.transform.localPosition = current.transform.localPosition;
        next.transform.localEulerAngles = current.transform.localEulerAngles;
        current.SetActive(false);
        next.SetActive(true);
        Hud().target = next.GetComponent<VehicleController>();
    }

    HUDMenuEventListner Hud()
    {
        return SingeltonBase<SubMenusManager>.Instance.hud;
    }
}
