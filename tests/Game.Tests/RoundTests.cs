// A round played from the start and its HUD, then the rules under them: hits,
// helmets, armour, reloads, nurses, bosses, lanes and loot.
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
	static DataManager Data { get { return DataManager.GetInstance(); } }
	static PlayerStatusManager Player { get { return UnityEngine.Object.FindObjectOfType<PlayerStatusManager>(); } }

	/// <summary>Enters the level's round with the round's design changed and the given equipment.</summary>
	static Host ToRound(int level = 0, int round = 0, Action<GDValues> design = null, WeaponType light = WeaponType.NONE, ArmorType armor = ArmorType.NONE, WeaponType heavy = WeaponType.NONE)
	{
		// The before action runs ahead of the round's start. design edits that level's round in
		// staticValues and is skipped when null; the NONE defaults equip nothing extra.
		return Play.ToRound(level, round, before: () =>
		{
			design?.Invoke(Data.getConfigManager().staticValues[level].roundValues[round]);
			Data.equipNewWeapon(light, heavy);
			Data.equipNewArmor(armor);
		});
	}

	/// <summary>Turns the player to the box, as `aim` does for a name, and fires.</summary>
	static void Shoot(Host host, Component box)
	{
		Transform cam = Camera.main.transform;
		cam.LookAt(box.collider.bounds.center);
		// Copies the yaw and pitch that LookAt gave into vp_FPSCamera, so its own angles agree
		// with the transform when fire runs.
		cam.GetComponent<vp_FPSCamera>().SetAngle(cam.eulerAngles.y, cam.eulerAngles.x);
		host.Execute("fire");
	}

	static DamageBox Box(AI ai, MobInformation.DamageBoxType type)
	{
		// Only boxes that still have a collider count, so this returns null for a lost arm or for
		// a mob with no box of that type.
		return ai.GetComponentsInChildren<DamageBox>().FirstOrDefault(b => b.damageBoxType == type && b.collider != null);
	}

	/// <summary>
	/// Every AI in the scene whose status is not dead; objects already destroyed are not found.
	/// </summary>
	static AI[] Living() { return ((AI[])UnityEngine.Object.FindObjectsOfType(typeof(AI))).Where(ai => !ai.getMobStatus().isDead).ToArray(); }

	/// <summary>Waits (at most a minute) until there are that many living mobs, and returns them.</summary>
	static AI[] WaitForMobs(Host host, int count, MobType type = MobType.ZOMBIE)
	{
		// After 60 one-second waits it returns whatever there is, possibly fewer than count;
		// callers that take [0] need at least one.
		for (int i = 0; i < 60 && Living().Count(ai => ai.mobType == type) < count; i++) host.Execute("wait 1");
		return Living().Where(ai => ai.mobType == type).ToArray();
	}

	/// <summary>Waits (at most a minute) for a mob, not a nurse, within that distance of the player, and returns it.</summary>
	static AI Near(Host host, float distance)
	{
		Func<AI> near = () => Living().FirstOrDefault(ai => ai.mobType != MobType.NURSE && Vector3.Distance(ai.transform.position, Levels.PlayerPosition) < distance);
		// 120 waits of half a second, one minute in all; returns null if no mob came that close.
		for (int i = 0; i < 120 && near() == null; i++) host.Execute("wait 0.5");
		return near();
	}

	/// <summary>Blows up each mob but nurses as it comes within 10 units, until the condition holds (at most three minutes).</summary>
	static void KillUntil(Host host, Func<bool> done)
	{
		for (int i = 0; i < 360 && !done(); i++)
		{
			// Nurses are spared so they can reach the player and heal him.
			foreach (AI ai in Living().Where(ai => ai.mobType != MobType.NURSE && Vector3.Distance(ai.transform.position, Levels.PlayerPosition) < 10)) ai.DamageFromGrenade(1000);
			host.Execute("wait 0.5");
		}
	}


	static string Label(Host host, string name)
	{
		return Play.Label(host.Execute("show"), name);
	}

	[Fact]
	public void ARoundOfTheFirstLevelIsPlayedToItsEnd()
	{
		Host host = ToRound();
		// ToRound leaves no CubeToStart in the scene.
		Assert.Null(UnityEngine.Object.FindObjectOfType<CubeToStart>());
		Assert.NotEmpty(WaitForMobs(host, 3));
		// Waits up to 40 seconds for a first hit, to show that the mobs attack.
		for (int i = 0; i < 40 && Label(host, "Label-Health") == "100/100"; i++) host.Execute("wait 1");
		Assert.NotEqual("100/100", Label(host, "Label-Health"));
		for (int i = 0; i < 500 && !Play.RoundOver(); i++)
		{
			// An empty magazine reads 0/…; 1.3 seconds is the reload time, also used in the HUD
			// test to get back to 12/12.
			if (Label(host, "Label-Ammo").StartsWith("0/"))
			{
				host.Execute("reload");
				host.Execute("wait 1.3");
			}
			// Aims at the head of the first living mob that still has a head box, or waits a
			// second when none has one.
			DamageBox head = Living().Select(ai => Box(ai, MobInformation.DamageBoxType.HEAD)).FirstOrDefault(b => b != null);
			if (head == null) host.Execute("wait 1");
			else Shoot(host, head);
		}
		Assert.True(Play.RoundOver());
		// Twelve mobs at 10 points or more each give at least 120.
		Assert.True(Data.getScoreManager().getCurrentScore() >= 12 * 10);
		// The round's score is saved when the round ends, so the saved score and the current score
		// are equal.
		Assert.Equal(Data.getScoreManager().getCurrentScore(), Data.getPlayerDataForLevel(0).levelRoundScores[0]);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheHudFollowsHealthArmourAmmoScoreAndTheWeapon()
	{
		// No thrower attacks, so no thrown object hits the player before the hits checked here.
		// The shotgun, sand armour and grenade take slots 2 and 4 and give 25 armour points.
		Host host = ToRound(design: gd => gd.probaAtkZombieThrower = 0, light: WeaponType.SHOTGUN, armor: ArmorType.SAND, heavy: WeaponType.GRENADE);
		host.Execute("wait 3");
		string screen = host.Execute("show");
		foreach (string line in new[] { "label Label-Health: 100/100", "label Label-Armor: 25/25", "label Label-Ammo: 12/12", "label Label-Score: 0 pts", "sprite Weapon-1: [TEX]-[GUI]-PISTOL", "gui texture: crosshair-Pistol", "gui label: 30.00 FPS" })
			Assert.Contains(line, screen);
		host.Execute("fire");
		// One shot from the pistol's 12 leaves 11.
		Assert.Equal("11/12", Label(host, "Label-Ammo"));
		host.Execute("reload");
		host.Execute("wait 1.3");
		Assert.Equal("12/12", Label(host, "Label-Ammo"));
		Assert.Equal("reload", GameObject.FindWithTag("Player").audio.clip.name);

		// E cycles the weapons: pistol, shotgun, then grenade in slot 4 with nothing in slot 3 for
		// this loadout, then pistol again.
		host.Execute("key E");
		host.Execute("wait 1");
		screen = host.Execute("show");
		Assert.Contains("sprite Weapon-2: [TEX]-[GUI]-SHOTGUN", screen);
		Assert.DoesNotContain("Weapon-1", screen);
		Assert.Contains("gui texture: crosshair-SHOTGUN", screen);
		Assert.Equal("8/8", Label(host, "Label-Ammo"));

		AI mob = WaitForMobs(host, 1)[0];
		Shoot(host, Box(mob, MobInformation.DamageBoxType.HEAD));
		// A shotgun headshot on a fresh mob is worth 35.
		Assert.Equal("35 pts", Label(host, "Label-Score"));
		// A claw, false as the last argument, takes 1 from the armour: 25 to 24. The half-second
		// waits keep the next hit outside the hurt window.
		Player.setHurt(mob, false, false);
		host.Execute("wait 0.5");
		Assert.Equal("24/25", Label(host, "Label-Armor"));
		// A bite, true as the last argument, goes past the armour: health 100 to 99, with blood on
		// screen.
		Player.setHurt(mob, false, true);
		host.Execute("wait 0.1");
		Assert.Contains("gui texture: [TEX]-[FX]-BloodOnScreen", host.Execute("show"));
		Assert.Equal("99/100", Label(host, "Label-Health"));
		host.Execute("wait 0.5");
		// A thrown object takes 8 from health, 99 to 91, and shows acid on screen.
		Player.SendMessage("DamageByProjectile", 8f);
		host.Execute("wait 0.1");
		Assert.Contains("gui texture: [TEX]-[FX]-AcidOnScreen", host.Execute("show"));
		Assert.Equal("91/100", Label(host, "Label-Health"));
		// A hit while the heart still beats: it grows no further and comes back to its size.
		Transform heart = GameObject.Find("Heart").transform, health = GameObject.Find("Label-Health").transform;
		Player.SendMessage("DamageByProjectile", 8f);
		float heartMost = 0, healthMost = 0;
		// Samples the scales every 0.05 seconds for half a second. The heart must stay under 1.51
		// and the label under 1.21, then both return to one.
		for (int i = 0; i < 10; i++, host.Execute("wait 0.05"))
			(heartMost, healthMost) = (Mathf.Max(heartMost, heart.localScale.x), Mathf.Max(healthMost, health.localScale.x));
		Assert.True(heartMost < 1.51f && healthMost < 1.21f);
		Assert.Equal((Vector3.one, Vector3.one), (heart.localScale, health.localScale));

		host.Execute("key E");
		host.Execute("wait 1");
		Assert.Contains("sprite Weapon-4: [TEX]-[GUI]-GRENADE", host.Execute("show"));
		host.Execute("key E");
		host.Execute("wait 1");
		Assert.Contains("sprite Weapon-1: [TEX]-[GUI]-PISTOL", host.Execute("show"));
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void AWalkLoopsEndCanTurnItIntoAScreamAndTheStepsSound()
	{
		Host host = ToRound(design: gd => gd.probaAtkZombieThrower = 0);
		bool stepped = false;
		// Up to 300 waits of 0.1 seconds, 30 seconds in all, until some mob plays Idle-Scream;
		// each turn also records whether a mob played its walk sound.
		for (int i = 0; i < 300 && !Living().Any(ai => ai.animation.IsPlaying("Idle-Scream")); i++)
		{
			stepped |= Living().Any(ai => ai.audio.isPlaying && ai.audio.clip.name == "walk");
			host.Execute("wait 0.1");
		}
		Assert.Contains(Living(), ai => ai.animation.IsPlaying("Idle-Scream"));
		Assert.True(stepped);
	}

	[Fact]
	public void AThrowersObjectLeavesHisHandAndReachesThePlayer()
	{
		// Thrower attacks certain, so an acid hit should come within the 30 seconds of the loop.
		Host host = ToRound(design: gd => gd.probaAtkZombieThrower = 1);
		string screen = string.Empty;
		for (int i = 0; i < 300 && !screen.Contains("AcidOnScreen"); i++)
		{
			host.Execute("wait 0.1");
			screen = host.Execute("show");
		}
		Assert.Contains("gui texture: [TEX]-[FX]-AcidOnScreen", screen);
	}

	[Fact]
	public void AHeadshotKillsAtOnceWhileBodyAndArmHitsWearTheMobDown()
	{
		Host host = ToRound();
		AI[] mobs = WaitForMobs(host, 3);
		// A Damage of 3 on the head kills outright.
		Box(mobs[0], MobInformation.DamageBoxType.HEAD).SendMessage("Damage", 3f);
		Assert.True(mobs[0].getMobStatus().isDead);

		Box(mobs[1], MobInformation.DamageBoxType.TORSO).SendMessage("Damage", 3f);
		// The same damage on the torso does not kill.
		Assert.False(mobs[1].getMobStatus().isDead);
		Box(mobs[2], MobInformation.DamageBoxType.LEFT_ARM).SendMessage("Damage", 3f);
		host.Execute("wait 1");
		// After the arm hit, the mob has no left arm: the bone is scaled to zero and the box no
		// longer has a collider, so Box finds none.
		Assert.False(mobs[2].GetComponent<MobStatusManager>().statusInfo.hasLeftArm);
		Assert.Equal(Vector3.zero, mobs[2].transform.Find("Bone-LeftArm").localScale);
		Assert.Null(Box(mobs[2], MobInformation.DamageBoxType.LEFT_ARM));
		Box(mobs[1], MobInformation.DamageBoxType.RIGHT_ARM).SendMessage("Damage", 3f);
		// A torso hit and then an arm hit are enough to kill the second mob.
		Assert.True(mobs[1].getMobStatus().isDead);
		// The three scored kills and hits add up to 60; 35 is also the headshot worth seen in the
		// HUD test.
		Assert.Equal(35 + 10 + 15, Data.getScoreManager().getCurrentScore());
	}

	[Fact]
	public void ASoldiersHelmetOnlyStaggersHim()
	{
		// This change makes soldiers appear, which WaitForMobs for ZOMBIE_SOLDIER needs.
		Host host = ToRound(design: gd => gd.probaSpecialZombiePop = new[] { "0-1", "0-1" });
		AI soldier = WaitForMobs(host, 1, MobType.ZOMBIE_SOLDIER)[0];
		// Even 100 damage on the helmeted head does not kill; it only plays the Hurt-Head
		// animation.
		Box(soldier, MobInformation.DamageBoxType.HEAD).SendMessage("Damage", 100f);
		Assert.False(soldier.getMobStatus().isDead);
		Assert.True(soldier.GetComponent<Animation>().IsPlaying("Hurt-Head"));
		host.Execute("wait 1");
		Box(soldier, MobInformation.DamageBoxType.TORSO).SendMessage("Damage", 3f);
		host.Execute("wait 1");
		Box(soldier, MobInformation.DamageBoxType.LEFT_ARM).SendMessage("Damage", 3f);
		// A torso hit and then an arm hit, one second apart, kill the soldier for 20 points.
		Assert.True(soldier.getMobStatus().isDead);
		Assert.Equal(20, Data.getScoreManager().getCurrentScore());
	}

	[Fact]
	public void AShotStillHitsOnceTheHurtHasShakenTheCamera()
	{
		Host host = ToRound();
		Player.setHurt(WaitForMobs(host, 1)[0], false, false);
		// 1.5 seconds after a hurt shakes the camera, aiming at the head and firing must still
		// score the headshot.
		host.Execute("wait 1.5");
		host.Execute("aim Head");
		host.Execute("fire");
		Assert.Equal("35 pts", Label(host, "Label-Score"));
	}

	[Fact]
	public void AGrabbedPlayerShootsTheZombieOffHimAfterABite()
	{
		Host host = ToRound(design: gd => gd.probaAtkZombieThrower = 0);
		// Grab chance 1 on the first three mobs, so one of them should take hold of the player
		// within the minute of the loop.
		foreach (AI ai in WaitForMobs(host, 3)) ai.grabProbability = 1;
		AI biter = null;
		for (int i = 0; i < 120 && biter == null; i++)
		{
			host.Execute("wait 0.5");
			biter = Living().FirstOrDefault(ai => ai.getMobStatus().isGrabingPlayer);
		}
		float health = Player.getCurrentStatusInfo().health;
		// Waits up to four seconds for the bite to change health, then half a second more before
		// shooting the biter off.
		for (int i = 0; i < 40 && Player.getCurrentStatusInfo().health == health; i++) host.Execute("wait 0.1");
		host.Execute("wait 0.5");
		Shoot(host, Box(biter, MobInformation.DamageBoxType.TORSO));
		Assert.False(Player.isPlayerGrabbed());
	}

	[Fact]
	public void ArmourTakesTheClawsButNotBitesNorThrownObjects()
	{
		Host host = ToRound(armor: ArmorType.SAND);
		AI mob = WaitForMobs(host, 1)[0];
		StatusInfo status = Player.getCurrentStatusInfo();
		Player.setHurt(mob, false, false);
		// A claw costs 1 armour point and no health.
		Assert.Equal((100f, 24f), (status.health, status.armorPoints));
		host.Execute("wait 0.5");
		Player.setHurt(mob, false, true);
		// A bite takes 1 from health and leaves the armour at 24.
		Assert.Equal((99f, 24f), (status.health, status.armorPoints));
		host.Execute("wait 0.5");
		Player.SendMessage("DamageByProjectile", 8f);
		// A thrown object takes 8 from health, 99 to 91, and the armour is untouched.
		Assert.Equal((91f, 24f), (status.health, status.armorPoints));
	}

	[Fact]
	public void ReloadingDucksUnderAThrownObject()
	{
		Host host = ToRound(design: gd => gd.probaAtkZombieThrower = 0);
		host.Execute("wait 3");
		host.Execute("fire");
		// A mob within 8 units is told to throw at once, without waiting for its own attack.
		AI mob = Near(host, 8);
		mob.GetComponent<FXController>().AIThrowsProjectile();
		host.Execute("reload");
		host.Execute("wait 1.2");
		// Reloading while the object flies makes it miss: 1.2 seconds later it is gone and health
		// is still 100.
		Assert.Null(UnityEngine.Object.FindObjectOfType<Projectile>());
		Assert.Equal(100f, Player.getCurrentStatusInfo().health);
		// The same throw without a reload hits for 8: 100 to 92.
		mob.GetComponent<FXController>().AIThrowsProjectile();
		host.Execute("wait 1.2");
		Assert.Null(UnityEngine.Object.FindObjectOfType<Projectile>());
		Assert.Equal(92f, Player.getCurrentStatusInfo().health);
	}

	[Fact]
	public void ANurseComesOnceWithHerWaveAndHealsThePlayer()
	{
		Host host = ToRound(design: gd => gd.nursesWavePop = new[] { 1, 1 });
		Player.setHurt(WaitForMobs(host, 1)[0], false, true);
		Assert.Equal("99/100", Label(host, "Label-Health"));
		System.Collections.Generic.HashSet<AI> nurses = new System.Collections.Generic.HashSet<AI>();
		// Adds every nurse ever seen alive to the set, so nurses that were later destroyed still
		// count.
		Func<bool> nurseCame = () => { nurses.UnionWith(Living().Where(ai => ai.mobType == MobType.NURSE)); return nurses.Count > 0; };
		KillUntil(host, nurseCame);
		AI nurse = nurses.Single();
		// A destroyed nurse compares equal to null under Unity's equality, which is why null ends
		// this wait too.
		KillUntil(host, () => nurse == null || Vector3.Distance(nurse.transform.position, Levels.PlayerPosition) < 3);
		Assert.True(nurse != null);
		// When the nurse reaches the player, the NurseDoor's y angle is back to 0, within two
		// decimal places.
		Assert.Equal(0f, GameObject.Find("NurseDoor").transform.localEulerAngles.y, 2);
		KillUntil(host, () => nurseCame() && nurses.All(n => n == null));
		// Once the nurse is gone, the bite's lost point has been healed.
		Assert.Equal("100/100", Label(host, "Label-Health"));
		KillUntil(host, () => nurseCame() && Play.RoundOver());
		Assert.True(Play.RoundOver());
		// Over the whole round only one nurse came, though the round's design lists a nurse count
		// for each of two waves.
		Assert.Single(nurses);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheMetroTrainOpensItsDoorsAtItsStopAndClosesThemBeforeItLeaves()
	{
		// Level index 2, whose scene has the metro train.
		Host host = ToRound(2);
		Transform train = GameObject.Find("Train").transform;
		AnimationState doors = GameObject.Find("Train-Doors").animation["MetroDoors_open"];
		bool opened = false;
		// Records whether the door animation ever reached its end before the train passed x =
		// −5.9.
		KillUntil(host, () => { opened |= doors.time >= doors.length; return train.position.x > -5.9f; });
		Assert.True(opened);
		// Once the train is past that point, the doors are closed again, with their animation time
		// back at 0.
		Assert.Equal(0f, doors.time);
	}

	[Fact]
	public void BossRoundsSendTheBossWhenEveryLaneReachesItsWave()
	{
		Host host = ToRound(0, 9);
		// Only ordinary lanes are checked; the boss and nurse lanes are left out.
		LaneController[] lanes = ((LaneController[])UnityEngine.Object.FindObjectsOfType(typeof(LaneController))).Where(l => !l.isBossLane && !l.isNurseLane).ToArray();
		KillUntil(host, () => Living().Any(ai => ai.mobType == MobType.BOSS));
		// Every lane has seen its first two waves die (4 mobs a wave in round 9).
		Assert.All(lanes, l => Assert.True(l.getCurrentLaneWavesInfo().currentDeadBodies >= 8));
		AI boss = Living().Single(ai => ai.mobType == MobType.BOSS);
		// The boss is a soldier zombie.
		Assert.IsType<AISoldierZombie>(boss);
		KillUntil(host, Play.RoundOver);
		Assert.True(boss.getMobStatus().isDead);
		Assert.True(Play.RoundOver());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void TheRoundEndsOnTheLastDeathOfTheLastLane()
	{
		// Round 1 of the first level: 3 lanes of 2 waves of 2 mobs.
		Host host = ToRound();
		int deaths = 0;
		for (int i = 0; i < 240 && deaths < 11; i++)
		{
			// Take caps each turn at the deaths still needed, so the loop never kills more than
			// 11.
			foreach (AI ai in Living().Where(ai => Vector3.Distance(ai.transform.position, Levels.PlayerPosition) < 10).Take(11 - deaths)) { ai.DamageFromGrenade(1000); deaths++; }
			host.Execute("wait 0.5");
		}
		AI last = Near(host, 3);
		host.Execute("wait 5");
		// With the last mob still alive five seconds later, the round is not over.
		Assert.False(Play.RoundOver());
		last.DamageFromGrenade(1000);
		host.Execute("wait 2");
		// Two seconds after the last death, the round is over.
		Assert.True(Play.RoundOver());
	}

	[Fact]
	public void TheNoMobsCheckLeavesTheRoundOnWhileLanesHaveWavesToSend()
	{
		Host host = ToRound();
		RoundManager round = UnityEngine.Object.FindObjectOfType<RoundManager>();
		int deaths = 0;
		for (int i = 0; i < 240 && !Play.RoundOver(); i++)
		{
			foreach (AI ai in Living()) { ai.DamageFromGrenade(1000); deaths++; }
			// Forces the no-mobs check each turn while none are alive. If it ended the round
			// early, fewer than the 12 mobs would have died.
			round.SendMessage("checkForAvailableZombies");
			host.Execute("wait 0.5");
		}
		Assert.Equal(12, deaths);
	}

	[Fact]
	public void ACrateGivesItsWeaponOrArmour()
	{
		Host host = ToRound(armor: ArmorType.SAND);
		host.Execute("wait 3");
		LootManager loot = UnityEngine.Object.FindObjectOfType<LootManager>();
		// A weapon crate is dropped 4 units ahead of the player and half a unit up; this call
		// fills slot 3 with the uzi.
		loot.loot(Levels.PlayerPosition + new Vector3(0, 0.5f, 4), LootType.WEAPON, new[] { 0f, 1f });
		host.Execute("aim WeaponCrate");
		host.Execute("fire");
		host.Execute("wait 1");
		Assert.Contains("sprite Weapon-3: [TEX]-[GUI]-UZI", host.Execute("show"));
		Assert.Equal("90/90", Label(host, "Label-Ammo"));
		// Shooting the crate scores 30, and the uzi starts with a full 90.
		Assert.Equal("30 pts", Label(host, "Label-Score"));
		host.Execute("key E");
		host.Execute("wait 1");
		Assert.Contains("sprite Weapon-1: [TEX]-[GUI]-PISTOL", host.Execute("show"));

		Player.setHurt(WaitForMobs(host, 1)[0], false, false);
		// After a claw has taken the armour to 24, the armour crate restores it to 25.
		loot.lootArmor(Levels.PlayerPosition + new Vector3(1, 0.5f, 4));
		host.Execute("aim ArmorCrate");
		host.Execute("fire");
		Assert.Equal("25/25", Label(host, "Label-Armor"));
		Assert.Empty(Engine.Errors);
	}
}
