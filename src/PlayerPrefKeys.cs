/// <summary>
/// Enumerates key names for two level numbers, a temporary level number and the high score.
/// </summary>
public enum PLAYERPREFKEYS
{
    LevelNumberForReporting,
    LevelNumberForMaterials,
    HighScore,
    TempLevelNum
}
