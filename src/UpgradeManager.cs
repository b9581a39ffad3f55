/*
 * Drives a Unity hero upgrade screen. Picking a hero fills in names, lore, skill icons, stat rows,
 * price and level stars. Upgrading spends gold or gems, or passes real-money prices to
 * ShopController. All the per-hero arrays below are indexed by the same hero type, 0 to 7, and
 * typeLocal holds the selected one. SelectHero and UpgradeTower both rebuild the panel through
 * GetInforHero, which reads SaveLocalGame.arrTowerLevel. Update keeps the currency totals and two
 * shop-driven prices current every frame.
 */
using UnityEngine;

public class UpgradeManager : MonoBehaviour {

	public GameObject[] arrHeroes;
	public GameObject[] arrStars;
	
	public tk2dTextMesh[] txtCurent;
	public tk2dTextMesh[] txtUpgrade;
	public tk2dSprite[] txtSkill;
	public tk2dSprite iconPrice;
	public tk2dTextMesh txtPrice;
	
	public GameObject btnMax;
	

	public tk2dTextMesh txtPriceMoney;
	
	public tk2dTextMesh txtTotalGold;
	public tk2dTextMesh txtTotalGem;
	public tk2dTextMesh txtTotalName1;
	public tk2dTextMesh txtTotalName2;
	public tk2dTextMesh txtTotalLore;
	
	public GameObject Shop;
	
	/// <summary>
	/// Display name, second name and lore for each hero type, read by GetInforHero.
	/// </summary>
	string [] arrName1 = {"Priestess of the Moon","Juggernaut","Pandaren Brewmaster","Drow Ranger","Earthshaker","Windrunner","Gorgon","Slayer"};
	string [] arrName2 = {"Mirana Nightshade","Yurnero","Mangix","Traxex","Raigor Stonehoof","Alleria","Medusa","Lina Inverse"};
	string [] arrLore = {"Princess Mirana is a skilled huntress, hitting enemies with well timed Arrows and calling upon powerful Starstorms that strikes every opponent near her; cloaking her allies in a lunar shroud to escape certain death or pull off a surprise attack.",
		"Yurnero the feared Juggernaut attacks with a flurry of blades, spinning into enemies with Blade Fury and slicing his foes with a fierce Omnislash.",
		"Drunk and aggressive, Mangix the Brewmaster smashes the ground with Thunder Clap, intoxicates his enemies (while fighting intoxicated himself) and splits into three elements with unique abilities during his Primal Split.",
		"Traxex the Drow Ranger is a fierce archer, slowing targets with Frost Arrows and silencing dangerous ones in a gust of icy wind, while striking them for colossal damage.",
		"A real force of nature, Raigor Stonehoof delivers seismic Fissures that stun and isolate his foes. Never outgunned when outnumbered, Raigor's Echo Slam is known to obliterate legions of attackers at once.",
		"Lyralei the Windranger is fast and devastating, a master of arrows and quick on her feet, and like the wind itself she is both impossible to catch and to escape.",
		"Knowing that the only true beauty is power, the hideous Gorgon Medusa uses her mana pool as a shield, steals mana with her snakes and turns enemies into stone with a mere glance, then destroys all of her assailants at once.",
		"Cocky and volatile, Lina calls upon powerful flames to incinerate, scorches the earth with mighty pillars of fire, and blasts foes to ashes with torrid bolts of energy." };
	/// <summary>
	/// Index of the selected hero. It starts at 1, the hero that Start displays, and only
	/// SelectHero changes it.
	/// </summary>
	int typeLocal = 1;

