/// <summary>
/// Mission difficulty; LoadInScenes.Difficulty 0..3 casts to it.
/// </summary>
public enum DifficultyType
{
    Easy,
    Normal,
    Hard,
    Veteran
}
