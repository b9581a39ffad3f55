/*
 * Builds and drives the scene the tests play in. Reset reloads a test level and clears the static
 * game state that would otherwise carry over between tests, which is also why the assembly
 * attribute here turns off parallel test runs. Make attaches a component to a fresh object, and
 * Manager, Path, EnemyPrefab and Enemy build on it to make a game manager, tagged waypoint paths
 * and live enemies. Run advances the clock in fixed 0.02 second frames.
 */
using System.Collections.Generic;
using UnityEngine;

// The scene a test plays in: built afresh for each test, as the start builds it.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

static class World {
	public static void Reset () {
		Application.LoadLevel("Test");
		GamePlayManager.isGameOver = false;
		GamePlayManager.arrEnemies.Clear();
		GamePlayManager.golds = 0;
		GamePlayManager.timeIncrease = false;
		SelectMapController.isHard = false;
		SelectMapController.levelUnlock = SelectMapController.levelUnlockHard = 0;
		Store.AnswerPaid(false);
	}

	public static void Run (float seconds) {
		// Runs seconds × 50 frames, rounded to a whole number, so 0.02 runs one frame and 1 runs
		// fifty.
		for (int i = 0; i < Mathf.RoundToInt(seconds * 50); i++) Application.RunFrame(0.02f);
	}

	/// <summary>
	/// Creates a new object with the given name, tag and prefab flag and returns the component
	/// added to it, so callers reach the object through its gameObject.
	/// </summary>
	public static T Make<T> (string name, string tag = "Untagged", bool prefab = false) where T : Component, new() {
		return new GameObject(name, tag, prefab).AddComponent<T>();
	}

	/// <summary>
	/// Makes a manager tagged Manager with the given map type and health, a timeKill of 5, and a
	/// prefab TimeIncreament popup whose label is a text mesh on the popup itself.
	/// </summary>
	public static GamePlayManager Manager (string type, int health) {
		GamePlayManager manager = Make<GamePlayManager>("Manager", "Manager");
		manager.map.Type = type;
		manager.health = health;
		manager.timeKill = 5;
		TimeIncreament popup = Make<TimeIncreament>("TimeIncreament", prefab: true);
		popup.timeLabel = popup.gameObject.AddComponent<tk2dTextMesh>();
		manager.timeIncreament = popup.gameObject;
		return manager;
	}

	/// <summary>
	/// xy holds x, y pairs, one waypoint per pair at z 0. The list returned is the one the Paths
	/// object holds, so the caller and the path share it.
	/// </summary>
	public static List<Transform> Path (string tag, params float[] xy) {
		Paths path = Make<Paths>(tag, tag);
		for (int i = 0; i < xy.Length; i += 2) {
			Transform waypoint = new GameObject("waypoint").transform;
			waypoint.position = new Vector3(xy[i], xy[i + 1], 0);
			path.pathArr.Add(waypoint);
		}
		return path.pathArr;
	}

	public static GameObject EnemyPrefab () {
		// Each call builds a fresh prefab: an Enemy tagged Enemy with animation, a collider, a
		// clipped sprite in its health field, a death effect, and a gold popup prefab with its own
		// label.
		Enemy enemy = Make<Enemy>("enemy", "Enemy", true);
		enemy.gameObject.AddComponent<SkeletonAnimation>();
		enemy.gameObject.AddComponent<Collider2D>();
		enemy.health = enemy.gameObject.AddComponent<tk2dClippedSprite>();
		enemy.effectDie = new GameObject("effectDie", prefab: true);
		GoldIncreament gold = Make<GoldIncreament>("GoldIncreament", prefab: true);
		gold.goldLabel = gold.gameObject.AddComponent<tk2dTextMesh>();
		enemy.GoldInceament = gold.gameObject;
		return enemy.gameObject;
	}

	// As EnemyEffectAppear.SinhQuai spawns one, then its first frame.
	public static Enemy Enemy (string id, List<Transform> path, float x, float y = 0) {
		// The clone is placed at x, y with z 0 and added to GamePlayManager.arrEnemies before its
		// first frame runs.
		Enemy enemy = ((GameObject)Object.Instantiate(EnemyPrefab(), new Vector3(x, y, 0), new Quaternion())).GetComponent<Enemy>();
		enemy.ID = id;
		enemy.posMove = path;
		GamePlayManager.arrEnemies.Add(enemy.gameObject);
		Application.RunFrame(0.02f);
		return enemy;
	}
}
