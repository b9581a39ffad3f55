// The start: does Unity's part. It builds the objects a scene would hold (blank placeholders for art),
// steps frames on the engine stand-in, fires what animations, physics and taps would, and prints what the
// game's scripts did.
using System;
using System.Collections.Generic;
using Spine;
using UnityEngine;

static class Program {
	/// <summary>
	/// Builds a scene object and adds one T to it. With prefab true, the object stays out of
	/// Application.objects, so it never gets Start or Update, GameObject.Find never returns it, and
	/// it serves only as a source for Instantiate.
	/// </summary>
	static T Make<T> (string name, string tag = "Untagged", bool prefab = false) where T : Component, new() {
		return new GameObject(name, tag, prefab).AddComponent<T>();
	}

	// Frames of a fiftieth of a second, for count tenths of a second.
	static void Frames (int count) {
		// Each pass advances Time.time by 0.02, so Frames(30) runs 150 frames (3 s of game time)
		// and Frames(1) runs 5 frames (0.1 s).
		for (int i = 0; i < count * 5; i++) Application.RunFrame(0.02f);
	}

	static string N (float value) {
		// Prints at most two decimals and drops trailing zeros, so 50f prints 50 and 32.456f
		// prints 32.46; the decimal separator follows the current culture.
		return value.ToString("0.##");
	}

	/// <summary>
	/// Lets a marker move for half a second, sends it SinhQuai, and returns the enemy that call
	/// left at the end of the static arrEnemies list. An empty list would make the index -1 and
	/// throw.
	/// </summary>
	static Enemy Spawn (string id, GameObject[] enemies) {
		EnemyEffectAppear marker = Make<EnemyEffectAppear>("marker " + id);
		marker.ID = id;
		marker.path = 1;
		marker.enemies = enemies;
		marker.transform.position = new Vector3(600, 0, 0);
		Frames(5);
		Console.WriteLine("marker " + id + " at x " + marker.transform.position.x + ", SinhQuai");
		marker.gameObject.SendMessage("SinhQuai");
		GameObject spawned = GamePlayManager.arrEnemies[GamePlayManager.arrEnemies.Count - 1];
		// This frame runs the copy's Start, because Instantiate nulls the NonSerialized started
		// flag. It also completes any Destroy due now, which is what the marker check reads.
		Frames(1);
		Enemy enemy = spawned.GetComponent<Enemy>();
		// The copy's skeleton is its own: Instantiate nulls the NonSerialized mSkeleton, so the
		// getter builds a fresh one. marker == null uses the overloaded operator and is true once
		// the marker has been destroyed.
		Console.WriteLine("  spawned " + spawned.name + " ID " + enemy.ID + ": hp " + enemy.hp + ", speed " + enemy.speed + ", FlipX " + spawned.GetComponent<SkeletonAnimation>().skeleton.FlipX + "; marker gone: " + (marker == null));
		return enemy;
	}

	static Skill Shoot (Enemy target, float damage) {
		Skill skill = Make<Skill>("skill");
		skill.transform.position = new Vector3(target.transform.position.x, target.transform.position.y + 150, 0);
		skill.target = target.gameObject;
		skill.mDamage = damage;
		return skill;
	}

