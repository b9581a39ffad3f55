/*
 * Drives the hero upgrade screen through its public calls and checks the labels, stars, hero
 * models and saved game that it leaves behind. The constructor wires the screen as a scene would,
 * seeds the save with gold, gems and a level per hero, and runs one frame so that Start shows a
 * hero. Each test then picks a hero by passing its button to SelectHero and calls UpgradeTower,
 * BuyMax, Escape or btnBack. Store.AnswerPaid sets the store's reply, which decides whether
 * store-priced purchases take effect.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests {
	UpgradeManager screen;
	/// <summary>
	/// Holds one button per hero; each carries a BtnHeroesUpgrade whose type is the hero index, and
	/// SelectHero receives these buttons.
	/// </summary>
	tk2dUIItem[] buttons = new tk2dUIItem[8];

	// The screen as its scene holds it, with a saved game; its Start shows hero 1.
	public UpgradeTests () {
		// xUnit builds a new instance for every test, so the static world and save are reset and
		// reseeded each time. The levels put hero 0 at 1, heroes 1 and 4 at 3, hero 6 at the top
		// level of 6 and the rest at 0.
		World.Reset();
		SaveLocalGame._goldGame = 40000;
		SaveLocalGame._gemGame = 30;
		SaveLocalGame.arrTowerLevel = new[] { 1, 3, 0, 0, 3, 0, 6, 0 };
		screen = World.Make<UpgradeManager>("UpgradeManager");
		screen.arrHeroes = new GameObject[8];
		// Each hero gets a model with a SkeletonAnimation and its own skin, so the skin shown
		// after a selection traces back to the hero index.
		for (int i = 0; i < 8; i++) {
			TouchHeroesUpgrade model = World.Make<TouchHeroesUpgrade>("hero");
			model.gameObject.AddComponent<SkeletonAnimation>();
			model.skin = "skin" + i;
			screen.arrHeroes[i] = model.gameObject;
			buttons[i] = World.Make<tk2dUIItem>("button");
			buttons[i].gameObject.AddComponent<BtnHeroesUpgrade>().type = i;
		}
		// Six stars; Stars counts the active ones.
		screen.arrStars = Enumerable.Range(0, 6).Select(i => new GameObject("star")).ToArray();
		screen.txtCurent = Labels(3);
		screen.txtUpgrade = Labels(3);
		screen.txtSkill = Enumerable.Range(0, 3).Select(i => World.Make<tk2dSprite>("skill")).ToArray();
		screen.iconPrice = World.Make<tk2dSprite>("icon");
		// The seven labels are handed out in this order, and the tests read them only through the
		// screen's fields.
		tk2dTextMesh[] labels = Labels(7);
		screen.txtPrice = labels[0];
		screen.txtPriceMoney = labels[1];
		screen.txtTotalGold = labels[2];
		screen.txtTotalGem = labels[3];
		screen.txtTotalName1 = labels[4];
		screen.txtTotalName2 = labels[5];
		screen.txtTotalLore = labels[6];
		screen.btnMax = new GameObject("max");
		screen.Shop = new GameObject("Shop");
		// The shop starts hidden so a test can see that an unaffordable upgrade opens it.
		screen.Shop.SetActive(false);
		// One 0.02 second frame lets Start run; it shows hero 1, Juggernaut, at level 3.
		World.Run(0.02f);
	}

	static tk2dTextMesh[] Labels (int count) {
		return Enumerable.Range(0, count).Select(i => World.Make<tk2dTextMesh>("label")).ToArray();
	}

	static string[] Texts (tk2dTextMesh[] labels) {
		return labels.Select(l => l.text).ToArray();
	}

	/// <summary>
	/// In every assert here the active star count equals the selected hero's level.
	/// </summary>
	int Stars () {
		return screen.arrStars.Count(s => s.activeSelf);
	}

	[Fact]
	public void ScreenShowsHeroOneThenTheSelectedHeroAndEscapeGoesBack () {
		Assert.Equal("Juggernaut", screen.txtTotalName1.text);
		Assert.Equal("Yurnero", screen.txtTotalName2.text);
		Assert.StartsWith("Yurnero the feared", screen.txtTotalLore.text);
		Assert.Equal(new[] { "UI_Icon_jineng_jiansheng_01", "UI_Icon_jineng_jiansheng_02", "UI_Icon_jineng_jiansheng_03" }, screen.txtSkill.Select(s => s.spriteName));
		Assert.Equal(new[] { "150", "89", "188" }, Texts(screen.txtCurent));
		Assert.Equal(new[] { "166", "99", "192" }, Texts(screen.txtUpgrade));
		Assert.Equal(new[] { "15", "UI_Common__hunshi", "9.99$" }, new[] { screen.txtPrice.text, screen.iconPrice.spriteName, screen.txtPriceMoney.text });
		Assert.Equal(3, Stars());
		Assert.True(screen.btnMax.activeSelf);
		Assert.Equal(new[] { "40000", "30" }, new[] { screen.txtTotalGold.text, screen.txtTotalGem.text });

		// Hero 2 is at level 0, so its current stats are all zero, and its price of 60000 is more
		// than the 40000 gold held.
		screen.SelectHero(buttons[2]);
		Assert.Equal("Pandaren Brewmaster", screen.txtTotalName1.text);
		Assert.Equal(new[] { "0", "0", "0" }, Texts(screen.txtCurent));
		Assert.Equal(new[] { "110", "65", "200" }, Texts(screen.txtUpgrade));
		Assert.Equal(new[] { "60000", "UI_Common_zuanshi" }, new[] { screen.txtPrice.text, screen.iconPrice.spriteName });
		Assert.Equal(0, Stars());
		Assert.Equal(new[] { false, false, true, false, false, false, false, false }, screen.arrHeroes.Select(h => h.activeSelf));
		Assert.Equal("skin2", screen.arrHeroes[2].GetComponent<SkeletonAnimation>().skeleton.Skin);

		// Lowering the gold before the frame shows that the total label follows the save while the
		// screen runs, and not only when a hero is selected.
		SaveLocalGame._goldGame = 5;
		Input.Press(KeyCode.Escape);
		World.Run(0.02f);
		Assert.Equal("5", screen.txtTotalGold.text);
		// Both Escape and btnBack, called on a freshly loaded Upgrade level, lead to SelectLevel.
		Assert.Equal("SelectLevel", Application.loadedLevelName);
		Application.LoadLevel("Upgrade");
		screen.btnBack();
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void GoldPricesArePaidInGoldAndSmallPricesInGems () {
		screen.SelectHero(buttons[0]);
		screen.UpgradeTower();
		// Hero 0 at level 1 costs 15000 gold, leaving 40000 − 15000 = 25000, and the gems are
		// untouched.
		Assert.Equal(new[] { 2, 25000, 30 }, new[] { SaveLocalGame.arrTowerLevel[0], SaveLocalGame._goldGame, SaveLocalGame._gemGame });
		Assert.Equal(2, Stars());
		screen.SelectHero(buttons[1]);
		screen.UpgradeTower();
		// Hero 1 at level 3 costs the 15 gems shown at start, leaving 30 − 15 = 15, and its next
		// price is 30.
		Assert.Equal(new[] { 4, 25000, 15 }, new[] { SaveLocalGame.arrTowerLevel[1], SaveLocalGame._goldGame, SaveLocalGame._gemGame });
		Assert.Equal("30", screen.txtPrice.text);
	}

	[Fact]
	public void ShortOfGoldOrGemsOpensTheShopAndKeepsTheLevel () {
		screen.SelectHero(buttons[2]);
		// The 60000 price is above the 40000 gold held, so the shop opens.
		screen.UpgradeTower();
		Assert.True(screen.Shop.activeSelf);
		screen.Shop.SetActive(false);
		SaveLocalGame._gemGame = 10;
		screen.SelectHero(buttons[1]);
		screen.UpgradeTower();
		Assert.True(screen.Shop.activeSelf);
		// Neither failed upgrade changes a level or spends anything.
		Assert.Equal(new[] { 0, 3, 40000, 10 }, new[] { SaveLocalGame.arrTowerLevel[2], SaveLocalGame.arrTowerLevel[1], SaveLocalGame._goldGame, SaveLocalGame._gemGame });
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 1)]
	public void StoreHeroesGoToTheStoreAndUnlockOnlyWhenPaid (bool paid, int level) {
		Store.AnswerPaid(paid);
		// Heroes 7 and 5 are priced at 3.99$ through the store: unpaid they stay at 0, paid they
		// reach 1, and no gold is spent either way.
		foreach (int hero in new[] { 7, 5 }) {
			screen.SelectHero(buttons[hero]);
			Assert.Equal(new[] { "3.99$", "UI_Common_RMB" }, new[] { screen.txtPrice.text, screen.iconPrice.spriteName });
			screen.UpgradeTower();
			Assert.Equal(level, SaveLocalGame.arrTowerLevel[hero]);
		}
		Assert.Equal(40000, SaveLocalGame._goldGame);
	}

	[Theory]
	[InlineData(false, 0)]
	[InlineData(true, 6)]
	public void BuyMaxRaisesTheHeroToLevelSixOnlyWhenPaid (bool paid, int level) {
		Store.AnswerPaid(paid);
		screen.SelectHero(buttons[2]);
		// Hero 2 jumps from 0 to 6 only when the store reports payment.
		screen.BuyMax();
		Assert.Equal(level, SaveLocalGame.arrTowerLevel[2]);
	}

	[Fact]
	public void LevelSixShowsMaxHidesTheMaxButtonAndUpgradesNoFurther () {
		screen.SelectHero(buttons[6]);
		// At level 6, UpgradeTower spends nothing and keeps the level.
		screen.UpgradeTower();
		Assert.Equal("max", screen.txtPrice.text);
		Assert.False(screen.btnMax.activeSelf);
		Assert.Equal(6, Stars());
		Assert.Equal(new[] { 6, 40000, 30 }, new[] { SaveLocalGame.arrTowerLevel[6], SaveLocalGame._goldGame, SaveLocalGame._gemGame });
	}
}
