// Scene builder for the three levels of the level data: the avatar (camera with the pistol and the
// shop's weapons, crosshair, gyroscope), the round manager with its lanes, paths and mobs, the touch
// controls, the tutorials, the intro sequence, and the prefabs the round instantiates (HUD, loot,
// mission, shoot-to-start, cube, pause, game over and score screens, FX placeholders).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Build;

public static class Levels
{
	/// <summary>The layer of the touchable GUI colliders; the HUD's UI camera only sees it.</summary>
	public const int GuiLayer = 8;
	/// <summary>GUI screens are instantiated at the origin, so the level stands away from it; the player looks along +z.</summary>
	public static readonly Vector3 PlayerPosition = new Vector3(0, 0, 50);
	/// <summary>Boss rounds (round ids): round 9 sends the first boss, the others the second.</summary>
	public static readonly int[] BossRounds = { 9, 19 };

	public static void Register()
	{
		for (int i = 0; i < Boot.LevelScenes.Length; i++)
		{
			// The index is copied on each pass because a C# for-loop shares one variable. Lambdas
			// capturing i itself would all see 3 when the scenes load.
			int levelId = i;
			Engine.RegisterScene(Boot.LevelScenes[i], () => Level(levelId));
		}
	}

	/// <summary>
	/// Gives an offset from the player's position, so At(0, 1.75f, 6) is (0, 1.75, 56).
	/// </summary>
	static Vector3 At(float x, float y, float z) { return PlayerPosition + new Vector3(x, y, z); }

	static void Level(int levelId)
	{
		// Registers the effect, lightmap and probe resources first, before any builder below looks
		// them up by path, such as the crates' Resources.Load.
		RegisterResources();
		// One looping 120 s track per level, named by the level id, so the metro gets
		// "music-level2".
		Obj("[MANAGER]Music").Add<AudioSource>(s => { s.clip = Clip("music-level" + levelId, 120f); s.loop = true; }).gameObject.Add<MusicController>();
		Obj("[MANAGER]Sensor").Add<SensorManager>();
		// The touch controls stay off until the round manager turns them on.
		GameObject touch = Obj("[EasyTouch]");
		// The Host's fire command looks the button up by this buttonName, "Fire".
		EasyButton fire = Obj("FireButton", touch).Add<EasyButton>(b => { b.buttonName = "Fire"; b.enable = false; });
		EasyButton reload = Obj("ReloadButton", touch).Add<EasyButton>(b => { b.buttonName = "Reload"; b.enable = false; });
		EasyJoystick joystick = Obj("Joystick", touch).Add<EasyJoystick>(j => j.enable = false);
		SettingsPanel();
		Tutorials();

		// One list feeds the avatar, the HUD and the loot. A weapon's id, its list index plus one,
		// therefore agrees across all three, and the pistol is 1.
		List<Gun> guns = Guns();
		GameObject player = Avatar(guns);
		GameObject roundObject = Obj("[MANAGER]Round");
		roundObject.SetActive(false);
		RoundManager round = roundObject.Add<RoundManager>(r =>
		{
			r.roundInformation = new RoundInformation { timeBetweenRounds = 3f };
			r.staticMobs = Mobs(levelId);
			r.staticBosses = new[] { Boss("Boss-Butcher", 30, 4, 0.4f), Boss("Boss-Tank", 45, 6, 0.35f) };
			// Must be set before Lanes runs, because Lanes hands this same array to the nurse
			// lane.
			r.staticNurses = new[] { Nurse() };
			r.missionScreenGUIPrefab = MissionScreen();
			r.shootToStartPrefab = Prefab("[GUI]ShootToStart", s => s.Add<ShootToStartGUIManager>(m => m.shootToStartLabel = Label(s, "ShootToStart", "[SHOOT_TO_START]")));
			r.cubeToStartPrefab = Prefab("CubeToStart", c => { c.Add<BoxCollider>(); c.Add<MeshRenderer>(); c.Add<CubeToStart>(); });
			r.cubeToStartPos = Obj("CubeToStartPosition").transform;
			// Six units ahead of the player and 1.75 up, which is (0, 1.75, 56).
			r.cubeToStartPos.position = At(0, 1.75f, 6);
			r.scoreGUIPrefab = ScoreScreen();
			r.fireButton = fire;
			r.reloadButton = reload;
			r.currentCameraJoystick = joystick;
		});
		// Runs after the round manager exists. Each lane keeps a reference to it, and Lanes fills
		// round.lanes and round.nurseLanes.
		Lanes(levelId, round);

		Obj("[MANAGER]Avatar").Add<AvatarManager>(a =>
		{
			a.avatarInfo = new AvatarManager.AvatarInstanciationInformation { position = PlayerPosition };
			a.currentAvatar = player;
			a.roundManager = round;
			// The HUD and loot prefabs share the gun list built above.
			a.managersToInstantiate = new[] { Hud(guns), Loot(guns) };
			a.currentSequence = Intro();
			// Empty arrays are used here rather than null.
			a.weaponProperties = new AvatarManager.WeaponInstantiationProperties[0];
			a.clipAudios = new ClipAudio[0];
		});
		// Only the metro, level 2, swaps lightmaps. The names match the Lightmaps resources
		// registered in RegisterResources.
		if (levelId == 2)
			Obj("[MANAGER]Lighting").Add<LightingManager>(l => { l.lightMapsNames = new[] { "Lightmaps/Metro-Dark", "Lightmaps/Metro-Lit" }; l.probesNames = new[] { "Lightmaps/Metro-Probes-Dark", "Lightmaps/Metro-Probes-Lit" }; });
	}

	// ---------------------------------------------------------------- the avatar and its weapons

	/// <summary>A weapon the camera holds: the starting pistol, or a shop weapon with the shop's values.</summary>
	class Gun
	{
		/// <summary>
		/// WeaponType.NONE marks the pistol.
		/// </summary>
		public WeaponType type;
		public string name, icon;
		/// <summary>
		/// fireRate goes to the shooter's ProjectileFiringRate and to the loot props; damage goes
		/// to ProjectileDamage.
		/// </summary>
		public float damage, fireRate;
		/// <summary>
		/// ammo is one charger's count, and chargers is how many chargers there are, taken from the
		/// shop's nbRound.
		/// </summary>
		public int ammo, chargers;
	}