	static void Battle () {
		Console.WriteLine("== battle");
		// With one life, the first enemy to reach the end of this type "0" map ends the game,
		// because Damage sets isGameOver at health 0 or below. Each kill adds timeKill (5 s) to
		// the time of 60.
		GamePlayManager manager = Make<GamePlayManager>("Manager", "Manager");
		manager.health = 1;
		manager.map.Type = "0";
		manager.time = 60;
		manager.timeKill = 5;
		// The popup template is a prefab and its label sits on the same object. Instantiate
		// repoints a copy's references to the original's components at the copy's own components,
		// so each copy writes its own label.
		TimeIncreament timePopup = Make<TimeIncreament>("TimeIncreament", prefab: true);
		timePopup.timeLabel = timePopup.gameObject.AddComponent<tk2dTextMesh>();
		manager.timeIncreament = timePopup.gameObject;
		GoldIncreament goldPopup = Make<GoldIncreament>("GoldIncreament", prefab: true);
		goldPopup.goldLabel = goldPopup.gameObject.AddComponent<tk2dTextMesh>();
		// Kept out of the scene, so GameObject.Find("effectDie") later sees only copies made at a
		// kill.
		GameObject effectDie = new GameObject("effectDie", prefab: true);
		Paths path = Make<Paths>("Path", "Path");
		// The path runs 300 left, 200 up, then 300 right: 800 units, starting at the marker's x of
		// 600.
		foreach (Vector3 point in new[] { new Vector3(600, 0, 0), new Vector3(300, 0, 0), new Vector3(300, 200, 0), new Vector3(600, 200, 0) }) {
			Transform waypoint = new GameObject("waypoint").transform;
			waypoint.position = point;
			path.pathArr.Add(waypoint);
		}
		// Every slot holds an identically built prefab, so whichever slot a marker picks, the copy
		// has a skeleton, a collider and a clipped health bar. effectDie and the gold popup lie
		// outside each enemy, so copies keep pointing at these shared prefabs.
		GameObject[] enemies = new GameObject[13];
		for (int i = 0; i < enemies.Length; i++) {
			Enemy enemy = Make<Enemy>("enemy " + (i + 1), "Enemy", true);
			enemy.gameObject.AddComponent<SkeletonAnimation>();
			enemy.gameObject.AddComponent<Collider2D>();
			enemy.health = enemy.gameObject.AddComponent<tk2dClippedSprite>();
			enemy.effectDie = effectDie;
			enemy.GoldInceament = goldPopup.gameObject;
			enemies[i] = enemy.gameObject;
		}

		Enemy first = Spawn("10001", enemies);
		Frames(30);
		Console.WriteLine("  walked 3 s: at (" + N(first.transform.position.x) + ", " + N(first.transform.position.y) + ")");

		Skill homing = Shoot(first, 65);
		homing.isFollow = homing.hasDestroy = homing.hasSlow = true;
		homing.frezze = new GameObject("frost", prefab: true);
		// Gives 0.3 s for the projectile, which starts 150 units above, to reach its target.
		Frames(3);
		Console.WriteLine("homing hit for 65: hp " + N(first.hp) + ", health bar clipped from x " + first.health.ClipRect.x + "; projectile gone: " + (homing == null));
		Vector3 before = first.transform.position;
		// Measures the distance walked over a full second of the slow, to compare with the normal
		// pace.
		Frames(10);
		Console.WriteLine("  slowed: walked " + N(Vector3.Distance(before, first.transform.position)) + " in 1 s");

		// Each Spawn runs 0.6 s of frames, and the first enemy keeps walking during them.
		Enemy second = Spawn("10005", enemies);
		Enemy third = Spawn("10002", enemies);
		Skill chain = Shoot(first, 78);
		chain.hasMulti = true;
		Frames(20);
		Console.WriteLine("chain hit for 78: hp " + N(first.hp) + ", " + N(second.hp) + ", " + N(third.hp) + "; enemies left " + GamePlayManager.arrEnemies.Count + ", golds " + GamePlayManager.golds + ", time " + manager.time + ", die effect shown: " + (GameObject.Find("effectDie") != null));
		// Find returns the first active object with that name. The frame after DesTroyThis lets
		// the queued Destroy take it out of the scene, so the next pass finds the next copy. Two
		// kills' worth of popups are expected; if one is missing, Find gives null and GetComponent
		// throws.
		foreach (string popup in new[] { "GoldIncreament", "TimeIncreament", "GoldIncreament", "TimeIncreament" }) {
			GameObject shown = GameObject.Find(popup);
			Console.WriteLine("  " + popup + " shows " + shown.GetComponent<tk2dTextMesh>().text + ", DesTroyThis");
			shown.SendMessage("DesTroyThis");
			Frames(1);
		}

		Skill contact = Make<Skill>("contact");
		contact.mDamage = 26;
		contact.hasStun = true;
		contact.stunOb = new GameObject("stun", prefab: true);
		// Fires the trigger directly without running a frame; Call passes the collider only when
		// OnTriggerEnter2D takes a parameter.
		contact.gameObject.SendMessage("OnTriggerEnter2D", third.GetComponent<Collider2D>());
		before = third.transform.position;
		Frames(5);
		Console.WriteLine("contact hit for 26: hp " + N(third.hp) + ", stunned: walked " + N(Vector3.Distance(before, third.transform.position)) + " in 0.5 s");

		// The prop sits at the origin like the projectile below, so one frame is enough. The tests
		// expect props to take half damage: 30 - 40 / 2 = 10.
		PropMap prop = Make<PropMap>("prop", "Props");
		prop.hp = 30;
		Skill atProp = Make<Skill>("skill");
		atProp.target = prop.gameObject;
		atProp.mDamage = 40;
		atProp.isFollow = atProp.hasDestroy = true;
		Frames(1);
		Console.WriteLine("prop hit for 40: hp " + prop.hp);

		// 30 s lets the last enemy finish the path; with one life, that loss takes health to 0 and
		// sets isGameOver.
		Frames(300);
		Console.WriteLine("last enemy reached the end: lives " + manager.health + ", game over " + GamePlayManager.isGameOver + ", enemies left " + GamePlayManager.arrEnemies.Count);

		// Must exist when the buy-tower script's Start runs in the next frame; the tests expect it
		// as the button's targetObject.
		new GameObject("TowerManager");
		SelectBuyTower buy = Make<SelectBuyTower>("buy tower");
		tk2dButton button = buy.gameObject.AddComponent<tk2dButton>();
		Frames(1);
		Console.WriteLine("buy-tower button targets " + button.targetObject.name);
	}

