using System;
using UnityEngine;

/// <summary>
/// Plays the engine's part for a short session: picks levels in the menu, then plays the chosen
/// level with the pedal down, sounds the horn and parks.
/// </summary>
public static class Program
{
    static void Main()
    {
        UserPrefs.unlockLevelsArrays[0] = 3;
        Scenes.Menu();
        Engine.Frames(1);
        foreach (string level in new[] { "6", "4", "2" })
        {
            GameObject.Find(level).SendMessage("OnClick");
            Console.WriteLine("Picked level " + level + ": state " + SingeltonBase<GameManager>.Instance.GetCurrentGameState() + ", current level " + UserPrefs.currentLevel);
        }

        HUDMenuEventListner hud = Scenes.Level();
        Engine.Frames(1);
        Console.WriteLine("Level " + UserPrefs.currentLevel + " starts, timer " + hud.timerLabel.text);
        hud.LevelStartAnimationFinished();
        hud.OnClickSkipTutorial();
        hud.onPressAccelerateForward(true);
        Engine.Frames(150);
        Console.WriteLine("After 3 s with the pedal down: timer " + hud.timerLabel.text + ", speed " + hud.speedLabel.text);
        hud.onReleaseAccelerateForward();
        hud.onClickHorn();
        hud.onPressBrake(true);
        Engine.Frames(100);
        hud.OnParkingComplete();
        Engine.Frames(20);
        Console.WriteLine("Parked: speed " + hud.speedLabel.text + ", state " + SingeltonBase<GameManager>.Instance.GetCurrentGameState() + ", highest unlocked level " + UserPrefs.unlockLevelsArrays[0]);
    }
}
