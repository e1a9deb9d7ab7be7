/// <summary>
/// Turn phases, plus the current player as one static slot.
/// </summary>
public class TurnManager
{
	public enum TurnPhases
	{
		Movement,
		Attack,
		Utility,
	}

	public static Player CurrentPlayer;
}
