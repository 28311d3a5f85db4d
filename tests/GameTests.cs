/*
 * Drives the built scene through the same seams the console host uses — SendMessage,
 * tk2dUIItem.Tap, Engine.Touch, Input and fixed 0.02-second frames — and asserts on which objects
 * are live, on text meshes, on the music source and on PlayerPrefs. Small helpers resolve names to
 * the last live match and turn seconds into frames, and Play and Win script the common
 * open-a-level and clear-a-level sequences. Timing asserts bracket a delay from both sides,
 * checking that something is absent just before and present just after a wait.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test loads the example's scene with PlayerPrefs cleared and drives it as the host does.
/// </summary>
public class GameTests {
	/// <summary>
	/// xUnit makes a new instance for each fact, so this runs before every one; prefs are cleared
	/// before Load because the scene reads SoundState while loading.
	/// </summary>
	public GameTests() {
		PlayerPrefs.DeleteAll();
		Scene.Load();
	}

	/// <summary>
	/// Last throws when nothing live matches, so a missing object fails the test at the lookup;
	/// with several matches it takes the last in Engine.Live's order.
	/// </summary>
	static GameObject Find(string name) => Engine.Live().Last(g => g.name == name);
	/// <summary>
	/// Only live objects count, so a hidden panel or a destroyed object reads as not shown.
	/// </summary>
	static bool Shown(string name) => Engine.Live().Any(g => g.name == name);
	static string Text(string name) => Find(name).GetComponent<tk2dTextMesh>().text;
	static void Send(string name, string method) => Find(name).SendMessage(method);
	static void Touch(string a, string b) => Engine.Touch(Find(a), Find(b));
	static AudioSource Music => Find("SoundManager").GetComponent<AudioSource>();

	/// <summary>
	/// Same rounding as the host's wait: 0.1 seconds is 5 frames, 2.1 is 105 and 3.1 is 155; unlike
	/// the host it does not stop when the game quits.
	/// </summary>
	static void Wait(float seconds) {
		for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) {
			Engine.Frame(0.02f);
		}
	}

	/// <summary>
	/// Find("Level" + level) reaches the selection button rather than the template, since templates
	/// sit under the inactive Prefabs root and are not live; the 0.1-second wait is five frames for
	/// the level to start.
	/// </summary>
	static void Play(int level) {
		Send("UIManager", "showLevelSelctionPanel");
		Find("Level" + level).GetComponent<tk2dUIItem>().Tap();
		Wait(0.1f);
	}

	/// <summary>
	/// EnemyBalloon2 is touched twice because its first touch only swaps its sprite; 2.1 seconds
	/// covers the delay before Complete, which the winning test places after 1.8 and by 2.1
	/// seconds.
	/// </summary>
	static void Win() {
		Touch("EnemyBalloon1", "Hero");
		Touch("EnemyBalloon2", "Hero");
		Touch("EnemyBalloon2", "Hero");
		Wait(2.1f);
	}

	/// <summary>
	/// Swaps the console writer so a fact can search what was printed; finally puts the real writer
	/// back even if the action throws.
	/// </summary>
	static string Output(Action act) {
		TextWriter console = Console.Out;
		StringWriter written = new StringWriter();
		Console.SetOut(written);
		try {
			act();
		} finally {
			Console.SetOut(console);
		}
		return written.ToString();
	}

	[Fact]
	public void StartShowsMainPanelMusicAndStoredSoundState() {
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("LevelSelection"));
		Assert.Equal("MainMenuMusic", Music.clip.name);
		Assert.True(Music.isPlaying);
		Assert.True(Shown("SoundOn"));
		Assert.False(Shown("SoundOff"));

		// SoundState 1 stored before reloading makes the scene start silent with the off button
		// showing.
		PlayerPrefs.SetInt("SoundState", 1);
		Scene.Load();
		Assert.False(Music.isPlaying);
		Assert.True(Shown("SoundOff"));
		Assert.False(Shown("SoundOn"));
	}

	[Fact]
	public void LevelSelectionShowsLocksStarsAndCovers() {
		Send("UIManager", "showLevelSelctionPanel");
		Assert.False(Find("Level1").transform.Find("Lock").gameObject.activeSelf);
		Assert.True(Find("Level2").transform.Find("Lock").gameObject.activeSelf);
		Assert.Equal("Stars: 0", Text("StarText"));

		// With three levels unlocked, 2 and 3 stars stored and a reward of 4, the star text totals
		// 2 + 3 + 4 = 9.
		PlayerPrefs.SetInt("Unlocked Levels_GameNameA", 3);
		PlayerPrefs.SetInt("Level1", 2);
		PlayerPrefs.SetInt("Level2", 3);
		PlayerPrefs.SetInt("Reward", 4);
		Send("UIManager", "showLevelSelctionPanel");
		for (int n = 1; n <= 10; n++) {
			Assert.Equal(n > 3, Find("Level" + n).transform.Find("Lock").gameObject.activeSelf);
		}
		Assert.Equal("2", Find("Level1").transform.Find("Stars").Find("Count").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("3", Find("Level2").transform.Find("Stars").Find("Count").GetComponent<tk2dTextMesh>().text);
		Assert.Equal("Stars: 9", Text("StarText"));
		Assert.True(Shown("ClosedLevelB") && Shown("ClosedLevelC"));
		Assert.False(Shown("LevelB") || Shown("LevelC"));
	}

	[Fact]
	public void LevelButtonStartsItsLevelAndIsDeafOnceLeft() {
		Send("UIManager", "showLevelSelctionPanel");
		tk2dUIItem button = Find("Level1").GetComponent<tk2dUIItem>();
		button.Tap();
		Wait(0.1f);
		Assert.False(Shown("LevelSelection"));
		Assert.Equal("GamePlay", Find("Level1(Clone)").transform.parent.name);
		// The template's maxTime of 120 seconds reads as 2:00.
		Assert.Equal("2:00", Text("Timer"));
		Assert.Equal("GameplayMusic", Music.clip.name);
		Assert.True(Music.isPlaying);

		// Tapping the same button again after the selection panel has closed must not start a
		// second copy.
		button.Tap();
		Wait(0.1f);
		Assert.Single(Engine.Live(), g => g.name == "Level1(Clone)");
	}

	[Fact]
	public void HeroMovesIsCappedFlapsAndWraps() {
		Play(1);
		GameObject hero = Find("Hero");
		Rigidbody2D body = hero.GetComponent<Rigidbody2D>();
		Animator animator = hero.GetComponent<Animator>();
		Send("Joystick", "PressLeft");
		Wait(0.2f);
		Assert.True(body.velocity.x < 0);
		Assert.Equal(1, animator.parameters["GoLeft"]);

		Send("Joystick", "Reset");
		Input.SetAxis("Horizontal", 1);
		float before = body.velocity.x;
		Wait(0.2f);
		Assert.True(body.velocity.x > before);
		Assert.Equal(1, animator.parameters["GoRight"]);

		// With maxSpeed 3, a velocity of 8 is clamped to exactly 3 after one frame.
		hero.GetComponent<MoveLeftAndRightPhysics>().maxSpeed = 3;
		body.velocity = new Vector2(8, 0);
		Wait(0.02f);
		Assert.Equal(3, body.velocity.x);

		body.velocity = new Vector2(0, -2);
		Send("UIManager", "HeroFlap");
		Wait(0.02f);
		Assert.True(body.velocity.y > 2.5f);
		Assert.Equal(true, animator.parameters["Jump"]);
		body.velocity = new Vector2(0, -2);
		Input.SetKey("space", true);
		Wait(0.02f);
		Assert.True(body.velocity.y > 2.5f);

		hero.transform.position = new Vector3(9, 0, 0);
		Wait(0.02f);
		Assert.True(hero.transform.position.x < -8);
	}

	[Fact]
	public void LosingToEnemyOrFireballShowsGameOverThreeSecondsLater() {
		Play(1);
		// The first lost balloon leaves the hero alive; after the second, the hero is gone by 2.8
		// seconds and GameOver appears between 2.8 and 3.1 seconds.
		Touch("Balloon1", "Enemy1");
		Wait(0.1f);
		Assert.True(Shown("Hero"));
		Touch("Balloon2", "Enemy1");
		Wait(2.8f);
		Assert.False(Shown("Hero"));
		Assert.False(Shown("GameOver"));
		Wait(0.3f);
		Assert.True(Shown("GameOver"));

		foreach (string touched in new[] { "Hero", "Balloon1" }) {
			Play(1);
			Touch("Fireball", touched);
			Wait(3.1f);
			Assert.True(Shown("GameOver"));
		}
	}

	[Fact]
	public void WinningKillsEnemiesSavesBestStarsAndOpensNextLevel() {
		Play(1);
		Touch("Star1", "Hero");
		Touch("Star2", "Hero");
		Touch("EnemyBalloon1", "Hero");
		Wait(0.1f);
		Assert.False(Shown("Enemy1"));
		Touch("EnemyBalloon2", "Hero");
		Assert.Equal("SecondBalloon", Find("EnemyBalloon2").GetComponent<SpriteRenderer>().sprite.name);
		Wait(0.1f);
		Assert.True(Shown("Enemy2"));
		Touch("EnemyBalloon2", "Hero");
		Wait(1.8f);
		Assert.False(Shown("Complete"));
		Wait(0.3f);
		Assert.True(Shown("Complete") && Shown("Next"));
		Assert.Equal("X 2", Text("CollectedStars"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level1"));
		Assert.Equal(2, PlayerPrefs.GetInt("Unlocked Levels_GameNameA"));

		// A worse replay keeps the best stars (LevelManager.starCollected).
		Play(1);
		Win();
		// This replay collects no stars, so the panel shows X 0 while the stored best stays 2.
		Assert.Equal("X 0", Text("CollectedStars"));
		Assert.Equal(2, PlayerPrefs.GetInt("Level1"));
		Send("UIManager", "showLevelSelctionPanel");
		Assert.False(Find("Level2").transform.Find("Lock").gameObject.activeSelf);

		// Opening everything lets the last level of each group be played and won; none of them
		// offers Next.
		PlayerPrefs.SetInt("Unlocked Levels_GameNameA", 10);
		PlayerPrefs.SetString("LevelB", "unlocked");
		PlayerPrefs.SetString("LevelC", "unlocked");
		foreach (int last in new[] { 10, 20, 30 }) {
			Play(last);
			Win();
			Assert.True(Shown("Complete"));
			Assert.False(Shown("Next"));
		}
	}

	[Fact]
	public void TouchingAStarCollectsIt() {
		Play(1);
		int counted = Global.startCounter;
		Touch("Star3", "Hero");
		Wait(0.1f);
		Assert.False(Shown("Star3"));
		Assert.Equal(counted + 1, Global.startCounter);
		Assert.Equal(1, LevelManager.instance.collectedStar);
	}

	[Fact]
	public void ClockCountsDownEndsTheGameAndRestartsFull() {
		Play(1);
		Wait(1f);
		Assert.Equal("1:59", Text("Timer"));
		// Setting 61 seconds left shows 1:01 one second later; setting 1 brings GameOver after
		// more than one but at most two seconds.
		Find("UIManager").GetComponent<UIManager>().timeRemaining = 61;
		Wait(1f);
		Assert.Equal("1:01", Text("Timer"));
		Find("UIManager").GetComponent<UIManager>().timeRemaining = 1;
		Wait(1f);
		Assert.False(Shown("GameOver"));
		Wait(1f);
		Assert.True(Shown("GameOver"));

		Play(1);
		Assert.Equal("2:00", Text("Timer"));
	}

	[Fact]
	public void PanelsPauseResumeRestartNextAndMenus() {
		Play(1);
		Send("UIManager", "showPausePanel");
		Vector3 at = Find("Hero").transform.position;
		// While paused the hero's height stays fixed over ten frames; after resuming it falls.
		Wait(0.2f);
		Assert.True(Shown("Pause"));
		Assert.Equal(at.y, Find("Hero").transform.position.y);
		Send("UIManager", "OnPauseScreen_PlayGame");
		Wait(0.1f);
		Assert.False(Shown("Pause"));
		Assert.True(Find("Hero").transform.position.y < at.y);

		Send("UIManager", "showPausePanel");
		Send("UIManager", "OnPauseScreen_MenuSelection");
		Wait(0.2f);
		Assert.True(Shown("LevelSelection"));
		Assert.False(Shown("Pause") || Shown("Level1(Clone)"));

		Play(1);
		GameObject first = Find("Level1(Clone)");
		Send("UIManager", "showPausePanel");
		// Restarting from pause destroys the old clone, builds a new one under GamePlay and puts
		// timeScale back to 1.
		Send("UIManager", "RestartLevel");
		Wait(0.1f);
		Assert.False(first);
		Assert.True(Shown("Level1(Clone)") && Shown("GamePlay"));
		Assert.Equal(1, Time.timeScale);

		Touch("Fireball", "Hero");
		Wait(3.1f);
		Send("UIManager", "RestartLevel");
		Wait(0.1f);
		Assert.True(Shown("Hero") && Shown("GamePlay"));
		Assert.False(Shown("GameOver"));

		Win();
		Send("UIManager", "GoToNextLevel");
		Wait(0.1f);
		Assert.True(Shown("Level2(Clone)"));
		Assert.False(Shown("Complete"));

		Send("UIManager", "goToMain");
		Assert.True(Shown("MainPanel"));
		Assert.Equal("MainMenuMusic", Music.clip.name);

		Play(1);
		Touch("Fireball", "Hero");
		Wait(3.1f);
		Send("UIManager", "GoToLevelSelectionPanel");
		Assert.True(Shown("LevelSelection"));
		Assert.False(Shown("GameOver"));
	}

	[Fact]
	public void StarsOpenGroupsBAndCElseTheVideoPanelShows() {
		Send("UIManager", "showLevelSelctionPanel");
		// Group B stays closed at 24 stars and opens at 24 + 1 = 25; group C stays closed at 25
		// and opens at 25 + 30 = 55, and its unlock is stored as the LevelC pref.
		Find("UIManager").SendMessage("addRewardStart", 24);
		Assert.Equal("Stars: 24", Text("StarText"));
		Send("UIManager", "CheckTotalStarsToUnlockB");
		Assert.True(Shown("Video"));
		Assert.False(Shown("LevelB"));
		Send("UIManager", "hideWatchVideoPanel");
		Assert.False(Shown("Video"));

		Find("UIManager").SendMessage("addRewardStart", 1);
		Send("UIManager", "CheckTotalStarsToUnlockB");
		Assert.True(Shown("LevelB"));
		Assert.False(Shown("ClosedLevelB") || Shown("Video"));
		Send("UIManager", "CheckTotalStarsToUnlockC");
		Assert.True(Shown("Video") && Shown("ClosedLevelC"));

		Find("UIManager").SendMessage("addRewardStart", 30);
		Send("UIManager", "CheckTotalStarsToUnlockC");
		Assert.True(Shown("LevelC"));
		Assert.False(Shown("ClosedLevelC"));
		Assert.Equal("unlocked", PlayerPrefs.GetString("LevelC"));
	}

	[Fact]
	public void SoundOffStopsMusicAndEffectsUntilOn() {
		Send("SoundManager", "SoundOnOff");
		Assert.Equal(1, PlayerPrefs.GetInt("SoundState"));
		Assert.False(Music.isPlaying);
		Assert.True(Shown("SoundOff"));
		Assert.False(Shown("SoundOn"));

		Play(1);
		Assert.False(Music.isPlaying);
		string quiet = Output(() => {
			Touch("Star1", "Hero");
			Touch("EnemyBalloon1", "Hero");
		});
		Assert.DoesNotContain("PlayClipAtPoint", quiet);

		Send("SoundManager", "SoundOnOff");
		Assert.True(Music.isPlaying);
		string heard = Output(() => {
			Touch("Star2", "Hero");
			Touch("EnemyBalloon2", "Hero");
		});
		Assert.Contains("PlayClipAtPoint StarSound", heard);
		Assert.Contains("PlayClipAtPoint PopSound", heard);
	}

	[Fact]
	public void EnemyFlapDriftsBouncesTurnsWrapsAndFalls() {
		Play(1);
		GameObject enemy = Find("Enemy1");
		EnemyFlap flap = enemy.GetComponent<EnemyFlap>();
		Vector3 p0 = enemy.transform.position;
		Wait(0.02f);
		Vector3 p1 = enemy.transform.position;
		// p2 - p1 must equal p0 - p1 to four decimals, so the frame after the platform touch
		// carries the enemy back to where it started, in both x and y.
		Touch("Enemy1", "Platform");
		Wait(0.02f);
		Vector3 p2 = enemy.transform.position;
		Assert.True(p1.x != p0.x && p1.y != p0.y);
		Assert.Equal(p0.x - p1.x, p2.x - p1.x, 4);
		Assert.Equal(p0.y - p1.y, p2.y - p1.y, 4);

		flap.maxY = p2.y + 0.3f;
		flap.minY = p2.y - 0.3f;
		// 500 frames are ten seconds; the height must stay within the new limits, allowing 0.1 of
		// overshoot.
		for (int i = 0; i < 500; i++) {
			Wait(0.02f);
			Assert.InRange(enemy.transform.position.y, flap.minY - 0.1f, flap.maxY + 0.1f);
		}

		enemy.transform.position = new Vector3(9, 0, 0);
		Wait(0.02f);
		Assert.True(enemy.transform.position.x < -8);

		// Without its balloon the enemy switches to gravity 1 and falls, and is destroyed within a
		// further 1.6 seconds.
		UnityEngine.Object.Destroy(Find("EnemyBalloon1"));
		Wait(0.5f);
		Rigidbody2D body = enemy.GetComponent<Rigidbody2D>();
		Assert.Equal(1, body.gravityScale);
		Assert.True(body.velocity.y < 0);
		Wait(1.6f);
		Assert.False(enemy);
	}

	[Fact]
	public void TwoColorEnemyDriftsAndDiesByHitCounter() {
		Play(1);
		GameObject drifter = Find("Drifter");
		TwoColorEnemy enemy = drifter.GetComponent<TwoColorEnemy>();
		Vector3 at = drifter.transform.position;
		Wait(0.5f);
		Assert.NotEqual(at.x, drifter.transform.position.x);

		// A hit with one left on the counter keeps the drifter; at zero it dies and LevelManager's
		// count drops from the template's 2 to 1.
		enemy.hitCounter = 1;
		drifter.SendMessage("DeathEnemy");
		Wait(0.1f);
		Assert.Equal(1, enemy.balloonParent);
		Assert.True(drifter);

		enemy.hitCounter = 0;
		drifter.SendMessage("DeathEnemy");
		Wait(0.1f);
		Assert.False(drifter);
		Assert.Equal(1, LevelManager.instance.no_of_Zombie);
	}

	[Fact]
	public void FireBallLimitVelocityMoveLeftAndRightAndFlapOnTheirOwn() {
		FireBall fireball = new GameObject("Ball").AddComponent<FireBall>();
		Engine.Frame(0.48f);
		Assert.Equal(0, fireball.transform.position.x, 3);
		Engine.Frame(0.5f);
		Assert.Equal(4, fireball.transform.position.x, 3);
		Engine.Frame(0.75f);
		Assert.Equal(-2, fireball.transform.position.x, 3);

		GameObject barrel = new GameObject("Barrel");
		barrel.AddComponent<Rigidbody2D>().gravityScale = 0;
		barrel.AddComponent<LimitVelocity>();
		// A velocity of (-25, 3) comes out as (-10, 3): only x is capped, and the new speed, about
		// 10.44, appears among the GUI labels.
		barrel.GetComponent<Rigidbody2D>().velocity = new Vector2(-25, 3);
		Engine.Frame(0.02f);
		Assert.Equal(-10, barrel.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(3, barrel.GetComponent<Rigidbody2D>().velocity.y);
		Assert.Contains(new Vector2(-10, 3).magnitude.ToString(), GUILayout.Labels);

		MoveLeftAndRight mover = new GameObject("Mover").AddComponent<MoveLeftAndRight>();
		mover.speed = 2;
		Input.SetAxis("Horizontal", -1);
		// speed 2 times axis -1 over half a second moves the mover 2 × -1 × 0.5 = -1.
		Engine.Frame(0.5f);
		Assert.Equal(-1, mover.transform.position.x, 3);

		GameObject bird = new GameObject("Bird");
		Rigidbody2D body = bird.AddComponent<Rigidbody2D>();
		body.gravityScale = 0;
		bird.AddComponent<Animator>();
		GameObject holder = new GameObject("Balloons");
		holder.transform.parent = bird.transform;
		new GameObject("Balloon").transform.parent = holder.transform;
		Flap flap = bird.AddComponent<Flap>();
		Engine.Frame(0.02f);
		flap.FlapPlayer();
		Engine.Frame(0.02f);
		Assert.Equal(5, body.velocity.y);
		Assert.Equal(true, flap.animator.parameters["Jump"]);
		UnityEngine.Object.Destroy(holder.transform.GetChild(0).gameObject);
		Engine.Frame(0.02f);
		flap.FlapPlayer();
		Engine.Frame(0.02f);
		Assert.Equal(5, body.velocity.y);
	}

	[Fact]
	public void SubLevelRateUsAdNoticeUIEventsStarRecordAndQuit() {
		Send("UIManager", "showLevelSelctionPanel");
		Send("LevelSelection", "HideHomeA");
		Assert.False(Shown("HomeA"));
		Assert.True(Shown("SubLevelA"));

		Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=", Output(() => Send("UIManager", "RateUs")));

		// The Not Available notice is still shown after 1.9 seconds and gone by 2.1.
		Send("UIManager", "FailToLoad");
		Assert.Equal("Not Available", Text("NotEnough"));
		Wait(1.9f);
		Assert.True(Shown("NotEnough"));
		Wait(0.2f);
		Assert.False(Shown("NotEnough"));

		int completed = 0, failed = 0;
		UIDelegate.OnLevelComplete complete = () => completed++;
		UIDelegate.OnLevelFail fail = () => failed++;
		// The handlers are removed again because the events are static and would otherwise run in
		// later facts.
		UIDelegate.onLevelComplete += complete;
		UIDelegate.onLevelFail += fail;
		new UIDelegate().RaiseOnLevelComplete();
		new UIDelegate().RaiseOnLevelFail();
		UIDelegate.onLevelComplete -= complete;
		UIDelegate.onLevelFail -= fail;
		Assert.Equal((1, 1), (completed, failed));

		UICoreButton button = Find("Level1").GetComponent<UICoreButton>();
		// The stored best only rises here: 2 is kept over 1, an offer of 4 also leaves it at 2,
		// and 3 replaces it.
		foreach ((int offered, int kept) in new[] { (2, 2), (1, 2), (4, 2), (3, 3) }) {
			button.setStarsForLevel(offered);
			Assert.Equal(kept, PlayerPrefs.GetInt("Level1"));
		}

		// Pressing escape records it as down for the frame; GetKeyDown(KeyCode.Escape) looks for
		// the lower-case name, and the frame ends with Application.HasQuit set.
		Input.SetKey("escape", true);
		Wait(0.02f);
		Assert.True(Application.HasQuit);
	}
}
