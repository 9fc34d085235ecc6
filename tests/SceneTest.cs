/*
 * Shared base for the scene tests that resets static settings and captures console output for each
 * test. Tests run one at a time because UserPrefs, Time, AudioListener and Console are shared
 * statics.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Gives each test a new player's settings and captures what the stand-ins report.
/// </summary>
public abstract class SceneTest
{
    readonly StringWriter log = new StringWriter();

    protected SceneTest()
    {
        // xUnit builds a new instance for each test, so each Log holds only that test's output.
        Console.SetOut(log);
        UserPrefs.currentLevel = 1;
        UserPrefs.currentEpisode = 1;
        UserPrefs.unlockLevelsArrays[0] = 1;
        UserPrefs.totalCoins = 0;
        UserPrefs.accelerometerFactor = 2;
        UserPrefs.isSound = true;
        UserPrefs.isTutorialShown = true;
        Time.timeScale = 1;
        AudioListener.volume = 1;
        Advertisement.videoReady = true;
    }

    protected string Log { get { return log.ToString(); } }

    protected static int Count(string text, string part)
    {
        // Split gives one more piece than there are matches: "a x a" split on "a" gives three
        // pieces, so the count is two.
        return text.Split(part).Length - 1;
    }

    protected static GameManager.GameState State()
    {
        return SingeltonBase<GameManager>.Instance.GetCurrentGameState();
    }
}
