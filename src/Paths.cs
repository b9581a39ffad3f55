using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The waypoints of one path, on the objects tagged "Path" to "Path8".
/// </summary>
public class Paths : MonoBehaviour {

	public List<Transform> pathArr = new List<Transform>();
}
