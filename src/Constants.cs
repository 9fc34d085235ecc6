public static class Constants
{
    /// <summary>Seconds for each of the 36 levels, level 1 first: three panels of 12.</summary>
    public static float[] timePerLevel =
    {
        90, 90, 90, 100, 100, 100, 110, 110, 110, 120, 120, 120,
        130, 130, 130, 140, 140, 140, 150, 150, 150, 160, 160, 160,
        170, 170, 170, 180, 180, 180, 190, 190, 190, 200, 200, 200
    };
}