	/// <summary>The starting pistol, then every shop weapon in the order of WeaponType.</summary>
	static List<Gun> Guns()
	{
		// Reads the shop table that Boot.Build put on the config manager in the Intro scene.
		GameDesignConfigManager config = DataManager.GetInstance().getConfigManager();
		List<Gun> guns = new List<Gun> { new Gun { type = WeaponType.NONE, name = "Pistol", icon = "[TEX]-[GUI]-PISTOL", damage = 3, fireRate = 0.3f, ammo = 12, chargers = 1 } };
		// Each WeaponType except NONE is looked up in the shop table, in the enum's order.
		foreach (WeaponType type in Enum.GetValues(typeof(WeaponType)).Cast<WeaponType>().Where(t => t != WeaponType.NONE))
		{
			WeaponShopInfo shop = config.getWeaponInfo(type);
			// A higher shop speed gives a smaller firing rate: UZI speed 15 gives 0.1, and shotgun
			// speed 5 gives 0.3. A UZI carries 30 rounds per charger and has 3 chargers.
			guns.Add(new Gun { type = type, name = type.ToString(), icon = shop.iconName, damage = shop.damage, fireRate = 1.5f / shop.speed, ammo = shop.nbRoundAmmo, chargers = shop.nbRound });
		}
		return guns;
	}

	static GameObject Avatar(List<Gun> guns)
	{
		GameObject player = Obj("Player");
		player.tag = "Player";
		player.SetActive(false);
		player.Add<CharacterController>();
		player.Add<AudioSource>();
		// These sound ids match the ids that the weapon animations' playSound events carry, RELOAD
		// and HURT.
		FxAvatarController fx = player.Add<FxAvatarController>(f => f.clipAudios = new[] { Sound("THROW-HURT"), Sound("HURT"), Sound("RELOAD") });
		player.Add<PlayerStatusManager>(p =>
		{
			p.avatarFxController = fx;
			p.systemToPlay = Obj("ArmorFx", player).Add<ParticleSystem>();
			p.gameOverScreenPrefab = GameOverScreen();
		});
		player.Add<vp_FPSPlayer>(p =>
		{
			p.weaponTypes = guns.Select(g => g.type).ToArray();
			// Weapon ids start at 1, so the grenade's id is its index plus one. With no grenade,
			// FindIndex gives -1 and the id becomes 0.
			p.grenadeWeaponId = guns.FindIndex(g => g.type == WeaponType.GRENADE) + 1;
		});
		player.Add<vp_FPSCrosshair>(c =>
		{
			c.enabled = false;
			// One crosshair texture and one width per gun, in list order. The shotgun and the
			// grenade get the wider 0.08.
			c.crosshairTextures = guns.Select(g => (Texture)Texture("crosshair-" + g.name)).ToArray();
			c.crosshairWidthRatio = guns.Select(g => g.type == WeaponType.SHOTGUN || g.type == WeaponType.GRENADE ? 0.08f : 0.05f).ToArray();
		});

		GameObject cam = Obj("FPSCamera", player);
		// Camera.main finds this camera by its tag. The Host's aim command turns it and then sets
		// its vp_FPSCamera angles.
		cam.tag = "MainCamera";
		cam.Add<Camera>();
		cam.Add<GyroController>(g => g.countGUIPrefab = Prefab("[GUI]Count", c => c.Add<CountGUI>()));
		cam.Add<vp_FPSCamera>();
		Obj("WeaponCamera", cam).Add<Camera>();
		for (int i = 0; i < guns.Count; i++)
		{
			Gun gun = guns[i];
			// Each gun sits in "WeaponHolder-n" as "n-Name", where n is its list index plus one.
			// The pistol is "1-Pistol" in "WeaponHolder-1".
			GameObject weapon = Obj((i + 1) + "-" + gun.name, Obj("WeaponHolder-" + (i + 1), cam));
			// Idle loops. Reload and Grabbed each play their sound at time 0 through a playSound
			// event.
			weapon.Add<Animation>(a => a.clips = new[] { Anim("Idle", 1f, WrapMode.Loop), Anim("Fire", 0.15f), Anim("Reload", 1.2f, WrapMode.Default, Mark(0f, "playSound", "RELOAD")), Anim("Grabbed", 0.5f, WrapMode.Default, Mark(0f, "playSound", "HURT")) });
			// isMob is false here, and the avatar's sound controller is set on these weapon event
			// controllers.
			weapon.Add<AnimEventsController>(e => { e.isMob = false; e.avatarSoundFxController = fx; });
			weapon.Add<vp_FPSWeapon>();
			// The magazine starts full: count and max both take one charger's ammo, which is 12
			// for the pistol.
			weapon.Add<vp_FPSShooter>(s => { s.ProjectileDamage = gun.damage; s.ProjectileFiringRate = gun.fireRate; s.AmmoCount = s.AmmoMaxCount = gun.ammo; });
		}
		return player;
	}

	// ---------------------------------------------------------------- the lanes and the mobs

