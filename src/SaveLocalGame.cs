/// <summary>
/// The saved game: gold, gems and each hero's level (0 = not owned, 6 = max), indexed by hero type 0..7.
/// </summary>
public class SaveLocalGame {

	public static int _goldGame;
	public static int _gemGame;
	public static int[] arrTowerLevel = new int[8];
}
