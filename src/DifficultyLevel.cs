/// <summary>
/// A difficulty enum holding only Normal; DifficultyType carries the four mission levels.
/// </summary>
public enum DifficultyLevel
{
    Normal
}