	static void Lanes(int levelId, RoundManager round)
	{
		// Every path ends at At(0, 0, 0), the player's spot, after a point 1.2 units in front of
		// it. The middle lane has two paths: one from z 24 straight ahead and one starting from x
		// 3.
		List<LaneController> lanes = new List<LaneController>
		{
			Lane("Lane-0", 0, round, Path(At(-9, 0, 22), At(-6, 0, 14), At(-2.5f, 0, 6), At(-0.6f, 0, 1.2f), At(0, 0, 0))),
			Lane("Lane-1", 1, round, Path(At(0, 0, 24), At(0.5f, 0, 15), At(-0.5f, 0, 7), At(0, 0, 1.2f), At(0, 0, 0)), Path(At(3, 0, 24), At(1.5f, 0, 12), At(0.3f, 0, 5), At(0.1f, 0, 1.2f), At(0, 0, 0))),
			Lane("Lane-2", 2, round, Path(At(9, 0, 22), At(6, 0, 14), At(2.5f, 0, 6), At(0.6f, 0, 1.2f), At(0, 0, 0))),
		};
		if (levelId == 2)
		{
			// The metro's train: it rolls in, opens its doors, lets its mobs out, and leaves.
			GameObject train = Obj("Train");
			train.Add<MeshRenderer>();
			Transform start = Obj("Train-Start").transform, stop = Obj("Train-Stop").transform, end = Obj("Train-End").transform;
			// The train itself starts on the start mark, 40 units to the left.
			start.position = train.transform.position = At(-40, 0, 16);
			stop.position = At(-6, 0, 16);
			end.position = At(40, 0, 16);
			// ClampForever holds the doors on their last frame after they open. The single clip is
			// also set as the default clip.
			Animation doors = Obj("Train-Doors", train).Add<Animation>(a => { a.clips = new[] { Anim("MetroDoors_open", 1.5f, WrapMode.ClampForever) }; a.clip = a.clips[0]; });
			// Lane ids stay fixed: 0 to 2 on foot, 3 for the metro, 4 for the boss and 5 for the
			// nurse. The boss lane is therefore 4 whether or not the metro exists.
			LaneController metro = Lane("Lane-Metro", 3, round, Path(At(-6, 0, 15), At(-4, 0, 9), At(-1.5f, 0, 4), At(-0.4f, 0, 1.2f), At(0, 0, 0)));
			metro.isRandomLane = true;
			metro.throwingForbidden = true;
			metro.environementGameObjectToTrigger = train;
			metro.posStart = start; metro.posTransition = stop; metro.posEnd = end;
			metro.animToTrigger = new[] { doors };
			lanes.Add(metro);
		}
		LaneController boss = Lane("Lane-Boss", 4, round, Path(At(0, 0, 30), At(0, 0, 18), At(0, 0, 8), At(0, 0, 1.2f), At(0, 0, 0)));
		boss.isBossLane = true;
		// ToArray gives the lane its own copy, so changes made on the lane do not touch the static
		// BossRounds.
		boss.bossRoundId = BossRounds.ToArray();
		boss.bossWaveIndex = 2;
		lanes.Add(boss);

		// The nurse comes in through a door on the right; the trigger that closes it stands on her path past it.
		GameObject door = Obj("NurseDoor");
		// The door stands on the nurse path's first point, and its trigger stands on the second
		// point, At(5, 0, 4).
		door.transform.position = At(8, 0, 6);
		LaneController nurse = Lane("Lane-Nurse", 5, round, Path(At(8, 0, 6), At(5, 0, 4), At(2, 0, 2), At(0.5f, 0, 1.2f), At(0, 0, 0)));
		nurse.isNurseLane = true;
		// This is the same array reference the round manager holds.
		nurse.staticNurses = round.staticNurses;
		// Disabled until started; once started, it turns the door 90 degrees about y in 0.8 s.
		nurse.doorEvent = door.Add<TweenRotation>(t => { t.enabled = false; t.to = new Vector3(0, 90, 0); t.duration = 0.8f; });
		nurse.nurseTriggerObject = Obj("NurseDoorTrigger").Add<NurseDoorPositionTrigger>();
		nurse.nurseTriggerObject.transform.position = At(5, 0, 4);

		// The nurse lane goes only into nurseLanes, not into lanes.
		round.lanes = lanes.ToArray();
		round.nurseLanes = new[] { nurse };
	}

	static LaneController Lane(string name, int id, RoundManager round, params InterpolatePath[] paths)
	{
		GameObject lane = Obj(name);
		// Each path object moves under its lane's object.
		foreach (InterpolatePath path in paths) path.transform.parent = lane.transform;
		// Defaults to empty boss rounds and animations, which the metro and boss lanes then
		// replace.
		return lane.Add<LaneController>(l => { l.laneName = name; l.laneId = id; l.roundManager = round; l.paths = paths; l.bossRoundId = new int[0]; l.animToTrigger = new Animation[0]; });
	}

	/// <summary>A path through the points, with smooth nodes about two units apart between them.</summary>
	static InterpolatePath Path(params Vector3[] points)
	{
		GameObject path = Obj("Path");
		return path.Add<InterpolatePath>(p =>
		{
			p.nodesBetweenPoints = 3;
			// Each point becomes a child transform "Point-i" of the path, placed at that world
			// position, and nodesBetweenPoints is set to 3.
			p.pathToInterpolate = points.Select((point, i) => { Transform t = Obj("Point-" + i, path).transform; t.position = point; return t; }).ToArray();
		});
	}

	static MobInformation[] Mobs(int levelId)
	{
		MobInformation zombie = Info(MobType.ZOMBIE,
			Look(MobInformation.ZombieBaseType.BUSINESS_MAN, Mob("Zombie-BusinessMan", MobType.ZOMBIE)),
			Look(MobInformation.ZombieBaseType.GRANNY, Mob("Zombie-Granny", MobType.ZOMBIE)),
			Look(MobInformation.ZombieBaseType.HIPSTER, Mob("Zombie-Hipster", MobType.ZOMBIE)),
			Look(MobInformation.ZombieBaseType.PUNK, Mob("Zombie-Punk", MobType.ZOMBIE)),
			Look(MobInformation.ZombieBaseType.WOMAN, Mob("Zombie-Woman", MobType.ZOMBIE)));
		MobInformation soldier = Info(MobType.ZOMBIE_SOLDIER, Look(MobInformation.ZombieBaseType.SOLDIER, Mob("Zombie-Soldier", MobType.ZOMBIE_SOLDIER)));
		// Level 1, the street, swaps soldiers for bikers and mecanos. The biker reuses the punk
		// look with its own prefab.
		if (levelId == 1)
			return new[] { zombie, Info(MobType.BIKER, Look(MobInformation.ZombieBaseType.PUNK, Mob("Zombie-Biker", MobType.BIKER))), Info(MobType.MECANO, Look(MobInformation.ZombieBaseType.MECANO, Mob("Zombie-Mecano", MobType.MECANO))) };
		return new[] { zombie, soldier };
	}

