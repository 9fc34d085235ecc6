/*
 * Holds the current GameState and plays the button-click sound through the SoundManager singleton;
 * the two-argument ChangeState plays the sound before recording the state.
 */
using UnityEngine;

/// <summary>
/// Records the game's state and plays the UI sounds that go with state changes.
/// </summary>
public class GameManager : SingeltonBase<GameManager>
{
    public enum GameState { GAMEPLAY, PAUSED, STORE, UNLOCKALLLEVELS, LOCKEDLEVELUNLOCK, LEVELNOTUNLOCKED, REPAIRONVIDEO, LEVELFAILED, LEVELCOMPLETE }
    public enum SoundState { BUTTONCLICKSOUND }

    /// <summary>
    /// Starts as GAMEPLAY, the enum's first value, until ChangeState sets it.
    /// </summary>
    GameState currentState;

    public void ChangeState(GameState state)
    {
        currentState = state;
    }

    public void ChangeState(SoundState sound)
    {
        if (sound == SoundState.BUTTONCLICKSOUND)
            SingeltonBase<SoundManager>.Instance.ButtonClick();
    }

    public void ChangeState(SoundState sound, GameState state)
    {
        ChangeState(sound);
        ChangeState(state);
    }

    public GameState GetCurrentGameState()
    {
        return currentState;
    }
}
