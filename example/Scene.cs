using UnityEngine;

/// <summary>
/// Builds the scene that the scripts look up, as the host's scene file would: the world, the
/// controllers, the intro, the sound, the panels, the kiosks and the crowds. Nothing is drawn, so
/// every texture is a blank one.
/// </summary>
public static class Scene {

	public static World world;
	public static TOD tod;
	public static InfoBoxGui info;
	public static Button infoButton;
	public static Button tawafButton;
	public static Button athanButton;
	public static Spawn_Script walkers;
	public static Spawn_Script prayers;

	// Platform 1, where the player starts and the crowds are.
	const float ground = 2.6f;

	/// <summary>
	/// An empty engine with the phone or the desktop player, then the scene on it; its scripts wake
	/// on the first frame. With tilt the phone player has no right stick and turns by tilting.
	/// </summary>
	public static void Build(bool desktop, bool tilt = false) {
		Engine.Reset();
		Random.InitState(1);
		if (desktop) {
			Application.platform = RuntimePlatform.WindowsPlayer;
			SystemInfo.deviceType = DeviceType.Desktop;
		}
		new GameObject("Assets");
		Make("kaaba_look_at", null, new Vector3(0, 8, 0)).tag = "kaaba_look_at";
		tod = Make("tod", null, Vector3.zero).AddComponent<TOD>();
		tod.tag = "tod";
		tod.Tod = 5.5f;

		BuildWorld(tilt);
		BuildIntro();
		BuildSound();
		info = Make("info", null, Vector3.zero).AddComponent<InfoBoxGui>();
		info.guiStyle = new GUIStyle();
		// The panel tells its scroll arrows apart by their textures.
		info.upArrow = new Texture2D(1, 1);
		info.downArrow = new Texture2D(1, 1);
		Make("share", null, Vector3.zero).AddComponent<ShareGui>().animationSpeed = 300;
		Moon moon = Make("moon", null, new Vector3(0, 200, 300)).AddComponent<Moon>();
		moon.smallMoonScale = 10;
		moon.bigMoonScale = 30;
		GameObject floor = Make("floor", null, new Vector3(0, ground - 0.5f, 0));
		floor.tag = "floor";
		floor.layer = 9;
		floor.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);

		infoButton = Kiosk("kiosk_info", new Vector3(0, ground, -32), "Kaaba", 0);
		athanButton = Kiosk("kiosk_athan", new Vector3(-20, ground, -32), "athan", 0);
		tawafButton = Kiosk("kiosk_tawaf", new Vector3(20, ground, -32), "Tawaf", 7);
		GameObject arrows = new GameObject("tawaf_arrows");
		arrows.AddComponent<Renderer>().material.color = new Color(1, 1, 1, 0);
		tawafButton.tawafArrows = Engine.Prefab(arrows);

