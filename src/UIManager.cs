/// <summary>
/// One static game state; the tests need Battle for upgrade text.
/// </summary>
public class UIManager
{
	public enum GameState
	{
		MainMenu,
		Battle,
	}

	public static GameState CurrentState;
}