	static MobInformation Boss(string name, float health, float damage, float speed)
	{
		// A boss uses the soldier look with its own prefab, then overrides speed, health and
		// damage. The Butcher gets 0.4, 30 and 4.
		MobInformation boss = Info(MobType.BOSS, Look(MobInformation.ZombieBaseType.SOLDIER, Mob(name, MobType.BOSS)));
		boss.navInfo.speed = speed;
		boss.specificValues.health = health;
		boss.specificValues.damage = damage;
		return boss;
	}

	static MobInformation Nurse()
	{
		return Info(MobType.NURSE, Look(MobInformation.ZombieBaseType.WOMAN, Mob("Nurse", MobType.NURSE)));
	}

	static MobInformation Info(MobType type, params MobInformation.ZombieBaseStaticInfo[] looks)
	{
		return new MobInformation { mobType = type, zombieBases = looks };
	}

	static MobInformation.ZombieBaseStaticInfo Look(MobInformation.ZombieBaseType baseType, GameObject prefab)
	{
		// Tells the nurse apart by the AINurse component that Mob adds for MobType.NURSE. She gets
		// kiss hearts, no projectile and no danger sign. Effect names match the "Prefab/FX/"
		// resources.
		bool nurse = prefab.GetComponent<AINurse>() != null;
		return new MobInformation.ZombieBaseStaticInfo
		{
			baseType = baseType,
			generatedPrefab = prefab,
			fxInfo = new MobInformation.MobFxInformation
			{
				deathFxPrefabNames = new[] { "Blood-Splash" },
				decapitFxPrefabNames = new[] { "Blood-Neck" },
				decapitLAFxPrefabNames = new[] { "Blood-Arm" },
				decapitRAFxPrefabNames = new[] { "Blood-Arm" },
				hurtFxPrefabNames = new[] { "Blood-Hurt" },
				projectileFxPrefabNames = nurse ? new string[0] : new[] { "Projectile" },
				kissFxPrefabNames = nurse ? new[] { "Kiss-Hearts" } : new string[0],
				blobShadowName = "BlobShadow",
				dangerGizmoName = nurse ? string.Empty : "DangerSign",
			}
		};
	}

	/// <summary>
	/// A mob: its brain, motor, animations (clips with lengths), sounds and effects on the root (its
	/// capsule is off, shots go to the boxes), and its damage boxes: the body, the head on the neck
	/// bone and the arms on the arm bones, bones hidden when the part is lost. Soldiers, bikers and
	/// bosses wear a helmet; mecanos lose no arms; the nurse has a body box only.
	/// </summary>
	static GameObject Mob(string name, MobType type)
	{
		return Prefab(name, mob =>
		{
			bool nurse = type == MobType.NURSE, mecano = type == MobType.MECANO;
			// Soldiers, bosses and bikers wear a helmet. The helmet flag also picks their AI and
			// adds a head-hurt clip.
			bool helmet = type == MobType.ZOMBIE_SOLDIER || type == MobType.BOSS || type == MobType.BIKER;
			mob.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
			mob.Add<CapsuleCollider>(c => { c.enabled = false; c.center = new Vector3(0, 1f, 0); });
			mob.Add<AudioSource>();
			mob.Add<Animation>(a => a.clips = MobClips(nurse, mecano, helmet));
			mob.Add<AIMotor>();
			// The nurse check comes first, then the helmet check. Bikers and bosses therefore get
			// AISoldierZombie too, while plain zombies and mecanos get AISimpleZombie.
			AI ai = nurse ? mob.Add<AINurse>() : helmet ? mob.Add<AISoldierZombie>() : (AI)mob.Add<AISimpleZombie>();
			ai.mobType = type;
			mob.Add<AIAnimation>(a => { a.isNurse = nurse; a.isMecano = mecano; });
			mob.Add<MobStatusManager>();
			mob.Add<MobFxController>(f => f.clipAudios = new[] { Sound("WALK"), Sound("ATTACK"), Sound("HURT"), Sound("DEATH") });
			mob.Add<AnimEventsController>();
			Obj("Mesh", mob).Add<SkinnedMeshRenderer>();

			// The neck and arm bones made below are stored on this component.
			FXController fx = mob.Add<FXController>();
			// The body box sits on the root, which has no ScaleBonesTest, so it cannot be
			// dismembered.
			Box(mob, "Body", ai, MobInformation.DamageBoxType.TORSO, new Vector3(0, 1.1f, 0), new Vector3(0.5f, 0.7f, 0.3f), false);
			// The nurse stops here, with her body box only.
			if (nurse) return;
			GameObject neck = Bone(mob, "Bone-Neck", new Vector3(0, 1.5f, 0));
			fx.neckBone = neck.transform;
			// The helmet flag passes through to the box: a helmeted head is marked as a soldier
			// head and cannot be damaged.
			Box(neck, "Head", ai, MobInformation.DamageBoxType.HEAD, new Vector3(0, 0.15f, 0), new Vector3(0.3f, 0.3f, 0.3f), helmet);
			// Mecanos stop after the head, so they lose no arms.
			if (mecano) return;
			GameObject left = Bone(mob, "Bone-LeftArm", new Vector3(-0.35f, 1.45f, 0)), right = Bone(mob, "Bone-RightArm", new Vector3(0.35f, 1.45f, 0));
			fx.laBone = left.transform;
			fx.raBone = right.transform;
			Box(left, "LeftArm", ai, MobInformation.DamageBoxType.LEFT_ARM, new Vector3(0, -0.3f, 0), new Vector3(0.15f, 0.6f, 0.15f), false);
			// Each arm box hangs 0.3 down from its bone; the bones sit 0.35 either side of the
			// centre and 1.45 up.
			Box(right, "RightArm", ai, MobInformation.DamageBoxType.RIGHT_ARM, new Vector3(0, -0.3f, 0), new Vector3(0.15f, 0.6f, 0.15f), false);
		});
	}

	static GameObject Bone(GameObject parent, string name, Vector3 at)
	{
		GameObject bone = Obj(name, parent);
		bone.transform.localPosition = at;
		// Box looks for this component on its parent to decide whether the part can be lost.
		bone.Add<ScaleBonesTest>();
		return bone;
	}

