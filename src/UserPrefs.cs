/// <summary>
/// The player's settings and progress. Starts with level 1 current and unlocked, sound on and the
/// tutorial not yet shown.
/// </summary>
public static class UserPrefs
{
    public static int currentLevel = 1, currentEpisode = 1;
    /// <summary>One entry per episode: the highest unlocked level. Entry 0 is episode 1.</summary>
    public static int[] unlockLevelsArrays = { 1 };
    public static int totalCoins;
    public static float levelTime;
    /// <summary>Steering source: 0 wheel, 1 tilt, 2 buttons.</summary>
    public static int accelerometerFactor;
    public static bool isSound = true, isTutorialShown;
    public static int PackagesPicked;
    /// <summary>One entry for each of the 10 hidden packages.</summary>
    public static bool[] hiddenPackagesPicked = new bool[10];
}