	/// <summary>
	/// Only the first ID of each row is read; GetInforHero passes it to CSVReader.getHero to load
	/// the stats.
	/// </summary>
	public string[][] arrHeroesID = new string[][]{
		new string[]{"40041","40042","40043"},
		new string[]{"40011","40012","40013"},
		new string[]{"40081","40082","40083"},
		new string[]{"40021","40022","40023"},
		new string[]{"40031","40032","40034"},
		new string[]{"40071","40072","40073"},
		new string[]{"40061","40062","40063"},
		new string[]{"40051","40052","40053"}
	};
	/// <summary>
	/// Two voice clips per hero; SelectHero picks one at random.
	/// </summary>
	public string[][] arrHeroesSounds = new string[][]{
		new string[]{"Baihu1","Baihu2"},
		new string[]{"Jiangsheng1","Jiangsheng2"},
		new string[]{"Xiongmao1","Xiongmao2"},
		new string[]{"Xiaohei1","Xiaohei2"},
		new string[]{"Shenniu1","Shenniu2"},
		new string[]{"Fengxing1","Fengxing2"},
		new string[]{"Meidusha1","Meidusha2"},
		new string[]{"Huonv1","Huonv2"}
	};
	
	/// <summary>
	/// Skill icon sprite names, one for each txtSkill slot.
	/// </summary>
	public string[][] arrHeroesSkill = new string[][]{
		new string[]{"UI_Icon_jineng_baihu_01","UI_Icon_jineng_baihu_02","UI_Icon_jineng_baihu_03"},
		new string[]{"UI_Icon_jineng_jiansheng_01","UI_Icon_jineng_jiansheng_02","UI_Icon_jineng_jiansheng_03"},
		new string[]{"UI_Icon_jineng_xiongmao_01","UI_Icon_jineng_xiongmao_02","UI_Icon_jineng_xiongmao_03"},
		new string[]{"UI_Icon_jineng_xiaohei_01","UI_Icon_jineng_xiaohei_02","UI_Icon_jineng_xiaohei_03"},
		new string[]{"UI_Icon_jineng_shenniu_01","UI_Icon_jineng_shenniu_02","UI_Icon_jineng_shenniu_03"},
		new string[]{"UI_Icon_jineng_fengxing_01","UI_Icon_jineng_fengxing_02","UI_Icon_jineng_fengxing_03"},
		new string[]{"UI_Icon_jineng_meidusha_01","UI_Icon_jineng_meidusha_02","UI_Icon_jineng_meidusha_03"},
		new string[]{"UI_Icon_jineng_huonv_01","UI_Icon_jineng_huonv_02","UI_Icon_jineng_huonv_03"}
	};
	
	/// <summary>
	/// One row per hero and one column per current level, 0 to 6, giving the cost of the next
	/// upgrade. Values above 1000 are charged in gold and the others in gems. A "$" entry is a
	/// real-money purchase, and "max" only shows once level 6 is reached. Example: hero 1 at level
	/// 3 costs 15 gems.
	/// </summary>
	public string[][] arrPriceHeroes = new string[][]{
		new string[]{"50000","15000","35000","10","20","50","max"},
		new string[]{"50000","10000","30000","15","30","60","max"},
		new string[]{"60000","30000","70000","15","20","50","max"},
		new string[]{"50000","20000","50000","20","40","70","max"},
		new string[]{"60000","25000","50000","20","40","100","max"},
		new string[]{"3.99$","25000","60000","20","50","70","max"},
		new string[]{"60000","25000","65000","15","30","60","max"},
		new string[]{"3.99$","25000","65000","25","50","80","max"}
	}; 
	
	/// <summary>
	/// Reused for every GetInforHero call; CSVReader.getHero fills it before its stat fields are
	/// read.
	/// </summary>
	Tower localTower = new Tower();
	void Start () {
		AudioController.Play("Menu");
		GetInforHero(1);
	}
	
