using UnityEngine;

/// <summary>
/// The shop's store purchases. Prices with "$" are paid in the store; a hero changes only when the store
/// answers paid.
/// </summary>
public class ShopController : MonoBehaviour {

	public static string buy_linaPR = "3.99$";
	public static string buy_winPR = "3.99$";
	public static string max_priPR = "9.99$";
	public static string max_yurPR = "9.99$";
	public static string max_panPR = "9.99$";
	public static string max_droPR = "9.99$";
	public static string max_earPR = "9.99$";
	public static string max_winPR = "9.99$";
	public static string max_gorPR = "9.99$";
	public static string max_slaPR = "9.99$";

	// Unlocks hero 7.
	public static void BuyLina(){
		if (Store.Buy ("buy_lina")) {
			SaveLocalGame.arrTowerLevel[7] = 1;
		}
	}
	// Unlocks hero 5.
	public static void BuyWind(){
		if (Store.Buy ("buy_win")) {
			SaveLocalGame.arrTowerLevel[5] = 1;
		}
	}
	// Raises hero type to the top level 6.
	public static void BuyMax(int type){
		if (Store.Buy ("max_" + type)) {
			SaveLocalGame.arrTowerLevel[type] = 6;
		}
	}
}
