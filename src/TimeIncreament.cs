/*
 * Shows the time amount as a "+N" label and can remove itself.
 */
using UnityEngine;

public class TimeIncreament : MonoBehaviour {

	public int time;
	public tk2dTextMesh timeLabel;

	void Start(){
		timeLabel.text = "+" + time;
	}
	public void DesTroyThis(){
		Destroy (this.gameObject);
	}
}