	static tk2dTextMesh[] Labels (int count) {
		tk2dTextMesh[] labels = new tk2dTextMesh[count];
		for (int i = 0; i < count; i++) labels[i] = Make<tk2dTextMesh>("label");
		return labels;
	}

	static void Show (UpgradeManager screen, string what) {
		Console.WriteLine(what + ": " + screen.txtTotalName1.text + " / " + screen.txtTotalName2.text + ", skills " + screen.txtSkill[0].spriteName + "..., stats "
			+ string.Join(" ", Array.ConvertAll(screen.txtCurent, l => l.text)) + " -> " + string.Join(" ", Array.ConvertAll(screen.txtUpgrade, l => l.text))
			+ ", price " + screen.txtPrice.text + " " + screen.iconPrice.spriteName + ", max " + screen.txtPriceMoney.text + " shown " + screen.btnMax.activeSelf
			+ ", stars " + Array.FindAll(screen.arrStars, s => s.activeSelf).Length + ", gold " + screen.txtTotalGold.text + ", gems " + screen.txtTotalGem.text);
	}

	static void UpgradeScreen () {
		// LoadLevel kills the battle's objects and clears pending timers and destroys; static
		// fields such as arrEnemies and golds keep their values.
		Application.LoadLevel("Upgrade");
		Console.WriteLine("== upgrade screen");
		SaveLocalGame._goldGame = 40000;
		SaveLocalGame._gemGame = 30;
		// Heroes 0 and 1 are at level 1, hero 4 at level 3 and the rest at 0, with 40000 gold and
		// 30 gems to spend.
		SaveLocalGame.arrTowerLevel = new[] { 1, 1, 0, 0, 3, 0, 0, 0 };
		UpgradeManager screen = Make<UpgradeManager>("UpgradeManager");
		screen.arrHeroes = new GameObject[8];
		tk2dUIItem[] buttons = new tk2dUIItem[8];
		for (int i = 0; i < 8; i++) {
			TouchHeroesUpgrade model = Make<TouchHeroesUpgrade>("hero " + i);
			model.gameObject.AddComponent<SkeletonAnimation>();
			model.skin = "skin" + i;
			screen.arrHeroes[i] = model.gameObject;
			buttons[i] = Make<tk2dUIItem>("button " + i);
			buttons[i].gameObject.AddComponent<BtnHeroesUpgrade>().type = i;
		}
		screen.arrStars = new GameObject[6];
		for (int i = 0; i < 6; i++) screen.arrStars[i] = new GameObject("star");
		screen.txtCurent = Labels(3);
		screen.txtUpgrade = Labels(3);
		screen.txtSkill = new[] { Make<tk2dSprite>("skill"), Make<tk2dSprite>("skill"), Make<tk2dSprite>("skill") };
		screen.iconPrice = Make<tk2dSprite>("icon");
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
		// Starts hidden so the printout shows whether an upgrade short of gold opens it.
		screen.Shop.SetActive(false);

		Frames(1);
		Show(screen, "Start shows hero 1");
		screen.SelectHero(buttons[4]);
		Frames(1);
		Show(screen, "SelectHero 4 (" + screen.arrHeroes[4].GetComponent<SkeletonAnimation>().skeleton.Skin + ", hero 1 shown " + screen.arrHeroes[1].activeSelf + ")");
		screen.UpgradeTower();
		Frames(1);
		Show(screen, "UpgradeTower in gems");
		screen.SelectHero(buttons[1]);
		screen.UpgradeTower();
		Frames(1);
		Show(screen, "hero 1, UpgradeTower in gold");
		screen.SelectHero(buttons[3]);
		screen.UpgradeTower();
		Frames(1);
		Show(screen, "hero 3, UpgradeTower short of gold (shop open " + screen.Shop.activeSelf + ")");
		// Any Store.Buy made here answers unpaid, since nothing in this program calls
		// Store.AnswerPaid.
		screen.SelectHero(buttons[7]);
		screen.UpgradeTower();
		screen.BuyMax();
		Frames(1);
		Show(screen, "store hero 7, UpgradeTower and BuyMax");
		// The press lasts one frame, because RunFrame clears Input.pressed at its end.
		Input.Press(KeyCode.Escape);
		Frames(1);
		Console.WriteLine("Escape loads " + Application.loadedLevelName);
	}

