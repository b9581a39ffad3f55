using UnityEngine;

/// <summary>
/// On each hero model of the upgrade screen.
/// </summary>
public class TouchHeroesUpgrade : MonoBehaviour {

	public string skin;

	public void ChangeSkin(){
		GetComponent<SkeletonAnimation> ().skeleton.SetSkin (skin);
	}
}
