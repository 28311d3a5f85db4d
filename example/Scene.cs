/*
 * Builds the scene from Make calls that create a named object, hang it under a parent, place it
 * and set it active or not, then wires the managers' fields to the objects and clips made along
 * the way. The level-selection panel gets three groups of ten buttons from Buttons, and Level
 * builds each of the 30 level templates, using Enemy for the three floating foes in each. Parents
 * are made before their children, because Make reads the parent's transform when placing a child.
 */
using UnityEngine;

/// <summary>
/// The game's scene, built in code as the engine would load it from a scene file: the camera, the
/// sound and ad managers, the UI panels with the level buttons, and the 30 level prefabs.
/// </summary>
public static class Scene {
	/// <summary>
	/// Unloads what was there, builds the scene and runs its first frame.
	/// </summary>
	public static void Load() {
		// Running Reset before anything is made lets Load be called again, as the tests do after
		// changing prefs, without the new objects living beside the old ones.
		Engine.Reset();
		GameObject camera = Make("Main Camera", null);
		// Camera.main finds the camera by this tag, so without it every screen-to-world conversion
		// would get no camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 0, -10);

		GameObject uiObject = Make("UIManager", null);
		GameObject main = Make("MainPanel", uiObject);
		GameObject sound = Make("SoundManager", null);
		sound.AddComponent<AudioSource>();
		SoundManager soundManager = sound.AddComponent<SoundManager>();
		soundManager.soundOnBtn = Make("SoundOn", main);
		soundManager.soundOffBtn = Make("SoundOff", main);
		soundManager.mainMenuRef = Clip("MainMenuMusic");
		soundManager.gamplayRef = Clip("GameplayMusic");
		soundManager.levelSelectionRef = Clip("LevelSelectionMusic");
		soundManager.levelCompleteRef = Clip("LevelCompleteSound");
		soundManager.gameOverRef = Clip("GameOverSound");
		soundManager.pauseRef = Clip("PauseSound");
		soundManager.instructionRef = Clip("InstructionSound");
		Make("AdMobManager", null).AddComponent<AdMobManager>();

		UIManager ui = uiObject.AddComponent<UIManager>();
		ui.mainPanel = main;
		// Passing false builds the panel inactive, so it and everything under it stay hidden until
		// UI code turns the panel on.
		ui.levelSelectionPanel = Make("LevelSelection", uiObject, false);
		OpenCloseLevel openClose = ui.levelSelectionPanel.AddComponent<OpenCloseLevel>();
		openClose.HomeA = Make("HomeA", ui.levelSelectionPanel);
		openClose.SubLevelA = Make("SubLevelA", ui.levelSelectionPanel, false);
		ui.starText = Make("StarText", ui.levelSelectionPanel).AddComponent<tk2dTextMesh>();
		ui.notEnoughMsg = Make("NotEnough", ui.levelSelectionPanel).AddComponent<tk2dTextMesh>();
		// Starting numbers 1, 11 and 21 give the groups levels 1–10, 11–20 and 21–30; only group A
		// starts active, while B and C wait behind their ClosedLevel covers.
		ui.LevelA = Buttons("LevelA", ui.levelSelectionPanel, 1, true);
		ui.ClosedLevelB = Make("ClosedLevelB", ui.levelSelectionPanel);
		ui.LevelB = Buttons("LevelB", ui.levelSelectionPanel, 11, false);
		ui.ClosedLevelC = Make("ClosedLevelC", ui.levelSelectionPanel);
		ui.LevelC = Buttons("LevelC", ui.levelSelectionPanel, 21, false);

		ui.gamePlayPanel = Make("GamePlay", uiObject, false);
		ui.timerText = Make("Timer", ui.gamePlayPanel, false).AddComponent<tk2dTextMesh>();
		GameObject joystick = Make("Joystick", ui.gamePlayPanel);
		joystick.tag = "joystick";
		joystick.AddComponent<VPad>();
		ui.gameOverPanel = Make("GameOver", uiObject, false);
		ui.completeLevel = Make("Complete", uiObject, false);
		ui.starCollectLevel = Make("CollectedStars", ui.completeLevel).AddComponent<tk2dTextMesh>();
		ui.nextButton = Make("Next", ui.completeLevel);
		ui.pausePanel = Make("Pause", uiObject, false);
		ui.videoPanel = Make("Video", uiObject, false);

		// The prefabs' root stays inactive, so they are neither found nor woken; only their copies play.
		GameObject prefabs = Make("Prefabs", null, false);
		GameObject death = Make("DeathParticle", prefabs);
		AudioClip pop = Clip("PopSound");
		AudioClip collect = Clip("StarSound");
		// Templates are appended to ui.levels in order 1 to 30, all sharing one death particle and
		// the same pop and star clips.
		for (int n = 1; n <= 30; n++) {
			ui.levels.Add(Level(n, prefabs, death, pop, collect));
		}
		Engine.Frame(0.02f);
	}

