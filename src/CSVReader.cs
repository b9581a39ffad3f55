/*
 * Looks up one row of a comma-separated table in Resources by its first cell and copies the
 * numeric cells into an Enemy or a Tower; getMonterAction returns the row's second cell instead.
 * getMonter and getHero need the ID to exist, because a missing ID gives a null row and value then
 * throws.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// Reads the data tables in Resources. Monster: ID,action,hp,speed,mushroom,gold,damage,resistance.
/// Hero: ID,atkPower,normalAtk,atkRange,AtkPerLevel,SkillPerLevel,RangePerLevel.
/// </summary>
public class CSVReader {

	static string[] getRow(string table, string id){
		// The first line whose first cell equals id wins. Trim strips a trailing '\r' before the
		// split, so the last cell still parses when the file has Windows line ends.
		foreach (string line in Resources.Load<TextAsset> (table).text.Split ('\n')) {
			string[] cells = line.Trim ().Split (',');
			if (cells[0] == id) {
				return cells;
			}
		}
		return null;
	}
	static float value(string[] row, int index){
		// The invariant culture makes "0.5" parse the same way whatever the machine's locale is.
		return float.Parse (row[index], CultureInfo.InvariantCulture);
	}
	public static void getMonter(string id, Enemy enemy){
		string[] row = getRow ("Monster", id);
		enemy.hp = value (row, 2);
		enemy.speed = value (row, 3);
		enemy.mushroom = value (row, 4);
		enemy.gold = value (row, 5);
		enemy.damage = value (row, 6);
		enemy.resistance = value (row, 7);
	}
	// An unknown ID has no action.
	public static string getMonterAction(string id){
		string[] row = getRow ("Monster", id);
		return row == null ? null : row[1];
	}
	public static void getHero(string id, Tower tower){
		string[] row = getRow ("Hero", id);
		tower.atkPower = value (row, 1);
		tower.normalAtk = value (row, 2);
		tower.atkRange = value (row, 3);
		tower.AtkPerLevel = value (row, 4);
		tower.SkillPerLevel = value (row, 5);
		tower.RangePerLevel = value (row, 6);
	}
}
