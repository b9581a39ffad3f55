/*
 * Drives enemies, projectiles, spawn markers, popups and the buy-tower button through the
 * frame-stepping engine. Each test builds a small scene with World, runs game time and asserts
 * stats, positions, counts and destruction. Expected numbers follow the Monster table rows; for
 * example, ID 10001 is read as hp 100, speed 40, mushroom 5, gold 10, damage 1 and resistance 0.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BattleTests {
	/// <summary>
	/// xUnit creates a new instance for every test, so World.Reset runs before each one.
	/// </summary>
	public BattleTests () { World.Reset(); }

	/// <summary>
	/// The margin of 1.5 absorbs frame stepping: at speed 40, one 0.02 s frame moves 0.8 units.
	/// </summary>
	static void Near (float expected, float actual) { Assert.InRange(actual, expected - 1.5f, expected + 1.5f); }

	/// <summary>
	/// The projectile starts at y 100, 100 above targets on these y 0 paths.
	/// </summary>
	static Skill Shoot (GameObject target, float damage) {
		Skill skill = World.Make<Skill>("skill");
		skill.transform.position = new Vector3(target.transform.position.x, 100, 0);
		skill.target = target;
		skill.mDamage = damage;
		return skill;
	}

	[Fact]
	public void EnemyLoadsItsRowWalksThePathAndFacesItsWay () {
		World.Manager("0", 3);
		Enemy enemy = World.Enemy("10001", World.Path("Path", 600, 0, 300, 0, 300, 200, 600, 200), 600);
		Spine.Skeleton skeleton = enemy.GetComponent<SkeletonAnimation>().skeleton;
		Assert.Equal(new[] { 100f, 40, 5, 10, 1, 0 }, new[] { enemy.hp, enemy.speed, enemy.mushroom, enemy.gold, enemy.damage, enemy.resistance });
		Assert.True(skeleton.FlipX);
		// 13 s at speed 40 covers 520 units: 300 left and 200 up reach (300, 200), and 20 more to
		// the right give x near 320. Turning right clears FlipX.
		World.Run(13);
		Assert.Equal(200, enemy.transform.position.y);
		Near(321, enemy.transform.position.x);
		Assert.False(skeleton.FlipX);
		enemy.hp = 25;
		World.Run(0.02f);
		// hp 25 of 100 clips the bar from x 0.75, that is 1 - 25 / 100.
		Assert.Equal(0.75f, enemy.health.ClipRect.x);
	}

	[Fact]
	public void HardModeScalesHpAndTheBarStartsFull () {
		World.Manager("0", 3);
		SelectMapController.isHard = true;
		Enemy enemy = World.Enemy("10001", World.Path("Path", 600, 0, 0, 0), 600);
		// Hard mode is expected to raise 10001's hp from 100 to 170.
		Assert.Equal(170, enemy.hp, 3);
		Assert.Equal(0, enemy.health.ClipRect.x);
	}

	[Fact]
	public void EnemyAtTheEndOfATypeZeroMapCostsALifeAndTheLastLifeEndsTheGame () {
		GamePlayManager manager = World.Manager("0", 2);
		List<Transform> path = World.Path("Path", 100, 0, 0, 0);
		Enemy first = World.Enemy("10006", path, 100);
		// The 100-unit path is finished within 1.5 s; the first arrival takes two lives to one,
		// and the second takes them to 0, which sets isGameOver.
		World.Run(1.5f);
		Assert.True(first == null);
		Assert.Empty(GamePlayManager.arrEnemies);
		Assert.Equal(1, manager.health);
		Assert.False(GamePlayManager.isGameOver);
		World.Enemy("10006", path, 100);
		World.Run(1.5f);
		Assert.Equal(0, manager.health);
		Assert.True(GamePlayManager.isGameOver);
	}

	[Fact]
	public void EnemyOnATypeOneMapWalksThePathAgain () {
		GamePlayManager manager = World.Manager("1", 2);
		Enemy enemy = World.Enemy("10006", World.Path("Path", 100, 0, 0, 0), 100);
		// A type "1" map sends the enemy back along the path, so it survives and costs no life.
		World.Run(1.5f);
		Assert.True(enemy != null);
		Near(21, enemy.transform.position.x);
		Assert.Equal(2, manager.health);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void KilledEnemyPaysItsMushroomShowsGoldAndDieEffectAndAddsTimeUnlessTimeIncrease (bool timeIncrease) {
		GamePlayManager manager = World.Manager("0", 3);
		manager.time = 60;
		GamePlayManager.timeIncrease = timeIncrease;
		Enemy enemy = World.Enemy("10002", World.Path("Path", 600, 0, 0, 0), 600);
		// Zero hp is expected to kill within two frames: mushroom 6 for 10002 becomes golds 6 and
		// "+6". Time goes from 60 to 65 only when timeIncrease is false; otherwise no time popup
		// exists and the ?. gives null.
		enemy.hp = 0;
		World.Run(0.04f);
		Assert.True(enemy == null);
		Assert.Empty(GamePlayManager.arrEnemies);
		Assert.Equal(6, GamePlayManager.golds);
		Assert.Equal("+6", GameObject.Find("GoldIncreament").GetComponent<tk2dTextMesh>().text);
		Assert.NotNull(GameObject.Find("effectDie"));
		GameObject timePopup = GameObject.Find("TimeIncreament");
		Assert.Equal(timeIncrease ? 60 : 65, manager.time);
		Assert.Equal(timeIncrease ? null : "+5", timePopup?.GetComponent<tk2dTextMesh>().text);
	}

	[Fact]
	public void SlowStunPushbackAndBurnEachLastTheirTime () {
		World.Manager("0", 3);
		Enemy enemy = World.Enemy("10001", World.Path("Path", 1200, 0, 0, 0), 1000);
		float x = enemy.transform.position.x;
		// At speed 40, the 1 s slow walks 20 (half pace) and the next 0.5 s walks 20 at full pace.
		// A 0.5 s stun walks 0, the 0.3 s push moves 60 backwards, and 2 s of burn takes hp from
		// 100 to 80.
		enemy.slowEnemy(1);
		World.Run(1);
		Near(20, x - enemy.transform.position.x);
		x = enemy.transform.position.x;
		World.Run(0.5f);
		Near(20, x - enemy.transform.position.x);
		x = enemy.transform.position.x;
		enemy.StunEnemy(0.5f);
		World.Run(0.5f);
		Near(0, x - enemy.transform.position.x);
		x = enemy.transform.position.x;
		enemy.backEnemy(0.3f);
		World.Run(0.3f);
		Near(-60, x - enemy.transform.position.x);
		enemy.BurnEnemy(1);
		World.Run(2);
		Near(80, enemy.hp);
	}

	[Fact]
	public void MarkerFollowsItsPathAndSpawnsTheEnemyOfItsIdsAction () {
		World.Manager("0", 3);
		World.Path("Path", 0, 0, 10, 0);
		List<Transform> path = World.Path("Path2", 0, 0, 300, 0);
		EnemyEffectAppear marker = World.Make<EnemyEffectAppear>("marker");
		marker.ID = "10005";
		// Path 2 means the object tagged Path2; 0.5 s moves the marker about 50 along it.
		marker.path = 2;
		marker.enemies = new GameObject[13];
		marker.enemies[4] = World.EnemyPrefab();
		World.Run(0.5f);
		Near(50, marker.transform.position.x);
		marker.gameObject.SendMessage("SinhQuai");
		World.Run(0.02f);
		Enemy enemy = Assert.Single(GamePlayManager.arrEnemies).GetComponent<Enemy>();
		Assert.Equal("10005", enemy.ID);
		// The spawned enemy is expected to walk the very list of the marker's path.
		Assert.Same(path, enemy.posMove);
		Assert.Equal(60, enemy.hp);
		Assert.True(marker == null);
	}

	[Fact]
	public void MarkerWithAnUnknownActionSpawnsNothingAndStillGoes () {
		World.Path("Path", 0, 0, 300, 0);
		EnemyEffectAppear marker = World.Make<EnemyEffectAppear>("marker");
		// An ID with no row has no action, so nothing spawns, yet the marker is still removed.
		marker.ID = "99999";
		marker.path = 1;
		marker.enemies = new GameObject[13];
		World.Run(0.02f);
		marker.gameObject.SendMessage("SinhQuai");
		World.Run(0.02f);
		Assert.Empty(GamePlayManager.arrEnemies);
		Assert.True(marker == null);
	}

	[Fact]
	public void HomingProjectileHitsSlowsAndGoes () {
		World.Manager("0", 3);
		Enemy enemy = World.Enemy("10001", World.Path("Path", 1000, 0, 0, 0), 1000);
		Skill skill = Shoot(enemy.gameObject, 65);
		skill.isFollow = skill.hasDestroy = skill.hasSlow = true;
		skill.frezze = new GameObject("frost", prefab: true);
		// The hit is expected to leave hp 50 and remove the projectile, and a frost copy is
		// expected to be parented to the enemy.
		World.Run(0.2f);
		Assert.Equal(50, enemy.hp, 3);
		Assert.True(skill == null);
		Assert.Same(enemy.transform, GameObject.Find("frost").transform.parent);
		float x = enemy.transform.position.x;
		World.Run(1);
		Near(20, x - enemy.transform.position.x);
	}

	[Theory]
	[InlineData(0, 0, 50)]
	[InlineData(11, 0, 32.5f)]
	[InlineData(0, 11, 32.5f)]
	public void ContactHitDamageDependsOnTheUnlockLevels (int levelUnlock, int levelUnlockHard, float damage) {
		World.Manager("0", 3);
		SelectMapController.levelUnlock = levelUnlock;
		SelectMapController.levelUnlockHard = levelUnlockHard;
		Enemy enemy = World.Enemy("10001", World.Path("Path", 1000, 0, 0, 0), 1000);
		World.Make<Skill>("skill").mDamage = 65;
		GameObject.Find("skill").SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
		Assert.Equal(100 - damage, enemy.hp, 3);
	}

	[Fact]
	public void ContactHitStunsAndStillBurnsAfterItsProjectileIsDestroyed () {
		World.Manager("0", 3);
		Enemy enemy = World.Enemy("10003", World.Path("Path", 1000, 0, 0, 0), 1000);
		Skill skill = World.Make<Skill>("skill");
		skill.hasStun = skill.hasBurning = skill.hasDestroy = true;
		skill.stunOb = new GameObject("stun", prefab: true);
		skill._burning = new GameObject("fire", prefab: true);
		float x = enemy.transform.position.x;
		// The trigger fires before any frame runs; one second later the skill is gone, the stunned
		// enemy has not moved, and burning has still brought hp to about 180.
		skill.gameObject.SendMessage("OnTriggerEnter2D", enemy.GetComponent<Collider2D>());
		World.Run(1);
		Assert.True(skill == null);
		Near(0, x - enemy.transform.position.x);
		Near(180, enemy.hp);
	}

	[Fact]
	public void PropsTakeHalfDamageAndBreakAtZero () {
		PropMap prop = World.Make<PropMap>("prop", "Props");
		prop.hp = 30;
		Skill homing = Shoot(prop.gameObject, 40);
		homing.isFollow = homing.hasDestroy = true;
		// Half of 40 takes 30 to 10; the contact hit takes it to -10, and HurtDamage's Destroy
		// completes at the end of the next frame.
		World.Run(0.2f);
		Assert.Equal(10, prop.hp);
		World.Make<Skill>("contact").mDamage = 40;
		GameObject.Find("contact").SendMessage("OnTriggerEnter2D", prop.gameObject.AddComponent<Collider2D>());
		World.Run(0.02f);
		Assert.True(prop == null);
	}

	[Fact]
	public void ChainHitsEachEnemyOnceWithinItsBudgetOfFourJumps () {
		World.Manager("0", 3);
		List<Transform> path = World.Path("Path", 1000, 0, 0, 0);
		// Six enemies 20 apart from x 500: the chain is expected to hit the first four once each,
		// leaving the last two at 100.
		Enemy[] enemies = Enumerable.Range(0, 6).Select(i => World.Enemy("10001", path, 500 + 20 * i)).ToArray();
		Skill chain = Shoot(enemies[0].gameObject, 65);
		chain.hasMulti = true;
		World.Run(1);
		Assert.Equal(new[] { 50, 50, 50, 50, 100, 100 }, enemies.Select(e => Mathf.RoundToInt(e.hp)));
		Assert.True(chain == null);
	}

	[Fact]
	public void ChainEndsWhenNoOtherEnemyIsWithinReach () {
		World.Manager("0", 3);
		List<Transform> path = World.Path("Path", 1000, 0, 0, 0);
		Enemy near = World.Enemy("10001", path, 500);
		// The enemy 400 away is out of reach, so the chain ends after its first hit.
		Enemy far = World.Enemy("10001", path, 900);
		Skill chain = Shoot(near.gameObject, 65);
		chain.hasMulti = true;
		World.Run(1);
		Assert.Equal(50, near.hp, 3);
		Assert.Equal(100, far.hp);
		Assert.True(chain == null);
	}

	[Fact]
	public void PopupsShowPlusNAndRemoveThemselves () {
		GoldIncreament gold = World.Make<GoldIncreament>("gold");
		gold.goldLabel = gold.gameObject.AddComponent<tk2dTextMesh>();
		gold.gold = 25;
		TimeIncreament time = World.Make<TimeIncreament>("time");
		time.timeLabel = time.gameObject.AddComponent<tk2dTextMesh>();
		time.time = 10;
		// Start writes the "+N" labels; DesTroyThis plus one frame removes both popups.
		World.Run(0.02f);
		Assert.Equal("+25", gold.goldLabel.text);
		Assert.Equal("+10", time.timeLabel.text);
		gold.gameObject.SendMessage("DesTroyThis");
		time.gameObject.SendMessage("DesTroyThis");
		World.Run(0.02f);
		Assert.True(gold == null && time == null);
	}

	[Fact]
	public void BuyTowerButtonTargetsTheTowerManager () {
		// Created before the frame, so the button script's Start can find it.
		GameObject towerManager = new GameObject("TowerManager");
		tk2dButton button = World.Make<SelectBuyTower>("buy").gameObject.AddComponent<tk2dButton>();
		World.Run(0.02f);
		Assert.Same(towerManager, button.targetObject);
	}
}
