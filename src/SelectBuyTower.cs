using UnityEngine;

public class SelectBuyTower : MonoBehaviour {

	public int type;

	// Use this for initialization
	void Start () {
		// Looks up the tower manager by object name, so the scene object must be named exactly
		// "TowerManager".
		this.gameObject.GetComponent<tk2dButton> ().targetObject = GameObject.Find ("TowerManager");
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
