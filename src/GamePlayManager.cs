using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lives on the object tagged "Manager". Keeps the level's lives and time, the living enemies and the
/// golds earned; Enemy reports lost lives and kills to it.
/// </summary>
public class GamePlayManager : MonoBehaviour {

	public static bool isGameOver;
	public static List<GameObject> arrEnemies = new List<GameObject>();
	public static int golds;
	// While true a kill adds no time.
	public static bool timeIncrease;

	public int health;
	public Map map = new Map();
	public float time;
	public int timeKill;
	public GameObject timeIncreament;

	public class Map {
		// "0": the path's end costs a life; "1": the path loops.
		public string Type;
	}

	// Called after a life is lost.
	public void Damage(){
		if (health <= 0) {
			isGameOver = true;
		}
	}
	// Called for a kill: adds timeKill seconds to the level's time and shows them as "+N".
	public void IncreaseTime(){
		time += timeKill;
		GameObject popup = (GameObject)Instantiate (timeIncreament, timeIncreament.transform.position, timeIncreament.transform.rotation);
		popup.GetComponent<TimeIncreament> ().time = timeKill;
	}
}