	/// <summary>A damage box; a box on a bone takes the bone with it (scaled away) when it is lost.</summary>
	static void Box(GameObject parent, string name, AI ai, MobInformation.DamageBoxType type, Vector3 at, Vector3 size, bool helmet)
	{
		GameObject box = Obj(name, parent);
		box.transform.localPosition = at;
		box.Add<BoxCollider>(c => c.size = size);
		// This is null for a box on the mob's root, so canBeDismember is false there.
		ScaleBonesTest bone = parent.GetComponent<ScaleBonesTest>();
		box.Add<DamageBox>(d =>
		{
			d.mobAI = ai;
			d.damageBoxType = type;
			d.canBeDismember = bone != null;
			d.boneScale = bone;
			d.soldierHead = helmet;
			d.canBeDamaged = !helmet;
		});
	}

	/// <summary>
	/// The mob's clips with their events: sounds as the walks, attacks, hurts and deaths start;
	/// AIAnimation.walkEnd as a walk or scream loop ends; the claw and bite hits and the throw's
	/// launch halfway through their clips.
	/// </summary>
	static AnimationClip[] MobClips(bool nurse, bool mecano, bool helmet)
	{
		// Sounding puts a playSound event at time 0 ahead of any other events. Walk adds walkEnd
		// at the clip's end, so Walk("walk", 1f) carries playSound WALK at 0 and walkEnd at 1.
		AnimationClip Sounding(string name, float length, string sound, params AnimationEvent[] more) { return Anim(name, length, WrapMode.Default, more.Prepend(Mark(0f, "playSound", sound)).ToArray()); }
		AnimationClip Walk(string name, float length) { return Sounding(name, length, "WALK", Mark(length, "walkEnd")); }
		// The nurse has six clips: a walk, one death, a kiss and a three-part fear.
		if (nurse)
			return new[] { Walk("walk", 1f), Sounding("dead", 1.2f, "DEATH"), Anim("kiss", 1.5f), Anim("fearStart", 0.5f), Anim("fearLoop", 1f), Anim("fearStop", 0.5f) };
		// Clips shared by every other mob: the idle scream ends with walkEnd at 2 s, the claw hits
		// at 0.4 of 0.8 s, and the bite hits at 0.3 of 0.6 s.
		List<AnimationClip> clips = new List<AnimationClip>
		{
			Walk("walk", 1f), Anim("Idle-Scream", 2f, WrapMode.Default, Mark(2f, "walkEnd")), Sounding("Dead01", 1.2f, "DEATH"), Sounding("Dead02", 1.4f, "DEATH"), Sounding("Dead-Head", 1f, "DEATH"),
			Sounding("Attack-Claw", 0.8f, "ATTACK", Mark(0.4f, "clawHits")), Anim("Idle", 1f), Anim("Idle-Debile", 1.2f),
			Anim("Grab-Start", 0.5f), Anim("Grab-Loop", 0.8f), Sounding("Grab-Bite", 0.6f, "ATTACK", Mark(0.3f, "biteHits")), Anim("Grab-End", 0.6f),
		};
		// Mecanos get a single body hurt. The rest get three walks, two body hurts, two arm hurts
		// and a throw that launches at 0.6 of 1.2 s.
		if (mecano)
			clips.Add(Sounding("Hurt-Body", 0.6f, "HURT"));
		else
			clips.AddRange(new[] { Walk("walk01", 1f), Walk("walk02", 1.1f), Walk("walk03", 0.9f), Sounding("Hurt-Body01", 0.6f, "HURT"), Sounding("Hurt-Body02", 0.7f, "HURT"), Sounding("Hurt-Larm", 0.8f, "HURT"), Sounding("Hurt-Rarm", 0.8f, "HURT"), Sounding("Attack-Throw", 1.2f, "ATTACK", Mark(0.6f, "throwLaunches")) });
		// Only helmeted mobs get a head-hurt clip.
		if (helmet)
			clips.Add(Sounding("Hurt-Head", 0.7f, "HURT"));
		return clips.ToArray();
	}

	static AnimationClip Anim(string name, float length, WrapMode wrap = WrapMode.Default, params AnimationEvent[] events)
	{
		return new AnimationClip(name, length) { wrapMode = wrap, events = events };
	}

	/// <summary>An animation event: at that time of its clip, the function is sent to the clip's object, with the text if there is one.</summary>
	static AnimationEvent Mark(float time, string function, string text = null)
	{
		// stringParameter stays null when no text is given.
		return new AnimationEvent { time = time, functionName = function, stringParameter = text };
	}

	/// <summary>
	/// The id keeps its case while the clip name is lower-cased and 0.5 s long, so "RELOAD" gives
	/// the clip "reload".
	/// </summary>
	static ClipAudio Sound(string id) { return new ClipAudio { clipId = id, clip = Clip(id.ToLowerInvariant(), 0.5f) }; }

	/// <summary>Blank effects, registered where FXController and the level's scripts load them.</summary>
	static void RegisterResources()
	{
		// The paths under "Prefab/FX/" match the effect names in Look and the crates'
		// Resources.Load paths.
		foreach (string fx in new[] { "Blood-Splash", "Blood-Neck", "Blood-Arm", "Blood-Hurt", "Kiss-Hearts", "BlobShadow", "Crate-Pop", "Crate-Open" })
			Engine.RegisterResource("Prefab/FX/" + fx, Prefab(fx, f => f.Add<ParticleSystem>()));
		// The danger sign holds a looping particle system on a child.
		Engine.RegisterResource("Prefab/FX/DangerSign", Prefab("DangerSign", d => Obj("DangerSign-Particles", d).Add<ParticleSystem>(p => p.loop = true)));
		Engine.RegisterResource("Prefab/FX/Projectile", Prefab("Projectile", p => { p.Add<Rigidbody>(); p.Add<MeshRenderer>(); p.Add<Projectile>(); }));
		foreach (string map in new[] { "Metro-Dark", "Metro-Lit" })
			Engine.RegisterResource("Lightmaps/" + map, Texture(map));
		// The probe names match those that the metro's LightingManager asks for.
		foreach (string probes in new[] { "Metro-Probes-Dark", "Metro-Probes-Lit" })
			Engine.RegisterResource("Lightmaps/" + probes, new LightProbes { name = probes });
	}

