/*
 * Holds three string reward lists, each beside an int list named as percentages, plus string lists
 * for images and types; nothing here reads them, and Start and Update are empty.
 */
using System.Collections.Generic;
using UnityEngine;
public class Reward : MonoBehaviour{

	public List<string> reward1 = new List<string>();
	public List<string> reward2 = new List<string>();
	public List<string> reward3 = new List<string>();

	public List<int> percentReward1 = new List<int>();
	public List<int> percentReward2 = new List<int>();
	public List<int> percentReward3 = new List<int>();

	public List<string> imageReward = new List<string>();
	public List<string> type = new List<string>();

	void Start () {
	}
	void Update () {
	}
}
