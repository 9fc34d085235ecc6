/*
 * Records the car's local position and rotation in Start and restores them on Respawn, zeroing the
 * speed when asked. levelCompleted waits the given delay in a coroutine, then sets the shared
 * isLevelFinished flag, unlocks the next level of the first episode entry if the current level was
 * the highest unlocked, logs a completion event and switches the game state to LEVELCOMPLETE.
 */
using System.Collections;
using EVP;
using GameAnalyticsSDK;
using UnityEngine;

/// <summary>
/// On the player's car: puts it back where the level started it, and finishes the level once the
/// car is parked.
/// </summary>
public class WheelControllerGenericNew : MonoBehaviour
{
    public static bool isLevelFinished;
    Vector3 startPosition, startRotation;

    void Start()
    {
        isLevelFinished = false;
        startPosition = transform.localPosition;
        startRotation = transform.localEulerAngles;
    }

    public void Respawn(bool stop)
    {
        transform.localPosition = startPosition;
        transform.localEulerAngles = startRotation;
        if (stop)
            GetComponent<VehicleController>().speed = 0;
    }

    public void levelCompleted(float delay)
    {
        StartCoroutine(CompleteLevel(delay));
    }

    IEnumerator CompleteLevel(float delay)
    {
        yield return new WaitForSeconds(delay);
        isLevelFinished = true;
        // Replaying an older level unlocks nothing: with current 2 and highest 3 the entry stays
        // 3, while current 3 raises it to 4.
        if (UserPrefs.currentLevel == UserPrefs.unlockLevelsArrays[0])
            UserPrefs.unlockLevelsArrays[0]++;
        SingeltonBase<GAManager>.Instance.LogProgressionEvent(GAProgressionStatus.Complete, "LevelComplete", "Episode" + UserPrefs.currentEpisode, "Level" + UserPrefs.currentLevel, 0);
        SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.LEVELCOMPLETE);
    }
}
