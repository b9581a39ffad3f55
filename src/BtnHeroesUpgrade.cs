using UnityEngine;

/// <summary>
/// On each hero button of the upgrade screen: the hero type 0..7 it selects.
/// </summary>
public class BtnHeroesUpgrade : MonoBehaviour {

	public int type;
}