	// ---------------------------------------------------------------- loot

	static GameObject Loot(List<Gun> guns)
	{
		// The LootManager sits on a prefab that the avatar manager is given to instantiate.
		return Prefab("[MANAGER]Loot", m => m.Add<LootManager>(l =>
		{
			l.weaponCrate = Crate("WeaponCrate", false);
			l.armorCrate = Crate("ArmorCrate", true);
			l.lootProps = Enum.GetValues(typeof(LootableWeaponType)).Cast<LootableWeaponType>().Select(type =>
			{
				// Loot type k pairs with WeaponType value k + 1. First throws if no gun has that
				// type.
				Gun gun = guns.First(g => g.type == (WeaponType)((int)type + 1));
				// nbAmmo counts every charger: UZI 30 × 3 = 90, and shotgun 8 × 2 = 16.
				return new LootableWeaponProps { type = type, weaponId = guns.IndexOf(gun) + 1, nbAmmo = gun.ammo * gun.chargers, fireRate = gun.fireRate };
			}).ToArray();
		}));
	}

	static GameObject Crate(string name, bool armor)
	{
		return Prefab(name, c =>
		{
			// The crate has a 0.6 cube collider, and FloatLoop and RotationLoop are added to it.
			c.Add<BoxCollider>(b => b.size = new Vector3(0.6f, 0.6f, 0.6f));
			Obj(name + "-Mesh", c).Add<MeshRenderer>();
			c.Add<FloatLoop>(f => { f.floatFactor = 0.5f; f.oscillationOffset = 0.1f; });
			c.Add<RotationLoop>(r => r.speed = 0.3f);
			// Loads the pop and open effects that RegisterResources put under these paths.
			c.Add<LootWeapon>(w => { w.isArmor = armor; w.fxPrefabWhenPop = (GameObject)Resources.Load("Prefab/FX/Crate-Pop"); w.fxPrefabWhenDestroyed = (GameObject)Resources.Load("Prefab/FX/Crate-Open"); });
		});
	}

	// ---------------------------------------------------------------- GUI

	/// <summary>A button tapped through the HUD's UI camera: a collider on the GUI layer.</summary>
	static GameObject Touchable(GameObject parent, string name, GameObject target, string function, Vector3 at, Vector3 size, string sprite = null)
	{
		GameObject b = Button(parent, name, target, function, sprite);
		// The HUD's UICamera receives events only on layer 8, mask 1 << 8 = 256. A button off this
		// layer gets no taps through it.
		b.layer = GuiLayer;
		b.transform.localPosition = at;
		b.GetComponent<BoxCollider>().size = size;
		return b;
	}

	/// <summary>
	/// A 40 by 30 collider size, used by close targets centred on their popup.
	/// </summary>
	static readonly Vector3 FullScreen = new Vector3(40, 30, 0.1f);

	static void Tutorials()
	{
		GameObject root = Obj("[GUI]Tutorials");
		TutoManager tutos = root.Add<TutoManager>();
		GameObject Popup(string name)
		{
			GameObject popup = Obj("Tuto-" + name, root);
			// Each popup grows from 0.01 to full scale in 0.3 s with an overshooting ease, then
			// sends onTweenComplete to the tutorial root.
			popup.Add<NGUITweenAnimation>(t => { t.tweenType = NGUITweenAnimationType.STRETCH; t.stretchFrom = Vector3.one * 0.01f; t.stretchTo = Vector3.one; t.time = 0.3f; t.target = root; t.callWhenComplete = "onTweenComplete"; t.easeType = iTween.EaseType.easeOutBack; });
			Sprite(popup, "Tuto-" + name + "-Picture", "[TEX]-[GUI]-Tuto-" + name);
			Label(popup, "Tuto-" + name + "-Title", "[TUTO_" + name + "_TITLE]");
			Label(popup, "Tuto-" + name + "-Text", "[TUTO_" + name + "]");
			// Tapping anywhere in the full-size box sends clickToDisappear to the TutoManager's
			// object.
			Touchable(popup, "Tuto-" + name + "-Close", root, "clickToDisappear", Vector3.zero, FullScreen);
			return popup;
		}
		tutos.throwTuto = Popup("THROWER");
		tutos.soldierTuto = Popup("SOLDIER");
		tutos.nurseTuto = Popup("NURSE");
		tutos.cleanerTuto = Popup("CLEANER");
		tutos.bikerTuto = Popup("BIKER");
	}

	static CinematicSequence Intro()
	{
		GameObject intro = Obj("[CINEMATIC]Intro");
		CinematicSequence.Shot Shot(string name, Vector3 from, Vector3 to, float duration)
		{
			// Each shot has its own disabled camera and two marks. The start mark looks 20 units
			// ahead of the player and the end mark 10 units ahead, both 1 unit up.
			Camera cam = Obj(name, intro).Add<Camera>(c => c.enabled = false);
			Transform a = Obj(name + "-From", intro).transform, b = Obj(name + "-To", intro).transform;
			a.position = from; b.position = to;
			a.LookAt(PlayerPosition + new Vector3(0, 1, 20)); b.LookAt(PlayerPosition + new Vector3(0, 1, 10));
			return new CinematicSequence.Shot { camera = cam, from = a, to = b, duration = duration };
		}
		// Two 3 s shots: a pan across the street ahead of the player, then a move from 6 units
		// behind the player to 1 unit behind.
		return intro.Add<CinematicSequence>(s => s.shots = new[] { Shot("IntroCamera-Street", At(-10, 6, 35), At(10, 4, 30), 3f), Shot("IntroCamera-Player", At(0, 3, -6), At(0, 1.8f, -1), 3f) });
	}

