using UnityEngine;

/// <summary>
/// The map select screen's choices that the battle reads: hard mode and the highest unlocked levels.
/// </summary>
public class SelectMapController : MonoBehaviour {

	public static bool isHard;
	public static int levelUnlock;
	public static int levelUnlockHard;
}
