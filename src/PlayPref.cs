/// <summary>
/// The state of play for this launch.
/// </summary>
public static class PlayPref {

	// Stop and Crash are the out-of-fuel and crashed states under the names the store and the
	// dialogs use.
	public enum GameStatus { PLAYING, Pause, OUT_OF_FUEL, FAILED, WON, Stop = OUT_OF_FUEL, Crash = FAILED }

	public static GameStatus gameState = GameStatus.PLAYING;
	public static bool isMenu;
}
