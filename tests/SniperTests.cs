/*
 * Runs the Sniper weapon in a scene whose level is named counterStrike1, with five boxed enemies
 * at z 50 and x 0, 4, 30, -30 and 150. Shoot aims the main camera and holds Fire for one frame,
 * and Tap sends a began touch. Of reads each enemy's script dynamically so fields such as hit,
 * curHealth and die work on any enemy class. Tests check bullets, kill counts, PlayerPrefs and
 * screen objects; NoErrors asserts that no log line starts with Error.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The sniper mission as level counterStrike1 holds it: the Sniper on the weapon under "Player",
// the cameras, five enemies ahead (Enemy1 straight ahead, Enemy2 beside it, Enemy3/4 further,
// Enemy5 beyond the friend range), the HUD texts and buttons.
public class SniperTests : SceneTest {
	/// <summary>
	/// FireAt is inside the fire rect (x 0-100), and SitAt is inside the sit_stand rect (x
	/// 200-300).
	/// </summary>
	static readonly Vector2 FireAt = new Vector2(50, 50), SitAt = new Vector2(250, 50);
	readonly Sniper gun;
	readonly GameObject cam, player;
	readonly GameObject[] foes;

	public SniperTests() {
		Application.loadedLevelName = "counterStrike1";
		cam = new GameObject("Main Camera") { tag = "MainCamera" };
		cam.AddComponent<Camera>();
		new GameObject("Weapon Camera") { tag = "WeaponCamera" };
		new GameObject("FPS Player Mobile");
		new GameObject("PlayerBody1") { tag = "PlayerBody1" };
		new GameObject("PlayerBody2") { tag = "PlayerBody2" }.transform.position = Vector3.up;
		player = new GameObject("Player") { tag = "Player" };
		var weapon = new GameObject("Sniper");
		weapon.transform.parent = player.transform;
		weapon.AddComponent<AudioSource>();
		gun = weapon.AddComponent<Sniper>();
		float[] xs = { 0, 4, 30, -30, 150 };
		// The enemies are set before Fill, which skips fields that are already set, so this array
		// is kept.
		gun.enemy = foes = xs.Select((x, i) => Foe("Enemy" + (i + 1), "Enemy" + (i + 1), x)).ToArray();
		Fill(gun);
		gun.weaponAnim.AddComponent<Animation>();
		gun.fire.pixelInset = new Rect(0, 0, 100, 100);
		gun.sit_stand.pixelInset = new Rect(200, 0, 100, 100);
		foreach (GameObject o in new[] { gun.Win, gun.gameOver, gun.blood, gun.Blood, gun.Concrete, gun.untagged, gun.Ebullet })
			o.SetActive(false);
	}

	static GameObject Foe(string kind, string name, float x) {
		GameObject e = Box(name, name, new Vector3(x, 0, 50), new Vector3(1, 2, 1));
		e.AddComponent<Animation>();
		e.AddComponent<AudioSource>();
		// The script is added by class name. Of relies on it being the first MonoBehaviour on the
		// object, since it is added before EnemyFire.
		e.AddComponent(kind);
		EnemyFire fire = e.AddComponent<EnemyFire>();
		fire.find = new GameObject[2];
		fire.enabled = false;
		return e;
	}

	static dynamic Of(GameObject e) { return e.GetComponent<MonoBehaviour>(); }

	void Shoot(Vector3 at) {
		cam.transform.rotation = Quaternion.LookRotation(at - cam.transform.position);
		Input.SetButton("Fire", true);
		Engine.Frame(Frame);
		Input.SetButton("Fire", false);
		// Ten frames (0.2 s) pass after each shot.
		Engine.Run(10, Frame);
	}

	static void Tap(Vector2 at) {
		Input.touches = new[] { new Touch(TouchPhase.Began, at) };
		Engine.Run(10, Frame);
	}

	void NoErrors() { Assert.DoesNotContain(Debug.lines, l => l.StartsWith("Error")); }

	[Fact]
	public void StartResetsStaticsPlaysMusicShowsBulletsAndZeroesThePrefs() {
		// The statics start at non-default values, so the assertion shows the first frame setting
		// them to 0, false and 3.
		Sniper.killing1 = 2; Sniper.zeroBullet = true; Sniper.life = 0;
		PlayerPrefs.SetInt("bulletUsed", 7); PlayerPrefs.SetInt("killed", 2);
		Engine.Frame(Frame);
		Assert.Equal(new object[] { 0, false, 3 }, new object[] { Sniper.killing1, Sniper.zeroBullet, Sniper.life });
		Assert.True(gun.audio.isPlaying);
		Assert.Equal("50", gun.total_bullets.text);
		Assert.Equal(0, PlayerPrefs.GetInt("bulletUsed") + PlayerPrefs.GetInt("killed"));
		Assert.True(gun.bg_Music.activeSelf && !gun.bg_Music1.activeSelf);
		NoErrors();
	}

	[Fact]
	public void FireByButtonTouchAndHeldAutoSpendsBulletsHitsAlertsAndLeavesDecals() {
		PlayerPrefs.SetInt("ON", 1);
		GameObject wall = Box("wall", "Wall", new Vector3(150, 0, 47), new Vector3(4, 4, 1));
		GameObject crate = Box("crate", "Untagged", new Vector3(0, 20, 50), Vector3.one);
		Engine.Frame(Frame);
		Shoot(foes[0].transform.position);
		Assert.Equal("49", gun.total_bullets.text);
		Assert.Equal(1, Sniper.bulletUsed);
		Assert.Equal(75f, (float)Of(foes[0]).curHealth);
		// One shot at Enemy1 sets hit on the four near enemies but not on Enemy5 at x 150. The
		// later shot at the wall beside Enemy5 sets its hit too.
		Assert.Equal(new[] { true, true, true, true, false }, foes.Select(e => (bool)Of(e).hit));
		Assert.Equal(new Vector3(0, 0, 49.5f), GameObject.Find("Blood(Clone)").transform.position);
		cam.transform.LookAt(wall.transform.position);
		Tap(FireAt);
		Assert.Equal("48", gun.total_bullets.text);
		Assert.Equal(wall.transform, GameObject.Find("Concrete(Clone)").transform.parent);
		Assert.True(Of(foes[4]).hit);
		// In auto mode, holding Fire for 25 frames (0.5 s) spends five rounds, taking 48 down to
		// 43.
		gun.Mode = FireMode.auto;
		cam.transform.LookAt(crate.transform.position);
		Input.SetButton("Fire", true);
		Engine.Run(25, Frame);
		Assert.Equal(48 - 5, int.Parse(gun.total_bullets.text));
		Assert.Equal(crate.transform, GameObject.Find("untagged(Clone)").transform.parent);
		NoErrors();
	}

	[Fact]
	public void OutOfAmmoClickPlaysOnATemporaryObjectRemovedAfterTheClip() {
		PlayerPrefs.SetInt("ON", 1);
		// With one round per magazine, the Shoot spends it and the tap then clicks empty. The
		// click plays on a temporary "One shot audio" object at volume 0.7, which is gone within
		// 30 frames once the 0.5 s clip ends.
		gun.bulletsPerMag = 1;
		gun.soundEmpty.length = 0.5f;
		Engine.Frame(Frame);
		Shoot(Vector3.up);
		Tap(FireAt);
		Engine.Run(5, Frame);
		AudioSource click = GameObject.Find("One shot audio").audio;
		Assert.Equal(new[] { gun.soundEmpty }, click.played);
		Assert.Equal(0.7f, click.volume);
		Assert.True(Sniper.zeroBullet);
		Engine.Run(25, Frame);
		Assert.Null(GameObject.Find("One shot audio"));
	}

	[Fact]
	public void SitStandTouchesMoveToThePostsAndSwapTexturesAndBulletTag() {
		Engine.Frame(Frame);
		Tap(SitAt);
		// Sitting moves the player to one fixed post and standing to another. Each move swaps the
		// button texture and switches Ebullet's tag between Bullet and EnemyBullet.
		Assert.Equal(new Vector3(163, 375.29f, -486.5f), player.transform.position);
		Assert.Equal(gun.sit_stand_Selectors[1], gun.sit_stand.texture);
		Assert.Equal("Bullet", gun.Ebullet.tag);
		Tap(SitAt);
		Assert.Equal(new Vector3(161.8f, 376.89f, -485), player.transform.position);
		Assert.Equal(gun.sit_stand_Selectors[0], gun.sit_stand.texture);
		Assert.Equal("EnemyBullet", gun.Ebullet.tag);
	}

	[Fact]
	public void FourShotsKillEnemy1AndTheMissionIsWonASecondLater() {
		PlayerPrefs.SetInt("ON", 1);
		Engine.Frame(Frame);
		// One shot leaves Enemy1 at 75, and four kill it. The kill, bullet, duration and unlock
		// prefs are stored right away, and the Win screen appears within 45 more frames, with the
		// music stopped.
		for (int i = 0; i < 4; i++) Shoot(foes[0].transform.position);
		Assert.Equal(1, Sniper.killing1);
		Assert.Equal(1, PlayerPrefs.GetInt("killed"));
		Assert.Equal(4, PlayerPrefs.GetInt("bulletUsed"));
		Assert.Equal((int)gun.timer, PlayerPrefs.GetInt("duration"));
		Assert.Equal(1, PlayerPrefs.GetInt("counterStrike"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlocked"));
		Assert.False(gun.Win.activeSelf);
		Engine.Run(45, Frame);
		Assert.True(gun.Win.activeSelf);
		Assert.False(gun.bg_Music.activeSelf || gun.audio.isPlaying);
		NoErrors();
	}

	[Fact]
	public void PublicCallsOverAddScoreReloadStopTimerAndEscapeOnAndroid() {
		PlayerPrefs.SetInt("ON", 1);
		gun.bulletsPerMag = 2;
		Engine.Frame(Frame);
		Shoot(Vector3.up);
		// With a two-round magazine, the sequence is a shot, Reload, then another shot, and the
		// HUD is expected to read 1.
		gun.Reload();
		Shoot(Vector3.up);
		Assert.Equal("1", gun.total_bullets.text);
		// Each Over costs a life (3 to 2) and flashes blood, which is gone within 30 frames. The
		// third Over shows game over, hides sniperScript and moves the gun to z -500.
		gun.SendMessage("Over", SendMessageOptions.RequireReceiver);
		Assert.Equal("Lives : 2", gun.lives.text);
		Assert.True(gun.blood.activeSelf);
		Engine.Run(30, Frame);
		Assert.False(gun.blood.activeSelf);
		gun.SendMessage("Over", SendMessageOptions.RequireReceiver);
		gun.SendMessage("Over", SendMessageOptions.RequireReceiver);
		Assert.True(gun.gameOver.activeSelf && gun.blood.activeSelf && !gun.sniperScript.activeSelf);
		Assert.Equal(-500, gun.transform.position.z);
		// AddScore shows +10 and updates score and best before its first wait, so these can be
		// checked right after StartCoroutine. The popup is gone within 80 frames.
		gun.StartCoroutine(gun.AddScore(10));
		Assert.Equal(new[] { "+10", "Score : 10" }, new[] { gun.sco.text, gun.scoreGUI.text });
		Assert.True(gun.sco.active);
		Assert.Equal(10, PlayerPrefs.GetInt("best"));
		Engine.Run(80, Frame);
		Assert.False(gun.sco.active);
		float time = gun.timer;
		// stopTimer freezes timer and stores its whole seconds as duration.
		gun.stopTimer();
		Engine.Run(10, Frame);
		Assert.Equal(time, gun.timer);
		Assert.Equal((int)time, PlayerPrefs.GetInt("duration"));
		// Escape only requests MainMenu once the platform is Android; the last test shows it is
		// ignored otherwise.
		Application.platform = RuntimePlatform.Android;
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame(Frame);
		Assert.Equal("MainMenu", Application.requestedLevel);
		NoErrors();
	}

	[Fact]
	public void EveryEnemyClassCountsItsKillIntoKilling1OnceThroughGetData() {
		new GameObject("P1").transform.position = new Vector3(0, 0, 80);
		new GameObject("P2");
		string[] kinds = { "EnemyTest", "EnemyTest1", "EnemyTest2", "EnemyTest3", "EnemyTrig", "MoveEnemy", "MoveEnemy2" };
		// The five original foes plus seven more classes make 12 enemies, each sent four hitCount
		// messages per round. The second round shows that already dead enemies are not counted
		// again.
		var all = foes.Concat(kinds.Select((k, i) => Foe(k, k, -60 - 10 * i))).ToList();
		Engine.Frame(Frame);
		for (int round = 0; round < 2; round++) {
			foreach (GameObject e in all)
				for (int i = 0; i < 4; i++) e.SendMessage("hitCount", SendMessageOptions.RequireReceiver);
			Engine.Run(5, Frame);
			Assert.Equal(12, Sniper.killing1);
			Assert.Equal(12, PlayerPrefs.GetInt("killed"));
		}
		NoErrors();
	}

	[Fact]
	public void AKillInAnotherLevelCountsNothingForTheSniperAndDoesNotWin() {
		// Under another level name, the enemy still dies, but killing1, killed and counterStrike
		// stay at 0, Win stays hidden and timeCounter stays on.
		Application.loadedLevelName = "Map1";
		Engine.Frame(Frame);
		for (int i = 0; i < 4; i++) foes[0].SendMessage("hitCount", SendMessageOptions.RequireReceiver);
		Engine.Run(60, Frame);
		Assert.True(Of(foes[0]).die);
		Assert.Equal(0, Sniper.killing1 + PlayerPrefs.GetInt("killed") + PlayerPrefs.GetInt("counterStrike"));
		Assert.False(gun.Win.activeSelf);
		Assert.True(gun.timeCounter);
	}

	[Fact]
	public void WithSoundOnTheFirstShotNearAnEnemyLandsAtOnceAndPlaysTheRadioCue() {
		Engine.Frame(Frame);
		Shoot(foes[0].transform.position);
		Assert.True(Of(foes[0]).hit && Of(foes[1]).hit);
		Assert.Equal(75f, (float)Of(foes[0]).curHealth);
		Engine.Run(100, Frame);
		Assert.True(gun.bg_Music1.activeSelf);
		Engine.Run(400, Frame);
		Assert.Equal(new[] { gun.wireless, gun.wireless1 }, gun.audio.played.Where(c => c == gun.wireless || c == gun.wireless1));
	}

	[Fact]
	public void InputRulesOnlyBeganTouchesActFireWinsOverSitEscapeOnlyOnAndroid() {
		PlayerPrefs.SetInt("ON", 1);
		// Both buttons share one rect. The tap fires (49 left) and sit stays false, so fire takes
		// precedence. On the default platform, Escape requests no level.
		gun.sit_stand.pixelInset = gun.fire.pixelInset;
		Engine.Frame(Frame);
		Tap(FireAt);
		Assert.Equal("49", gun.total_bullets.text);
		Assert.False(gun.sit);
		Input.SetKey(KeyCode.Escape, true);
		Engine.Frame(Frame);
		Assert.Null(Application.requestedLevel);
	}
}
