/// <summary>
/// The gameplay UI that GameController reports the level's end to; PlayUI sets itself here.
/// </summary>
public static class UIGameplay {
	public static IUIGameplay instance;
}

public interface IUIGameplay {
	void ShowEndGame (float pp);
	void ShowRestartGame (float pp, RestartReason reason);
}