	static GameObject Hud(List<Gun> guns)
	{
		return Prefab("[GUI]Hud", hud =>
		{
			hud.tag = "[GUI]Hud";
			// Child 0 is the HUD's camera (the pause turns it off); it also turns taps into clicks.
			GameObject cam = Obj("HudCamera", hud);
			cam.transform.localPosition = new Vector3(0, 0, -10);
			// Depth 2 draws this camera over cameras with a lower depth.
			cam.Add<Camera>(c => c.depth = 2);
			// Receives events only from the GUI layer, 1 << 8.
			cam.Add<UICamera>(u => u.eventReceiverMask = 1 << GuiLayer);

			// Each pulse is a disabled 0.15 s scale tween that sends its named callback to the HUD
			// root when it finishes.
			TweenScale Pulse(Component widget, string onFinished) { return widget.gameObject.Add<TweenScale>(t => { t.enabled = false; t.duration = 0.15f; t.eventReceiver = hud; t.callWhenFinished = onFinished; }); }
			UILabel health = Label(hud, "Label-Health"), armor = Label(hud, "Label-Armor"), ammo = Label(hud, "Label-Ammo"), score = Label(hud, "Label-Score");
			Pulse(health, "HpScaleComplete");
			Pulse(armor, "ArmorScaleComplete");
			Pulse(score, "ScoreScaleComplete");
			// Each overlay starts as fully transparent red; Flash tweens it to half-alpha red.
			UIWidget Overlay(string name) { return Obj(name, hud).Add<UIWidget>(w => w.color = new Color(1, 0, 0, 0)); }
			TweenColor Flash(UIWidget w, float duration) { return w.gameObject.Add<TweenColor>(t => { t.enabled = false; t.from = new Color(1, 0, 0, 0); t.to = new Color(1, 0, 0, 0.5f); t.duration = duration; }); }
			Flash(Overlay("[FX]Damage"), 0.2f);
			UIWidget caught = Overlay("[FX]CaughtOnScreen"), shake = Overlay("[FX]ShakePhone");
			GameObject reload = Touchable(hud, "Reload", null, "reloadByButton", new Vector3(8, -4, 0), Vector3.one, "[TEX]-[GUI]-Reload");
			GameObject pause = Touchable(hud, "Pause", hud, "pauseGame", new Vector3(-8, 5, 0), Vector3.one, "[TEX]-[GUI]-PauseButton");
			GameObject fps = Obj("FPS", hud);
			fps.Add<GUIText>();
			fps.Add<HUDFPS>();

			hud.Add<HudSystem>(h =>
			{
				h.healthPointsLabel = health; h.armorPointsLabel = armor; h.ammoLabel = ammo; h.scoreLabel = score;
				h.heartTween = Pulse(Sprite(hud, "Heart", "[TEX]-[GUI]-Heart"), "HeartBeatComplete");
				h.armorTween = Pulse(Sprite(hud, "ArmorIcon", "[TEX]-[GUI]-Armor"), "ArmorBeatComplete");
				h.reloadButton = reload.GetComponent<UIButtonMessage>();
				// HUD weapon ids are the list index plus one, the same numbering the player and
				// the loot use.
				h.weapons = guns.Select((g, i) => new HudSystem.AvailableWeaponsHud { id = i + 1, texture = Sprite(hud, "Weapon-" + (i + 1), g.icon) }).ToArray();
				h.pauseMenuPrefab = PauseMenu();
				// This is the sprite that Button added as the pause button's child,
				// "Pause-Sprite".
				h.pauseButtonSprite = pause.GetComponentInChildren<UISprite>();
				h.pauseButton = pause.Add<UIImageButton>(b => { b.target = h.pauseButtonSprite; b.normalSprite = "[TEX]-[GUI]-PauseButton"; });
				h.caughtOnScreenTweenColor = Flash(caught, 0.3f);
				h.shakeTweenColor = Flash(shake, 0.3f);
				// A 0.1 s ping-pong shift of 0.2 on x that reports to the HUD root when it
				// finishes.
				h.shakeTweenPosition = shake.gameObject.Add<TweenPosition>(t => { t.enabled = false; t.to = new Vector3(0.2f, 0, 0); t.duration = 0.1f; t.style = UITweener.Style.PingPong; t.eventReceiver = hud; t.callWhenFinished = "OnSkakeTweenPosComplete"; });
				h.colorHpFull = Color.white;
				h.colorHpEmpty = Color.red;
				h.bloodOnScreenPrefab = Prefab("[FX]BloodOnScreen", b => b.Add<BloodOnScreenFX>(f => f.bloodOnScreenTexture = Texture("[TEX]-[FX]-BloodOnScreen")));
				h.permaBloodOnScreenPrefab = Prefab("[FX]PermaBloodOnScreen", b => b.Add<BloodOnScreenFX>(f => { f.bloodOnScreenTexture = Texture("[TEX]-[FX]-BloodOnScreen"); f.loops = true; }));
				h.acidOnScreenPrefab = Prefab("[FX]AcidOnScreen", b => b.Add<BloodOnScreenFX>(f => f.bloodOnScreenTexture = Texture("[TEX]-[FX]-AcidOnScreen")));
			});
		});
	}

	static UISprite[] Stars(GameObject parent, string name, string sprite)
	{
		// Three stars, one for each of the three objectives Boot.Level gives every round.
		return Enumerable.Range(0, 3).Select(i => Sprite(parent, name + "-" + i, sprite)).ToArray();
	}

	static UILabel[] Objectives(GameObject parent, string name)
	{
		return Enumerable.Range(0, 3).Select(i => Label(parent, name + "-" + i)).ToArray();
	}

	static GameObject MissionScreen()
	{
		return Prefab("[GUI]MissionScreen", m =>
		{
			// The background fades in from transparent white over 0.5 s.
			Sprite(m, "Mission-Background", "[TEX]-[GUI]-MissionBackground").gameObject.Add<TweenColor>(t => { t.from = new Color(1, 1, 1, 0); t.to = Color.white; t.duration = 0.5f; });
			m.Add<MissionScreenGUI>(g =>
			{
				g.missionTitle = Label(m, "Mission-Title", "[MISSION]");
				g.stars = Stars(m, "Mission-Star", "[TEX]-[GUI]-Star");
				g.failedStars = Stars(m, "Mission-StarFailed", "[TEX]-[GUI]-StarFailed");
				g.objectivesLabels = Objectives(m, "Mission-Objective");
				g.fakeButton = Touchable(m, "Mission-Close", m, "clickToDisappear", Vector3.zero, FullScreen);
			});
		});
	}

