/// <summary>
/// Tactic a level is played with; only the standard one exists.
/// </summary>
public enum LevelMode
{
	STANDARD
}