	static void Timelines () {
		Console.WriteLine("== spine");
		// One bone with default setup data (rotation 0, scale 1) and one slot offering open and
		// closed; the single string array becomes the only element of the params array.
		Skeleton skeleton = new Skeleton(new[] { new BoneData() }, new[] { "open", "closed" });
		RotateTimeline rotate = new RotateTimeline(2);
		rotate.SetFrame(0, 0, 0);
		rotate.SetFrame(1, 1, 270);
		ScaleTimeline scale = new ScaleTimeline(2);
		scale.SetFrame(0, 0, 1, 1);
		scale.SetFrame(1, 1, 2, 3);
		AttachmentTimeline attachment = new AttachmentTimeline(2);
		attachment.SetFrame(0, 0, "open");
		attachment.SetFrame(1, 0.5f, "closed");
		float last = 0;
		// Keys sit at 0 and 1 s, so 1.5 lies past the last key; the final step goes back from 1.5
		// to 0.1, so lastTime exceeds time.
		foreach (float time in new[] { 0.25f, 0.5f, 1.5f, 0.1f }) {
			foreach (Timeline timeline in new Timeline[] { rotate, scale, attachment }) timeline.Apply(skeleton, last, time, new List<Spine.Event>(), 1);
			Bone bone = skeleton.bones[0];
			Console.WriteLine("at " + time + " s: rotation " + N(bone.rotation) + ", scale " + N(bone.scaleX) + " x " + N(bone.scaleY) + ", attachment " + skeleton.slots[0].Attachment.Name);
			last = time;
		}
	}

	static void Main () {
		// The order matters: UpgradeScreen's LoadLevel clears the battle scene, while Time.time
		// keeps counting across both.
		Battle();
		UpgradeScreen();
		Timelines();
	}
}