	/// <summary>The confirm box of the pause menu: its buttons' target is set by the menu.</summary>
	static GameObject ConfirmBox()
	{
		return Prefab("[GUI]ConfirmBox", c =>
		{
			GameObject yes = Button(c, "Confirm-Yes", null, "confirm"), no = Button(c, "Confirm-No", null, "cancel");
			c.Add<ConfirmBoxGUI>(b => { b.titleLabel = Label(c, "Confirm-Title"); b.yesLabel = Label(yes, "Confirm-Yes-Label"); b.noLabel = Label(no, "Confirm-No-Label"); });
		});
	}

	/// <summary>
	/// The settings panel that the pause menu finds by name: it stays active, its content hidden until
	/// options opens it. The flags wait in a hidden group (the panel's start shows the current one),
	/// fade in when it opens, then have it keep the current language's flag only.
	/// </summary>
	static void SettingsPanel()
	{
		// The flag buttons are moved into a group under the panel.
		GameObject panel = Menus.SettingsPanel(null), flags = Obj("Flags", panel);
		foreach (GameObject flag in panel.GetComponent<SettingsManager>().languageButtons)
		{
			flag.transform.parent = flags.transform;
			// Each flag fades in over 0.3 s and then sends enableFlags to the panel.
			flag.Add<TweenAlpha>(t => { t.from = 0f; t.to = 1f; t.duration = 0.3f; t.eventReceiver = panel; t.callWhenFinished = "enableFlags"; });
		}
		// Hides each child and its descendants while the panel itself stays active.
		foreach (Transform child in panel.transform) child.gameObject.SetActiveRecursively(false);
	}

	static GameObject PauseMenu()
	{
		return Prefab("[GUI]PauseMenu", p => p.Add<PauseMenuManager>(m =>
		{
			m.levelText = Label(p, "Pause-Level");
			m.stars = Stars(p, "Pause-Star", "[TEX]-[GUI]-Star");
			m.failedStars = Stars(p, "Pause-StarFailed", "[TEX]-[GUI]-StarFailed");
			m.objectivesLabels = Objectives(p, "Pause-Objective");
			m.buttonMessage = Button(p, "Resume", null, "pauseGame", "[TEX]-[GUI]-PlayButton").GetComponent<UIButtonMessage>();
			m.conformBoxPrefab = ConfirmBox();
			// The menu's own buttons target the menu object, while the resume button's target is
			// left null.
			Button(p, "Pause-Retry", p, "retry", "[TEX]-[GUI]-Retry");
			Button(p, "Pause-Levels", p, "goToMainMenu", "[TEX]-[GUI]-Levels");
			Button(p, "Pause-Options", p, "goToOptions", "[TEX]-[GUI]-Settings");
			Button(p, "Pause-Shop", p, "goToShop", "[TEX]-[GUI]-Shop");
		}));
	}

	static GameObject GameOverScreen()
	{
		return Prefab("[GUI]GameOver", g => g.Add<GameOverGUIManager>(m =>
		{
			m.gameOverTitle = Label(g, "GameOver-Title", "[GAME_OVER]");
			m.newStuffToBuy = Label(g, "GameOver-NewStuff");
			// A disabled 0.5 s ping-pong pulse up to 1.2 scale.
			m.newStuffScale = m.newStuffToBuy.gameObject.Add<TweenScale>(t => { t.enabled = false; t.to = Vector3.one * 1.2f; t.duration = 0.5f; t.style = UITweener.Style.PingPong; });
			Button(g, "GameOver-Retry", g, "retry", "[TEX]-[GUI]-Retry");
			Button(g, "GameOver-Levels", g, "goToMainMenu", "[TEX]-[GUI]-Levels");
			Button(g, "GameOver-Shop", g, "goToShop", "[TEX]-[GUI]-Shop");
			Button(g, "GameOver-Next", g, "nextRound", "[TEX]-[GUI]-Next");
		}));
	}

	static GameObject ScoreScreen()
	{
		return Prefab("[GUI]Score", s => s.Add<ScoreGUIManager>(m =>
		{
			m.levelClaredTitle = Label(s, "Score-Title", "[ROUND_CLEARED]");
			m.scoreLabel = Label(s, "Score-Points");
			m.goldLabel = Label(s, "Score-Gold");
			m.bestScoreNotReached = Label(s, "Score-Best");
			m.stars = Stars(s, "Score-Star", "[TEX]-[GUI]-Star");
			m.failedStars = Stars(s, "Score-StarFailed", "[TEX]-[GUI]-StarFailed");
			// One stretch per star, from double size down to normal in 0.3 s, with
			// startAutomatically off.
			m.starsTween = m.stars.Select(star => star.gameObject.Add<NGUITweenAnimation>(t => { t.startAutomatically = false; t.tweenType = NGUITweenAnimationType.STRETCH; t.stretchFrom = Vector3.one * 2f; t.stretchTo = Vector3.one; t.time = 0.3f; })).ToArray();
			m.objectivesLabels = Objectives(s, "Score-Objective");
			m.highScore = Sprite(s, "Score-HighScore", "[TEX]-[GUI]-HighScore").gameObject;
			m.highScore.Add<NGUITweenAnimation>(t => { t.startAutomatically = false; t.tweenType = NGUITweenAnimationType.STRETCH; t.stretchFrom = Vector3.one * 2f; t.stretchTo = Vector3.one; t.time = 0.3f; });
			m.newStuffToBuy = Label(s, "Score-NewStuff");
			m.newStuffScale = m.newStuffToBuy.gameObject.Add<TweenScale>(t => { t.enabled = false; t.to = Vector3.one * 1.2f; t.duration = 0.5f; t.style = UITweener.Style.PingPong; });
			// Each button sends its function to the score screen's own object.
			Button(s, "Score-Next", s, "nextRound", "[TEX]-[GUI]-Next");
			Button(s, "Score-Retry", s, "retry", "[TEX]-[GUI]-Retry");
			Button(s, "Score-Shop", s, "goToShop", "[TEX]-[GUI]-Shop");
			Button(s, "Score-Levels", s, "goToMainMenu", "[TEX]-[GUI]-Levels");
		}));
	}
}