	static GameObject Level(int n, GameObject prefabs, GameObject death, AudioClip pop, AudioClip collect) {
		GameObject level = Make("Level" + n, prefabs);
		LevelManager manager = level.AddComponent<LevelManager>();
		manager.LevelName = "Level" + n;
		manager.no_of_Zombie = 2;
		manager.total_star = 3;
		manager.maxTime = 120;

		GameObject hero = Make("Hero", level, true, -4, 0);
		hero.tag = "Player";
		hero.AddComponent<Rigidbody2D>();
		hero.AddComponent<Animator>();
		hero.AddComponent<Collider2D>();
		hero.AddComponent<MoveLeftAndRightPhysics>().deathParticle = death;
		hero.AddComponent<LimitVelocity>();
		GameObject balloons = Make("Balloons", hero, true, 0, 1);
		for (int i = 1; i <= 2; i++) {
			// x = i - 1.5 puts Balloon1 at -0.5 and Balloon2 at 0.5, one over each side of the
			// hero, both a unit above it through the Balloons holder.
			GameObject balloon = Make("Balloon" + i, balloons, true, i - 1.5f, 0);
			balloon.AddComponent<Collider2D>();
			balloon.AddComponent<BalloonScript>().popSound = pop;
		}
		// 0.6 below the centre is just under the hero's default 1 by 1 box, whose bottom edge is
		// at -0.5.
		Make("groundCheck", hero, true, 0, -0.6f);

		GameObject enemy1 = Enemy("Enemy1", level, 3, 2, "EnemyBalloon1");
		enemy1.AddComponent<EnemyFlap>().deathParticle = death;
		// Enemy makes the balloon the first child of Balloons, so GetChild(0) reaches it; the
		// tests see Enemy1 gone after a single touch of this balloon.
		enemy1.transform.Find("Balloons").GetChild(0).gameObject.AddComponent<EnemyBallon>().popSound = pop;
		GameObject enemy2 = Enemy("Enemy2", level, 3, -1, "EnemyBalloon2");
		enemy2.AddComponent<EnemyFlap>().deathParticle = death;
		GameObject twoColor = enemy2.transform.Find("Balloons").GetChild(0).gameObject;
		// The sprite starts named Balloon, and secBalloon is what the tests find on it after the
		// first touch, so this enemy takes two touches.
		twoColor.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "Balloon" };
		TwoColorBalloon balloon2 = twoColor.AddComponent<TwoColorBalloon>();
		balloon2.popSound = pop;
		balloon2.secBalloon = new Sprite { name = "SecondBalloon" };
		Enemy("Drifter", level, 0, 3, "DrifterBalloon").AddComponent<TwoColorEnemy>().deathParticle = death;

		for (int i = 1; i <= 3; i++) {
			// x = 2i - 4 and y = 2 - i place the three stars at (-2, 1), (0, 0) and (2, -1).
			GameObject star = Make("Star" + i, level, true, 2 * i - 4, 2 - i);
			star.AddComponent<Collider2D>().isTrigger = true;
			star.AddComponent<CollectStar>().collect = collect;
		}
		GameObject fireball = Make("Fireball", level);
		fireball.tag = "Fireball";
		fireball.AddComponent<Collider2D>().isTrigger = true;
		fireball.AddComponent<FireBall>();
		GameObject platform = Make("Platform", level, true, 0, -3.5f);
		platform.tag = "Platform";
		// NameToLayer gives 8 for Platform, so a Linecast with mask 1 << 8, that is 256, sees this
		// collider and skips colliders on layer 0.
		platform.layer = LayerMask.NameToLayer("Platform");
		// 8 wide and 0.5 high around y = -3.5, so its top edge is at -3.25.
		platform.AddComponent<Collider2D>().size = new Vector2(8, 0.5f);
		return level;
	}

	// An enemy on balloons, tagged Enemy, that floats: the first child holds its one balloon, then
	// TopCheck above and SideCheck ahead.
	static GameObject Enemy(string name, GameObject level, float x, float y, string balloonName) {
		GameObject enemy = Make(name, level, true, x, y);
		enemy.tag = "Enemy";
		// Zero gravity keeps the enemy floating; the tests see gravityScale become 1 once its
		// balloon is gone.
		enemy.AddComponent<Rigidbody2D>().gravityScale = 0;
		enemy.AddComponent<Collider2D>();
		Make(balloonName, Make("Balloons", enemy, true, 0, 1)).AddComponent<Collider2D>();
		Make("TopCheck", enemy, true, 0, 1.6f);
		Make("SideCheck", enemy, true, 0.6f, 0);
		return enemy;
	}

	// Each level button: its lock first, its label, then its star readout holding the count.
	static GameObject Buttons(string name, GameObject panel, int first, bool active) {
		GameObject group = Make(name, panel, active);
		// Ten buttons per group: with first = 11 the loop names Level11 through Level20 and gives
		// each that number to load.
		for (int n = first; n < first + 10; n++) {
			GameObject button = Make("Level" + n, group);
			Make("Lock", button);
			Make("Label", button);
			GameObject stars = Make("Stars", button, false);
			Make("StarIcon", stars);
			Make("Count", stars).AddComponent<tk2dTextMesh>();
			button.AddComponent<tk2dUIItem>();
			button.AddComponent<UICoreButton>().loadLevelIndex = n;
		}
		return group;
	}

	static GameObject Make(string name, GameObject parent, bool active = true, float x = 0, float y = 0) {
		GameObject made = new GameObject(name);
		if (parent) {
			// The parent is attached before localPosition is set, so x and y are offsets from the
			// parent; with a null parent they are world coordinates.
			made.transform.parent = parent.transform;
		}
		made.transform.localPosition = new Vector3(x, y, 0);
		made.SetActive(active);
		return made;
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}
}
