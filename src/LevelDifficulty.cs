/// <summary>
/// Difficulty chosen in the menu; INFINITE repeats the level's waves without end.
/// </summary>
public enum LevelDifficulty
{
	CASUAL,
	NORMAL,
	HARDCORE,
	INFINITE
}