	// Update is called once per frame
	void Update () {
		// The unlock prices for heroes 7 and 5 are taken from ShopController every frame, so the
		// "$" checks in GetInforHero and UpgradeTower see the shop's current strings.
		arrPriceHeroes[7][0] =ShopController.buy_linaPR;
		arrPriceHeroes[5][0] = ShopController.buy_winPR;
		
		txtTotalGold.text = SaveLocalGame._goldGame+"";
		txtTotalGem.text = SaveLocalGame._gemGame+"";
		// Escape returns to level select like btnBack does, but without the click sound.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("SelectLevel");
		}
	}
	public void OpenShop()
	{
		Shop.SetActive(true);
	}
	public void GetInforHero(int type)
	{
		txtTotalName1.text = arrName1[type];
		txtTotalName2.text = arrName2[type];
		txtTotalLore.text  = arrLore[type];

		for (int i = 0; i < txtSkill.Length; i++) {
			txtSkill[i].SetSprite(arrHeroesSkill[type][i]);
		}

		// Base stats come from the hero's first ID, and each level adds the per-level rates on
		// top.
		CSVReader.getHero(arrHeroesID[type][0],localTower);

		// levelIndex is level minus one, so level 1 shows the base stats. Example: atkPower 100,
		// AtkPerLevel 12.4, level 3 gives current 100+25=125 and next 100+37=137.
		int levelIndex = SaveLocalGame.arrTowerLevel[type]-1;
		// Level 0 means the hero is not owned yet: the current stats read 0 and the upgrade column
		// shows level 1 stats.
		if(levelIndex == -1)
		{
			txtCurent[0].text = "0";
			txtCurent[1].text = "0";
			txtCurent[2].text = "0";
			txtUpgrade[0].text = localTower.atkPower+Mathf.RoundToInt((levelIndex+1)*localTower.AtkPerLevel) + "";
			txtUpgrade[1].text = localTower.normalAtk+Mathf.RoundToInt((levelIndex+1)*localTower.SkillPerLevel) + "";
			txtUpgrade[2].text = localTower.atkRange+Mathf.RoundToInt((levelIndex+1)*localTower.RangePerLevel) + "";
		}else
		{
			txtCurent[0].text = localTower.atkPower+Mathf.RoundToInt(levelIndex*localTower.AtkPerLevel) + "";
			txtCurent[1].text = localTower.normalAtk+Mathf.RoundToInt(levelIndex*localTower.SkillPerLevel) + "";
			txtCurent[2].text = localTower.atkRange+Mathf.RoundToInt(levelIndex*localTower.RangePerLevel) + "";
			
			
			txtUpgrade[0].text = localTower.atkPower+Mathf.RoundToInt((levelIndex+1)*localTower.AtkPerLevel) + "";
			txtUpgrade[1].text = localTower.normalAtk+Mathf.RoundToInt((levelIndex+1)*localTower.SkillPerLevel) + "";
			txtUpgrade[2].text = localTower.atkRange+Mathf.RoundToInt((levelIndex+1)*localTower.RangePerLevel) + "";
		}

		// The buy-max button stays visible until level 6.
		if(SaveLocalGame.arrTowerLevel[type] > 5)
		{
			btnMax.SetActive(false);
		}else
		{
			btnMax.SetActive(true);
		}
		
		
		// Indexed by the stored level, the same column that UpgradeTower charges.
		txtPrice.text = arrPriceHeroes[type][levelIndex+1];


		
		// Shows ShopController's price string for the buy-max offer of the chosen hero.
		switch(type)
		{
			case 0:  txtPriceMoney.text = ShopController.max_priPR; break;
			case 1:  txtPriceMoney.text = ShopController.max_yurPR; break;
			case 2:  txtPriceMoney.text = ShopController.max_panPR; break;
			case 3:  txtPriceMoney.text = ShopController.max_droPR; break;
			case 4:  txtPriceMoney.text = ShopController.max_earPR; break;
			case 5:  txtPriceMoney.text = ShopController.max_winPR; break;
			case 6:  txtPriceMoney.text = ShopController.max_gorPR; break;
			case 7:  txtPriceMoney.text = ShopController.max_slaPR; break;
		}
		
		// A "$" price gets the real-money icon; otherwise values under 1000 get one currency
		// sprite and larger values another.
		if(!arrPriceHeroes[type][levelIndex+1].Contains("$"))
		{
			if(SaveLocalGame.arrTowerLevel[typeLocal] < 6)
			{
				if(int.Parse(arrPriceHeroes[type][levelIndex+1])<1000)
				{
					iconPrice.SetSprite("UI_Common__hunshi");
				}else
				{
					iconPrice.SetSprite("UI_Common_zuanshi");
				}
			}
		}else
		{
			iconPrice.SetSprite("UI_Common_RMB");
		}
		
		
		// One star per owned level: level 3 lights stars 0 to 2 and hides the rest.
		for (int i = 0; i < arrStars.Length; i++) {
			if(i < levelIndex+1)
			{
				arrStars[i].SetActive(true);
			}else
			{
				arrStars[i].SetActive(false);
			}
		}
	}
	

	public void SelectHero(tk2dUIItem item)
	{
		AudioController.Play("ButtonTouchOn");
		// The button's BtnHeroesUpgrade.type becomes the selected hero.
		typeLocal = item.gameObject.GetComponent<BtnHeroesUpgrade>().type;
		for (int i = 0; i < arrHeroes.Length; i++) {
			
			if(typeLocal == i)
			{
				GetInforHero(i);
				// Random.Range with int bounds excludes the upper bound, so this picks clip 0 or
				// 1.
				AudioController.Play(arrHeroesSounds[i][Random.Range(0,2)]);
				arrHeroes[i].SetActive(true);
				arrHeroes[i].GetComponent<TouchHeroesUpgrade>().ChangeSkin();
			}else
			{
				arrHeroes[i].SetActive(false);
			}
		}

	}
	
	
	
	public void UpgradeTower()
	{
		AudioController.Play("ButtonCommon");
		
		// Level 6 is the cap; at the cap a press only refreshes the panel.
		if(SaveLocalGame.arrTowerLevel[typeLocal] <6)
		{
			if(!arrPriceHeroes[typeLocal][SaveLocalGame.arrTowerLevel[typeLocal]].Contains("$"))
			{
				// A price above 1000 is paid in gold, otherwise in gems. If the balance is too
				// low, the shop opens instead and the level stays the same.
				if(int.Parse(arrPriceHeroes[typeLocal][SaveLocalGame.arrTowerLevel[typeLocal]]) >1000)
				{
					
					if(int.Parse(arrPriceHeroes[typeLocal][SaveLocalGame.arrTowerLevel[typeLocal]]) <= SaveLocalGame._goldGame)
					{
						
						SaveLocalGame._goldGame -= int.Parse(arrPriceHeroes[typeLocal][SaveLocalGame.arrTowerLevel[typeLocal]]);
						// Example: hero 1 at level 1 with 12000 gold pays 10000, leaving 2000, and
						// reaches level 2.
						SaveLocalGame.arrTowerLevel[typeLocal]+=1;
						
					}else
					{
						OpenShop();
					}
					
				}else
				{
					if(int.Parse(arrPriceHeroes[typeLocal][SaveLocalGame.arrTowerLevel[typeLocal]]) <= SaveLocalGame._gemGame)
					{
						SaveLocalGame._gemGame -= int.Parse(arrPriceHeroes[typeLocal][SaveLocalGame.arrTowerLevel[typeLocal]]);
						SaveLocalGame.arrTowerLevel[typeLocal]+=1;
					}else
					{
						OpenShop();
					}
				}
				
			}else
			{
				// Only heroes 7 and 5 have a shop purchase here; a "$" price on any other hero
				// does nothing.
				if(typeLocal == 7)
				{
					ShopController.BuyLina();
				}
				
				if(typeLocal == 5)
				{
					ShopController.BuyWind();
				}
			}
		}
		

		
		// Runs in every case, so the panel shows any spend or level change.
		GetInforHero(typeLocal);
	}
	
	public void BuyMax()
	{
		// The buy-max purchase for the selected hero is handed to ShopController.
		ShopController.BuyMax(typeLocal);
	}
	
	public void btnBack()
	{
		AudioController.Play("ButtonCommon");
		
		Application.LoadLevel("SelectLevel");
	}
}
