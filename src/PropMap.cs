using UnityEngine;

/// <summary>
/// A prop on the map, tagged "Props", that projectiles can break.
/// </summary>
public class PropMap : MonoBehaviour {

	public float hp;

	public void HurtDamage(float damage){
		hp -= damage;
		if (hp <= 0) {
			Destroy (this.gameObject);
		}
	}
}