		walkers = BuildWalkers();
		prayers = BuildPrayers();
	}

	static void BuildWorld(bool tilt) {
		GameObject worldObject = Make("world", null, Vector3.zero);
		worldObject.tag = "world";
		worldObject.AddComponent<AudioSource>().clip = AudioClip.Create("athan", 30 * 8000, 1, 8000, false, false);
		world = worldObject.AddComponent<World>();
		world.controllerTypes = new GameObject[] { DesktopController(), TouchController(tilt) };
		world.startPoint = Make("start", null, new Vector3(0, 0, -40)).transform;
		world.startPointPlatformLevel = 1;
		world.lookAtObjects = new Transform[13];
		for (int i = 0; i < 13; i++) {
			world.lookAtObjects[i] = Make("look_at_" + i, null, new Vector3(0, ground + 3, -31)).transform;
		}
		// The Tawaf arrows stand between the start and the Kaaba.
		world.lookAtObjects[7].position = new Vector3(0, ground, -12);
	}

	static void BuildIntro() {
		GameObject menu = Engine.Prefab(Make("menu_camera", null, new Vector3(0, 12, -40)));
		menu.AddComponent<Camera>();
		menu.AddComponent<MobileBloom>();
		menu.AddComponent<AudioListener>();
		menu.AddComponent<MenuCamera>().rotationSpeed = 5;
		BlackScreen blackScreen = Make("black_screen", null, Vector3.zero).AddComponent<BlackScreen>();
		blackScreen.todScript = tod;
		blackScreen.menuCameraPrefab = menu;
		blackScreen.fadeSpeed = 1;
	}

	static void BuildSound() {
		AudioMixer mixer = Make("mixer", null, Vector3.zero).AddComponent<AudioMixer>();
		mixer.athanVolume = 1;
		mixer.gebetVolume = 0.8f;
		mixer.whisperVolume = 0.5f;
		mixer.buzzVolume = 0.2f;
		mixer.dayAmbientVolume = 0.6f;
		mixer.nightAmbientVolume = 0.4f;
		mixer.insideAmbientVolume = 0.7f;
		mixer.insideMinimumVolume = 0.2f;
		mixer.windVolume = 0.3f;
		mixer.footStepsVolume = 0.5f;
		// Day, night, wind and inside, from the middle of the courtyard.
		GameObject ambient = Make("mainAmbient", null, Vector3.zero);
		ambient.tag = "mainAmbient";
		for (int i = 0; i < 4; i++) {
			ambient.AddComponent<AudioSource>().loop = true;
		}
		GameObject lamp = Make("light", null, new Vector3(5, ground + 3, -30));
		lamp.tag = "light";
		lamp.AddComponent<AudioSource>().loop = true;
		// The arcades south of the start: past their inner face the player is inside.
		GameObject inside = Make("inside_boundary", null, new Vector3(0, 20, -60));
		inside.layer = 12;
		inside.AddComponent<BoxCollider>().size = new Vector3(400, 40, 20);
	}

	static GameObject TouchController(bool tilt) {
		GameObject root = new GameObject("touch");
		GameObject rig = Make("rig", root.transform, Vector3.zero);
		GameObject player = Player(rig.transform);
		mobileControl control = player.AddComponent<mobileControl>();
		control.cameraPivot = player.transform.GetChild(0);
		control.forwardSpeed = 4;
		control.backwardSpeed = 3;
		control.sidestepSpeed = 3;
		control.runningSpeed = 8;
		control.jumpSpeed = 16;
		control.inAirMultiplier = 0.25f;
		control.rotationSpeed = new Vector2(60, 40);
		control.tiltPositiveYAxis = 0.6f;
		control.tiltNegativeYAxis = 0.4f;
		control.tiltXAxisMinimum = 0.1f;
		control.floorRayMask = 1 << 9;
		control.worldLayerMask = ~((1 << 8) | (1 << 12));

		GameObject marker = new GameObject("marker");
		marker.tag = "particles";
		marker.AddComponent<Animator>();
		BoxCollider markerBox = marker.AddComponent<BoxCollider>();
		markerBox.isTrigger = true;
		markerBox.size = new Vector3(1, 4, 1);

		// The left stick draws its hints last, so that its tap hint is what GUI.color holds.
		iPadGui iPad = Make("ipad", root.transform, Vector3.zero).AddComponent<iPadGui>();
		iPad.iPadTexture = new Texture2D(1, 1);
		if (!tilt) {
			control.rotateTouchPad = Stick("right", root.transform, new Vector3(0.8f, 0.1f, 0), iPad, marker);
		}
		MyJoystick left = Stick("left", root.transform, new Vector3(0.1f, 0.1f, 0), iPad, marker);
		iPad.myJoystick = left;
		control.moveTouchPad = left;
		Engine.Prefab(marker);
		return Engine.Prefab(root);
	}

	static MyJoystick Stick(string side, Transform root, Vector3 position, iPadGui iPad, GameObject marker) {
		GameObject stick = Make(side, root, position);
		stick.AddComponent<GUITexture>();
		Make("bounds", stick.transform, Vector3.zero).AddComponent<GUITexture>();
		MyJoystick joystick = stick.AddComponent<MyJoystick>();
		joystick.joyStickAreaPosition = side;
		joystick.rayLayerMask = (1 << 9) | (1 << 11);
		joystick.hitParticlesPrefab = marker;
		joystick.joyStickTutTexture = new Texture2D(1, 1);
		joystick.tapTutTexture = new Texture2D(1, 1);
		joystick.iPadGUI = iPad;
		return joystick;
	}

	static GameObject DesktopController() {
		GameObject player = Player(null);
		player.AddComponent<CharacterMotor>().movement.runningSpeed = 6;
		player.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		player.transform.GetChild(0).GetChild(0).gameObject.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseY;
		return Engine.Prefab(player);
	}

	// player (controller) > pivot > camera, as both controllers have them.
	static GameObject Player(Transform parent) {
		GameObject player = Make("player", parent, Vector3.zero);
		player.tag = "Player";
		player.layer = 8;
		CharacterController controller = player.AddComponent<CharacterController>();
		controller.height = 3;
		controller.radius = 0.5f;
		GameObject pivot = Make("pivot", player.transform, new Vector3(0, 1, 0));
		GameObject camera = Make("camera", pivot.transform, Vector3.zero);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<MobileBloom>();
		// The walk bob's clip loops and steps twice a round.
		camera.AddComponent<Animator>().clips = new AnimationClip[] { Clip("bounce", 1, "FootStep", 0.25f, "FootStep", 0.75f) };
		camera.AddComponent<AudioSource>().clip = AudioClip.Create("footstep", 2000, 1, 8000, false, false);
		WalkingBounce bounce = camera.AddComponent<WalkingBounce>();
		bounce.bounceSpeed = 0.3f;
		bounce.maxSpeed = 5;
		return player;
	}

	// parent > button (the kiosk's push clip ends opening the panel), light_button, trigger.
	static Button Kiosk(string name, Vector3 position, string buttonType, int textIndex) {
		GameObject kiosk = Make(name, null, position);
		GameObject buttonObject = Make("button", kiosk.transform, new Vector3(0, 1.5f, 0));
		buttonObject.tag = "button";
		buttonObject.layer = 11;
		buttonObject.AddComponent<BoxCollider>().size = new Vector3(1, 1, 0.3f);
		Button button = buttonObject.AddComponent<Button>();
		button.buttonType = buttonType;
		button.textIndex = textIndex;
		buttonObject.AddComponent<Animation>().clip = Clip("push", 0.5f, "ActivateInfoBox", 0.5f);
		Make("light_button", kiosk.transform, new Vector3(0, 2, 0)).AddComponent<Light>();
		GameObject trigger = Make("trigger", kiosk.transform, Vector3.zero);
		BoxCollider box = trigger.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(16, 8, 16);
		trigger.AddComponent<Button_Trigger>();
		return button;
	}

	// A group with its own trigger, west of the Kaaba, spawning walkers on a pingPong path; a weak
	// system spawns one of its two.
	static Spawn_Script BuildWalkers() {
		GameObject group = Make("walkers", null, new Vector3(-40, ground, 0));
		BoxCollider box = group.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(30, 10, 30);
		Spawn_Script spawn = group.AddComponent<Spawn_Script>();
		spawn.groupTransform = group.transform;
		spawn.changePlatformLevel = true;
		spawn.pathEven = true;
		spawn.platformLevel = 1;
		spawn.spawnPrefabs = new GameObject[] { Walker("walk_a", -5), Walker("walk_b", 5) };
		spawn.prayingManPrefabs = new GameObject[0];
		spawn.spawnPositions = new Transform[] { Make("spot_0", group.transform, new Vector3(-5, 0, -5)).transform, Make("spot_1", group.transform, new Vector3(5, 0, -5)).transform };
		spawn.weakSystemSpawnCount = 1;
		return spawn;
	}

	// walker > shadow, follower (path) > model (looks) > rig (animator) > six body parts.
	static GameObject Walker(string pathName, float x) {
		GameObject walker = new GameObject("walker");
		walker.tag = "walking_Man";
		GameObject shadow = Make("shadow", walker.transform, Vector3.zero);
		GameObject follower = Make("follower", walker.transform, Vector3.zero);
		GameObject model = Make("model", follower.transform, Vector3.zero);
		GameObject rig = Body(model, false);
		rig.transform.localPosition = new Vector3(0, 1, 0);
		rig.AddComponent<HideCharacter>();
		rig.GetComponent<Animator>().clips = new AnimationClip[] {
			Clip("walking", 1), Clip("stop walking", 0.5f, "AIToIdle", 0.5f), Clip("idle switch", 0.5f, "AIToWalk", 0.5f)
		};
		BlobShadow blob = shadow.AddComponent<BlobShadow>();
		blob.characterHips = rig.transform.GetChild(3);
		blob.movingCharacter = true;
		FollowPath path = follower.AddComponent<FollowPath>();
		path.model = model.transform;
		path.modelRigg = rig.transform;
		path.pathName = pathName;
		path.loopType = "pingPong";
		path.walkingSpeed = 1.2f;
		path.rotationSpeed = 1;
		iTweenPath nodes = follower.AddComponent<iTweenPath>();
		nodes.pathName = pathName;
		// The middle node is off the middle until the path is evened.
		nodes.nodes = new Vector3[] { new Vector3(-40 + x, 0, -10), new Vector3(-40 + x, 0, -6), new Vector3(-40 + x, 0, 10) };
		follower.AddComponent<iTweenConstantSpeed>();
		return Engine.Prefab(walker);
	}

	// A group with two compound triggers, east of the Kaaba: a praying follower and a sitting figure,
	// with the leading praying man in the last slot.
	static Spawn_Script BuildPrayers() {
		GameObject group = Make("prayers", null, new Vector3(40, ground, 0));
		Spawn_Script spawn = group.AddComponent<Spawn_Script>();
		spawn.compoundTriggers = true;
		for (int i = 0; i < 2; i++) {
			GameObject trigger = Make("Compound_" + i, group.transform, new Vector3(0, 0, i * 12 - 6));
			BoxCollider box = trigger.AddComponent<BoxCollider>();
			box.isTrigger = true;
			box.size = new Vector3(20, 10, 14);
			trigger.AddComponent<CompoundTrigger>();
		}
		spawn.groupTransform = group.transform;
		spawn.spawnPrefabs = new GameObject[] { Prayer(true), Sitter() };
		spawn.prayingManPrefabs = new GameObject[] { Prayer(false), Prayer(false) };
		spawn.spawnPositions = new Transform[3];
		for (int i = 0; i < 3; i++) {
			spawn.spawnPositions[i] = Make("spot_" + i, group.transform, new Vector3(i * 2 - 2, 0, 4)).transform;
		}
		spawn.weakSystemSpawnCount = 2;
		return spawn;
	}

	// praying man (looks) > rig (prayer, animator with a clip for each stage, voice) > body parts;
	// a still shadow.
	static GameObject Prayer(bool follower) {
		GameObject man = new GameObject("praying_man");
		GameObject rig = Body(man, follower);
		Make("shadow", man.transform, Vector3.zero).AddComponent<BlobShadow>().characterHips = rig.transform.GetChild(3);
		rig.AddComponent<AudioSource>();
		rig.AddComponent<Praying>();
		rig.GetComponent<Animator>().clips = new AnimationClip[] {
			Clip("praying", 2), Clip("to_arms_crossed", 1.5f, "ArmsCrossed", 1.5f), Clip("arms_crossed", 1),
			Clip("praying_complete", 4, "PlayAllaAkbar", 0.5f, "PlayAlhamd", 1.5f, "ArmsCrossed", 4),
			Clip("praying_to_sitting", 2, "PlayAllaAkbar", 0.5f, "SittingAndBreathing", 2),
			Clip("praying_sitting_short", 3, "PlayAllaAkbar", 0.5f, "BowReverse", 3),
			Clip("bow_reverse", 2, "PlayAllaAkbar", 0.5f, "SittingAndBreathing", 2),
			Clip("friedensGruss", 4, "PlaySalam", 0.5f, "SittingAndBreathing", 4),
			Clip("stand_up", 2, "PlayAllaAkbar", 0.5f, "StartAgain", 2), Clip("sitting_breathing", 1), Clip("start_again", 1),
			Clip("whispern", 1), Clip("allahuakbar", 1), Clip("alhamd", 1), Clip("salam", 1)
		};
		// The greeting's second salam, to the left, is clip 1.
		AnimationEvent left = new AnimationEvent();
		left.functionName = "PlaySalam";
		left.time = 2.5f;
		left.intParameter = 1;
		rig.GetComponent<Animator>().clips[7].AddEvent(left);
		return Engine.Prefab(man);
	}

	static GameObject Sitter() {
		GameObject sitter = new GameObject("sitting_man");
		sitter.AddComponent<Animator>().clips = new AnimationClip[] { Clip("sitting", 2) };
		sitter.AddComponent<Animate>();
		sitter.AddComponent<Sitting_Group>().randomPose = true;
		return Engine.Prefab(sitter);
	}

	// The looks on the owner and a rig under it with the animator and six body parts: hair, face,
	// cloth, hips and two beards, shown only when picked.
	static GameObject Body(GameObject owner, bool follower) {
		GameObject rig = Make("rig", owner.transform, Vector3.zero);
		rig.AddComponent<Animator>();
		rig.AddComponent<Animate>();
		string[] parts = { "hair", "face", "cloth", "hips", "beard_1", "beard_2" };
		foreach (string part in parts) {
			GameObject partObject = Make(part, rig.transform, Vector3.zero);
			partObject.AddComponent<SkinnedMeshRenderer>().enabled = !part.StartsWith("beard");
		}
		CharacterConfig config = owner.AddComponent<CharacterConfig>();
		config.follower = follower;
		config.randomBeard = true;
		config.randomClothes = true;
		config.randomHair = true;
		config.bodyParts = new GameObject[] { Part(rig, 0), Part(rig, 1), Part(rig, 2) };
		config.beards = new GameObject[] { Part(rig, 4), Part(rig, 5) };
		return rig;
	}

	static GameObject Part(GameObject rig, int index) {
		return rig.transform.GetChild(index).gameObject;
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition) {
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent;
		}
		go.transform.localPosition = localPosition;
		return go;
	}

	// A clip with its events as (function name, time) pairs.
	static AnimationClip Clip(string name, float length, params object[] events) {
		AnimationClip clip = new AnimationClip();
		clip.name = name;
		clip.length = length;
		for (int i = 0; i < events.Length; i += 2) {
			AnimationEvent e = new AnimationEvent();
			e.functionName = (string)events[i];
			e.time = System.Convert.ToSingle(events[i + 1]);
			clip.AddEvent(e);
		}
		return clip;
	}
}
