/*
 * Drives the marine mission through the player that MarinePlayer builds: touches press fire,
 * reload and med kit, and a mouse click presses the sit button. Press only sets the touch, which
 * persists until replaced, so a press is held across frames. Tests read wave banners and spawned
 * groups, HUD texts, playing clips and audio, and the leg controller's speeds. The PlayerPrefs key
 * "PlayFirst" decides whether help shows before the first wave.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MarineTests : SceneTest {
	readonly PlayerController1 gun;
	readonly player_Health2 health;
	readonly AnimationController1 legs;
	readonly Animation clips;

	// The marine level: buttons at x 0 (fire), 200 (relaod), 300 (med_kit), 600 (sit); hidden
	// banners and screens; prefabs inactive; a Counter and both player bodies.
	public MarineTests() {
		// Health and legs are taken from the root of MarinePlayer's hierarchy; clips is the
		// Animation on the model that carries the gun.
		gun = MarinePlayer();
		health = gun.transform.parent.GetComponent<player_Health2>();
		legs = health.GetComponent<AnimationController1>();
		clips = gun.animation;
		gun.fire.pixelInset = new Rect(0, 0, 100, 100);
		gun.relaod.pixelInset = new Rect(200, 0, 100, 100);
		health.med_kit.pixelInset = new Rect(300, 0, 100, 100);
		legs.sit.pixelInset = new Rect(600, 0, 100, 100);
		// Four distinct textures let each wave's banner be matched by identity in the kill-count
		// test.
		gun.waves = Enumerable.Range(0, 4).Select(i => new Texture2D()).ToArray();
		gun.muzzleFlashPrefab.AddComponent<Renderer>();
		// Groups, the flash and impact prefabs, both banners and the game-over screen start
		// inactive, so each can be seen turning on or spawning as a clone.
		foreach (GameObject o in new[] { gun.group1, gun.group2, gun.group3, gun.group4, gun.group5, gun.muzzleFlashPrefab,
			gun.blood, gun.metal, gun.glass, gun.ground, gun.help.gameObject, gun.wave.gameObject, health.gameOver }) o.SetActive(false);
		new GameObject("Counter").AddComponent<Counter>();
		new GameObject("PlayerBody2") { tag = "PlayerBody2" };
	}

	static void Press(TouchPhase phase, float x) {
		// x + 50 lands mid-button, since each button is 100 wide from its x, and y 50 lies inside
		// its height.
		Input.touches = new[] { new Touch(phase, new Vector2(x + 50, 50)) };
	}

	static void Click() {
		Input.mousePosition = new Vector3(650, 50, 0);
		// Releasing and then pressing in one step makes a fresh press even if the button was
		// already down. x 650 is over the sit rect at 600-700.
		Input.SetMouseButton(0, false);
		Input.SetMouseButton(0, true);
		Engine.Run(2, Frame);
	}

	[Fact]
	public void FirstRunShowsHelpThenTheWaveBannerThenGroup1() {
		// At 140 frames (2.8 s), help is up on a first run and PlayFirst is already stored as 1.
		// By 3.2 s help has given way to the wave banner, and group1 appears between 5.8 and 6.2
		// s, as the banner goes.
		Engine.Run(140, Frame);
		Assert.True(gun.help.active);
		Assert.False(gun.wave.active);
		Assert.Equal(1, PlayerPrefs.GetInt("PlayFirst"));
		Engine.Run(20, Frame);
		Assert.False(gun.help.active);
		Assert.True(gun.wave.active);
		Engine.Run(130, Frame);
		Assert.False(GameObject.Find("group1(Clone)"));
		Engine.Run(20, Frame);
		Assert.False(gun.wave.active);
		Assert.True(GameObject.Find("group1(Clone)"));
	}

	[Fact]
	public void LaterRunSkipsHelpAndSpawnsGroup1AfterTheWaveBanner() {
		// With PlayFirst already 1, the banner is up at 2.8 s and group1 exists by 3.2 s.
		PlayerPrefs.SetInt("PlayFirst", 1);
		Engine.Run(140, Frame);
		Assert.False(gun.help.active);
		Assert.True(gun.wave.active);
		Engine.Run(20, Frame);
		Assert.True(GameObject.Find("group1(Clone)"));
	}

	[Fact]
	public void HeldFireShootsTheEnemyEmptiesTheMagazineAndReloadTakesWhatTheReserveHas() {
		// The magazine holds 5 and the reserve 3. The held touch spends all 5 into the enemy,
		// which counts one kill and leaves 5 blood clones, one per shot. Reload then loads only
		// the 3 reserve rounds, leaving "/ 0".
		gun.bulletsPerMag = 5;
		gun.total_Bullets = 3;
		MonoBehaviour enemy = EnemyTests.Enemy(typeof(Enemy1), new Vector3(0, 0, 30));
		Press(TouchPhase.Began, 0);
		Engine.Run(2, Frame);
		Assert.Equal("4", gun.cur_Bullets_In_Meg.text);
		Assert.True(clips.IsPlaying("Standing_Fire_One_Shot"));
		Click();
		// Waits up to 20 frames for the next shot, which comes at the fire rate rather than on a
		// fixed frame.
		for (int i = 0; i < 20 && gun.cur_Bullets_In_Meg.text == "4"; i++) Engine.Frame(Frame);
		Assert.Equal("3", gun.cur_Bullets_In_Meg.text);
		Assert.True(clips.IsPlaying("Crouch_Fire_One_Shot"));
		Engine.Run(60, Frame);
		Assert.Equal("0", gun.cur_Bullets_In_Meg.text);
		Assert.True(gun.reloadWarning.active);
		Assert.Contains(gun.Empty_Sound, gun.audio.played);
		Assert.Equal(1, Counter.count1);
		Assert.Equal(5, Engine.Components<Transform>().Count(t => t.name == "blood(Clone)"));
		Press(TouchPhase.Ended, 0);
		Engine.Frame(Frame);
		Press(TouchPhase.Began, 200);
		Engine.Run(80, Frame);
		Assert.Equal("3", gun.cur_Bullets_In_Meg.text);
		Assert.Equal("/ 0", gun.total__Megs_Bullets.text);
		Assert.False(gun.reloadWarning.active);
		// A reload press with an empty reserve is expected not to start a reload.
		Press(TouchPhase.Began, 200);
		Engine.Frame(Frame);
		Assert.False(gun.is_Playing);
	}

	[Theory]
	[InlineData("Metal", "metal")]
	[InlineData("glass", "glass")]
	[InlineData("ground", "ground")]
	public void AShotLeavesTheSurfacesEffectOnWhatItHit(string tag, string effect) {
		// The wall is 5 units ahead, so the clone lands on its near face at z 4.5, parented to the
		// wall.
		GameObject wall = Box("wall", tag, new Vector3(0, 0, 5), Vector3.one);
		Press(TouchPhase.Began, 0);
		Engine.Run(2, Frame);
		Transform made = GameObject.Find(effect + "(Clone)").transform;
		Assert.Same(wall.transform, made.parent);
		Assert.Equal(new Vector3(0, 0, 4.5f), made.position);
	}

	[Fact]
	public void AShotAtABarrelSetsOffItsExplosion() {
		GameObject barrel = Box("barrel", "Barrel", new Vector3(0, 0, 5), Vector3.one);
		var boom = Fill(barrel.AddComponent<Explosion_Effect>());
		// The script stays disabled until hit, with its particle template inactive and no objects
		// to push. A shot enables it, and one frame later the barrel is gone and the particles
		// have spawned.
		boom.enabled = false;
		boom.particals_system.gameObject.SetActive(false);
		boom.objects = new GameObject[0];
		Press(TouchPhase.Began, 0);
		Engine.Run(2, Frame);
		Assert.True(boom.enabled);
		Assert.True(barrel);
		Engine.Frame(Frame);
		Assert.False(barrel);
		Assert.NotNull(GameObject.Find("particals_system(Clone)"));
	}

	[Fact]
	public void KillCountsRaiseTheWavesAndFiveKillsInTheLastWaveWin() {
		PlayerPrefs.SetInt("PlayFirst", 1);
		// The five enemies sit under the inactive group5, so the spawned group5 clone carries five
		// active copies.
		for (int i = 0; i < 5; i++) EnemyTests.Enemy(typeof(Enemy5), Vector3.right * i).transform.parent = gun.group5.transform;
		Engine.Run(160, Frame);
		GameObject[] groups = { gun.group2, gun.group3, gun.group4, gun.group5 };
		// These are the kill counts for count1 to count4. After each one is set, banner w must be
		// up within 50 frames (1 s), and the next group spawns only within the following 60 frames
		// (1.2 s).
		int[] kills = { 2, 3, 4, 4 };
		for (int w = 0; w < 4; w++) {
			// Sets count1 to count4 by name; the target is null because the fields are static.
			typeof(Counter).GetField("count" + (w + 1)).SetValue(null, kills[w]);
			Engine.Run(50, Frame);
			Assert.True(gun.wave.active);
			Assert.Same(gun.waves[w], gun.wave.texture);
			Assert.False(GameObject.Find(groups[w].name + "(Clone)"));
			Engine.Run(60, Frame);
			Assert.False(gun.wave.active);
			Assert.True(GameObject.Find(groups[w].name + "(Clone)"));
		}
		// Only the spawned group5 copies are active, so only they are found here. Four hits each
		// kill all five.
		foreach (Enemy5 enemy in Engine.Components<Enemy5>())
			for (int i = 0; i < 4; i++) enemy.hitCount();
		// The win screen is expected after 1.4 s but by 1.7 s.
		Engine.Run(70, Frame);
		Assert.False(gun.gameWin.active);
		Engine.Run(15, Frame);
		Assert.True(gun.gameWin.active);
	}

	[Fact]
	public void WalkingIntoAnAmmoBoxAddsSixtyRoundsOnce() {
		// A vertical axis of 1 walks the player 2 units forward into the box within 30 frames. The
		// box is destroyed, the reserve goes from 0 to 60 and boxCollect plays exactly once.
		GameObject ammo = Box("Ammo box", "Ammo", new Vector3(0, 0, 2), Vector3.one, true);
		Input.SetAxis("Vertical", 1);
		Engine.Run(30, Frame);
		Assert.False(ammo);
		Assert.Equal("/ 60", gun.total__Megs_Bullets.text);
		Assert.Single(gun.audio.played, gun.boxCollect);
	}

	[Fact]
	public void EnemyShotsHurtKitsHealAndDeathTurnsTheControlsOff() {
		// Five frames of enemy fire cost 5 health and show blood. Once the enemy is disabled, the
		// overlay clears within 20 frames.
		EnemyFire enemy = EnemyTests.Gunner();
		Engine.Run(5, Frame);
		Assert.Equal(95, player_Health2.curHealth);
		Assert.True(health.blood.active);
		enemy.enabled = false;
		Engine.Run(20, Frame);
		Assert.False(health.blood.active);
		Assert.Contains(health.audio.played, c => health.hitSound.Contains(c));
		Press(TouchPhase.Began, 300);
		Engine.Frame(Frame);
		Assert.Equal(100, player_Health2.curHealth);
		Assert.Equal("1", health.kit_text.text);
		Box("kit", "Madic", Vector3.zero, Vector3.one, true);
		Engine.Frame(Frame);
		Assert.Equal("2", health.kit_text.text);
		// On death, game over shows and Dead_2 plays within 2 frames. The controls stay on through
		// frame 47 and are off by frame 57, and the clip has stopped by frame 107.
		health.AddjustCurrentHealth(-100);
		Engine.Run(2, Frame);
		Assert.True(health.gameOver.active);
		Assert.True(clips.IsPlaying("Dead_2"));
		Engine.Run(45, Frame);
		Assert.True(gun.enabled);
		Engine.Run(10, Frame);
		Assert.False(gun.enabled || legs.enabled || health.GetComponent<PlayerRelativeControl>().enabled || health.GetComponent<MouseLookNew>().enabled);
		Engine.Run(50, Frame);
		Assert.False(clips.IsPlaying("Dead_2"));
	}

	[Fact]
	public void MedKitIsKeptAtFullHealthAndOnceTheGameIsOver() {
		// On the first pass, a press at full health keeps 2 kits. On the second pass, after lethal
		// damage, the press still leaves 2.
		for (int i = 0; i < 2; i++) {
			Press(TouchPhase.Began, 300);
			Engine.Run(2, Frame);
			Assert.Equal("2", health.kit_text.text);
			health.AddjustCurrentHealth(-100);
		}
	}

	/// <summary>
	/// Two frames let the leg controller pick a clip from the resulting velocity.
	/// </summary>
	void Walk(float h, float v, string clip) {
		Input.SetAxis("Horizontal", h);
		Input.SetAxis("Vertical", v);
		Engine.Run(2, Frame);
		Assert.True(clips.IsPlaying(clip));
	}

	[Fact]
	public void StanceTogglesAndClipsFollowTheControllersVelocity() {
		Walk(0, 0, "Standing_Aim_Idle");
		// Backward at a quarter of the axis plays Run_Backward_Aim at speed 0.575. A positive
		// horizontal axis plays the Left clip and a negative one the Right clip.
		Walk(0, -0.25f, "Run_Backward_Aim");
		Assert.Equal(0.575f, clips["Run_Backward_Aim"].speed, 3);
		Walk(1, 0, "Run_Left_Aim");
		Walk(-1, 0, "Run_Right_Aim");
		Walk(0, 1, "Run_Forward_Aim");
		// Movement input is off, so the manual Move calls alone set the velocity. Moving up reads
		// as Jump_Up and moving down as Jump_Land, and idle returns within 55 frames.
		health.GetComponent<PlayerRelativeControl>().enabled = false;
		CharacterController body = health.GetComponent<CharacterController>();
		body.Move(Vector3.up * 0.1f);
		Walk(0, 0, "Jump_Up");
		body.Move(Vector3.up * -0.1f);
		Walk(0, 0, "Jump_Land");
		Engine.Run(55, Frame);
		Assert.True(clips.IsPlaying("Standing_Aim_Idle"));
		// Each Click toggles stance. Crouching sets the maximum speeds to 3/2/3 and shows selector
		// 0; the next click restores 6/3/4 with selector 1.
		Click();
		Assert.True(clips.IsPlaying("Idle_Crouch_Aim"));
		Assert.Equal(new[] { 3f, 2, 3 }, new[] { legs.maxForwardSpeed, legs.maxBackwardSpeed, legs.maxSidestepSpeed });
		Assert.Same(legs.sit_stand_Selectors[0], legs.sit.texture);
		Click();
		Assert.Equal(new[] { 6f, 3, 4 }, new[] { legs.maxForwardSpeed, legs.maxBackwardSpeed, legs.maxSidestepSpeed });
		Assert.Same(legs.sit_stand_Selectors[1], legs.sit.texture);
		// OnEndGame is sent to the root's scripts, and the leg controller is expected to disable
		// itself.
		health.gameObject.SendMessage("OnEndGame");
		Assert.False(legs.enabled);
	}

	[Fact]
	public void IdleWaitsWhileTheReloadClipPlays() {
		// A reserve of 30 lets reload start. Reload_ is playing at 0.5 s, and idle only shows by
		// 1.7 s.
		gun.total_Bullets = 30;
		Press(TouchPhase.Began, 200);
		Engine.Run(25, Frame);
		Assert.True(clips.IsPlaying("Reload_"));
		Engine.Run(60, Frame);
		Assert.True(clips.IsPlaying("Standing_Aim_Idle"));
	}

	[Fact]
	public void MovePlayerRunsOnTheAxesJumpsAndFallsBack() {
		// A bare soldier whose controller is disabled, so movePlayer runs only when called by hand
		// after each frame. Jump is held for the first call only.
		GameObject soldier = new GameObject("soldier");
		CharacterController body = soldier.AddComponent<CharacterController>();
		soldier.AddComponent<Animation>();
		PlayerController1 mover = soldier.AddComponent<PlayerController1>();
		mover.enabled = false;
		Input.SetAxis("Vertical", 1);
		Input.SetButton("Jump", true);
		for (int i = 0; i < 40; i++) {
			Engine.Frame(Frame);
			mover.movePlayer();
			Input.SetButton("Jump", false);
			if (i == 10) Assert.True(body.velocity.y > 0 && !body.isGrounded);
		}
		Assert.True(soldier.animation.IsPlaying("Run_Forward_Aim"));
		Assert.True(body.velocity.y < 0 && body.isGrounded);
		// 40 calls moving 6 units per second for 0.02 s each: 40 * 6 * 0.02 = 4.8 units along z.
		Assert.Equal(40 * 6 * Frame, soldier.transform.position.z, 2);
	}
}
