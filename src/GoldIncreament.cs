/*
 * Shows the gold amount as a "+N" label and can remove itself.
 */
using UnityEngine;

public class GoldIncreament : MonoBehaviour {

	public int gold;
	public tk2dTextMesh goldLabel;

	void Start(){
		goldLabel.text = "+" + gold;
	}
	public void DesTroyThis(){
		Destroy (this.gameObject);
	}
}
