/// <summary>
/// Enumerates named pitch values; only one, for a break, is defined.
/// </summary>
public enum PITCHNAMES
{
    pitchForBreak
}
