/*
 * Exercises the M16 mission: the constructor assembles the player hierarchy, the HUD buttons and
 * the inactive impact prefabs, and each test then steps Engine with taps, held buttons and health
 * changes. Run converts seconds to whole frames. Tap presses the left button for one frame at a
 * screen x that picks a button, and Shoot turns the main camera toward a target before tapping
 * fire. Results are read from HUD texts, the lists of played clips, clones parented under whatever
 * was hit, and the static Counter and health values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The M16 mission: PlayerController on "FPS_m16_01" under the player, who holds player_Health1
// and the controls it turns on and off. The camera looks down +z from inside the player's box.
// On screen: fire at x 0-100, relaod at 200-300, med_kit at 400-500.
public class M16Tests : SceneTest {
	readonly PlayerController gun;
	readonly player_Health1 health;

	public M16Tests() {
		new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
		new GameObject("PlayerBody1") { tag = "PlayerBody1" }.transform.position = new Vector3(0, 2, 0);
		new GameObject("PlayerBody2") { tag = "PlayerBody2" };
		new GameObject("Counter").AddComponent<Counter>();
		var root = new GameObject("Player") { tag = "Player" };
		root.AddComponent<CharacterController>();
		root.AddComponent<AudioSource>();
		var m16 = new GameObject("FPS_m16_01");
		m16.transform.parent = root.transform;
		m16.AddComponent<Animation>();
		m16.AddComponent<AudioSource>();
		// Fill gives every unset public reference an object, including HUD texts, button textures
		// and prefabs. The prefabs are then deactivated, so only their clones are active in the
		// scene.
		gun = Fill(m16.AddComponent<PlayerController>());
		gun.total_Bullets = 90;
		gun.fire.pixelInset = new Rect(0, 0, 100, 100);
		gun.relaod.pixelInset = new Rect(200, 0, 100, 100);
		foreach (GameObject prefab in new[] { gun.metal, gun.glass, gun.ground, gun.blood, gun.group2, gun.group3, gun.muzzleFlashPrefab })
			prefab.SetActive(false);
		gun.muzzleFlashPrefab.AddComponent<Renderer>();
		health = root.AddComponent<player_Health1>();
		health.player = m16;
		// Fill returns the script, so the med kit rect can be set on the same line. Its range of x
		// 400-500 is what Tap(450, ...) presses.
		Fill(health).med_kit.pixelInset = new Rect(400, 0, 100, 100);
		// The blood overlay and game-over screen start hidden so the tests can watch them turn on.
		health.blood.active = health.gameOver.active = false;
		root.AddComponent<PlayerRelativeControl>();
		Fill(root.AddComponent<AnimationController1>());
		root.AddComponent<MouseLookNew>();
	}

	/// <summary>
	/// Rounds to the nearest frame count. For example, 0.3 s gives 0.3 / 0.02 + 0.5 = 15.5, which
	/// becomes 15 frames; plain truncation of a slightly low float quotient could lose a frame.
	/// </summary>
	static void Run(float seconds) { Engine.Run((int)(seconds / Frame + 0.5f), Frame); }

	// The left button goes down over (x, 50), comes up after a frame, and the run goes on.
	static void Tap(float x, float after) {
		// y 50 lies inside every button, since each is 100 high from y 0. The x value alone picks
		// fire (50), relaod (250) or med_kit (450).
		Input.mousePosition = new Vector3(x, 50, 0);
		Input.SetMouseButton(0, true);
		Engine.Frame(Frame);
		// The button is released after one frame, so each Tap is a single press rather than a hold
		// that keeps firing.
		Input.SetMouseButton(0, false);
		Run(after);
	}

	static void Shoot(GameObject target) {
		// The camera sits at the origin inside the player's box, so turning it is what aims the
		// shot. Tap(50, 0.24f) then lets 12 frames pass before anything else happens.
		Camera.main.transform.LookAt(target.transform.position);
		Tap(50, 0.24f);
	}

	static GameObject[] On(GameObject o) {
		// Finds the children of o by scanning every transform. Impact clones end up under what was
		// hit, and muzzle flashes under the gun.
		return Engine.Components<Transform>().Where(t => t.parent == o.transform).Select(t => t.gameObject).ToArray();
	}

	static Enemy1 Soldier(Vector3 at) {
		GameObject o = Box("soldier", "Enemy", at, new Vector3(1, 2, 1));
		o.AddComponent<Animation>();
		o.AddComponent<AudioSource>();
		// EnemyFire gets an empty two-slot find array and is disabled, so the soldier never fires
		// during these tests.
		o.AddComponent<EnemyFire>().find = new GameObject[2];
		o.GetComponent<EnemyFire>().enabled = false;
		return o.AddComponent<Enemy1>();
	}

	[Fact]
	public void StartFillsTheHudHidesTheWinScreenAndShowsTheMagazine() {
		// The magazine is hidden first, so the assertion below shows the first frame turning it
		// back on.
		gun.gun_Magzine.SetActive(false);
		Engine.Frame(Frame);
		Assert.Equal(new[] { "30", "/   90", "4" }, new[] { gun.cur_Bullets_In_Meg.text, gun.total__Megs_Bullets.text, gun.totat_Meg.text });
		Assert.False(gun.gameWin.activeSelf);
		Assert.True(gun.gun_Magzine.activeSelf);
		Assert.False(gun.magzine_Holder.activeSelf);
	}

	[Fact]
	public void HoldingFireShootsAtItsRateAndPressingReloadTopsTheMagazineUp() {
		GameObject wall = Box("wall", "Metal", new Vector3(0, 0, 10), Vector3.one);
		Engine.Frame(Frame);
		Input.mousePosition = new Vector3(50, 50, 0);
		Input.SetMouseButton(0, true);
		// Holding fire for 15 frames gives two shots, leaving 28 of 30. Each shot leaves a metal
		// clone at z 9.5, the wall face toward the camera, and one muzzle flash child on the gun.
		Run(0.3f);
		Assert.Same(gun.fireSelectors[1], gun.fire.texture);
		Assert.True(gun.animation.IsPlaying("M16_fire"));
		Assert.Equal("28", gun.cur_Bullets_In_Meg.text);
		Assert.All(On(wall), m => Assert.Equal(new Vector3(0, 0, 9.5f), m.transform.position));
		Assert.Equal(new[] { "metal(Clone)", "metal(Clone)" }, On(wall).Select(m => m.name));
		Assert.All(On(gun.gameObject), f => Assert.Contains(f.renderer.material, gun.materials));
		Assert.Equal(2, On(gun.gameObject).Length);
		Input.SetMouseButton(0, false);
		Engine.Frame(Frame);
		Assert.Same(gun.fireSelectors[0], gun.fire.texture);
		// Reload is pressed. One second later the magazine is hidden and its holder shown; 2.5 s
		// after that both are back and is_Playing is false.
		Tap(250, 0);
		Assert.True(gun.is_Playing && gun.animation.IsPlaying("M16_reload"));
		Run(1);
		Assert.False(gun.gun_Magzine.activeSelf || !gun.magzine_Holder.activeSelf);
		Run(2.5f);
		Assert.False(gun.is_Playing || !gun.gun_Magzine.activeSelf || gun.magzine_Holder.activeSelf);
		// The played list holds the two shots, then the three reload clips in order. The HUD reads
		// 30 with a reserve of 88, because the 2 spent rounds came out of the 90.
		Assert.Equal(new[] { gun.fireSound, gun.fireSound, gun.meg_Out, gun.meg_In, gun.bolt_Pull }, gun.audio.played);
		Assert.Equal("30/ 88", gun.cur_Bullets_In_Meg.text + gun.total__Megs_Bullets.text);
	}

	[Fact]
	public void KillCountsSpawnTheWavesAndThreeInCount3ShowTheWinScreenASecondLater() {
		Engine.Frame(Frame);
		// The counts are set one frame after the first frame zeroed them. The next frame must
		// consume all four, spawn group2 and group3 at fixed points and zero the counts.
		Counter.count1 = 2;
		Counter.count2 = Counter.count3 = Counter.count4 = 3;
		Engine.Frame(Frame);
		Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { Counter.count1, Counter.count2, Counter.count3, Counter.count4 });
		Assert.Equal(new Vector3(85.92416f, -194.7105f, -42.9434f), GameObject.Find("group2(Clone)").transform.position);
		Assert.Equal(new Vector3(65.36868f, -197.821f, -64.76327f), GameObject.Find("group3(Clone)").transform.position);
		// 0.96 s (48 frames) is still before the one-second delay ends; the further 0.06 s (3
		// frames) passes it.
		Run(0.96f);
		Assert.False(gun.gameWin.activeSelf);
		Run(0.06f);
		Assert.True(gun.gameWin.activeSelf);
	}

	[Fact]
	public void AnAmmoBoxMetByThePlayerAddsSixtyRoundsOnce() {
		Engine.Frame(Frame);
		// A trigger box 0.5 units ahead overlaps the player. Assert.False(ammo) relies on a
		// destroyed object comparing false, and the reserve goes from 90 to 150.
		GameObject ammo = Box("ammo", "Ammo", new Vector3(0, 0, 0.5f), Vector3.one, true);
		Run(0.1f);
		Assert.False(ammo);
		Assert.Equal("/ 150", gun.total__Megs_Bullets.text);
	}

	[Fact]
	public void AHitFlashesBloodAndAClickOnTheMedKitHealsToFull() {
		Soldier(new Vector3(0, 0, -10));
		Engine.Frame(Frame);
		health.AddjustCurrentHealth(-40);
		// Waits up to 100 frames for the blood overlay instead of assuming a fixed delay.
		for (int i = 0; i < 100 && !health.blood.active; i++) Engine.Frame(Frame);
		Assert.True(health.blood.active);
		Run(0.32f);
		Assert.False(health.blood.active);
		Assert.Contains(health.audio.played.Single(), health.hitSound);
		// The last GUI draw is the bar label: 60/100 after a 40-point hit, with a width of 234 at
		// the default screen size.
		Assert.Equal("60/100", GUI.drawn.Last().Value);
		Assert.Equal(234, GUI.drawn.Last().Key.width, 3);
		// One kit heals to 100 and leaves the count at "1".
		Tap(450, 0);
		Assert.Equal(100, player_Health1.curHealth);
		Assert.Equal("1", health.kit_text.text);
		Assert.Same(health.med_kit_Selectors[0], health.med_kit.texture);
	}

	[Fact]
	public void EnemyBulletsTakeFiveOnlyWhenTheyPickPlayerBody1() {
		GameObject bullet = new GameObject("EnemyBullet");
		// The template is disabled. Each Instantiate call makes an active copy that picks from its
		// find slots on the next frame; the test counts picks of PlayerBody1 from the log lines.
		bullet.AddComponent<EnemyBullet>().find = new GameObject[2];
		bullet.SetActive(false);
		Engine.Frame(Frame);
		for (int i = 0; i < 10; i++) Object.Instantiate(bullet);
		Engine.Frame(Frame);
		int picked = Debug.lines.Count(l => l == "PlayerBody1");
		// SceneTest sets seed 1, so the picks repeat from run to run. The range 1-9 just requires
		// both outcomes to occur. Each PlayerBody1 pick costs 5, so for example 4 picks leave 80.
		Assert.InRange(picked, 1, 9);
		Assert.Equal(100 - 5 * picked, player_Health1.curHealth);
	}

	[Fact]
	public void ImpactsFollowTheTagOfWhatWasHit() {
		// Four targets sit 10 units away in four directions, and Shoot aims at each in turn.
		// Expected results: a glass clone whose up points back along -z, a ground clone, a soldier
		// at 75 with blood on its near face, and a destroyed barrel whose crate is pushed toward
		// +z.
		GameObject glass = Box("pane", "glass", new Vector3(0, 0, 10), Vector3.one);
		GameObject ground = Box("floor", "ground", new Vector3(10, 0, 0), Vector3.one);
		Enemy1 soldier = Soldier(new Vector3(0, 0, -10));
		GameObject barrel = Box("barrel", "Barrel", new Vector3(-10, 0, 0), Vector3.one);
		var boom = barrel.AddComponent<Explosion_Effect>();
		boom.objects = new[] { new GameObject("crate") };
		boom.objects[0].AddComponent<Rigidbody>().position = new Vector3(-10, 0, 2);
		// Fill supplies the explosion's prefab references. The explosion stays disabled until a
		// hit turns it on, and radius 10 reaches the crate 2 units from the barrel.
		Fill(boom).enabled = false;
		boom.power = 100;
		boom.radius = 10;
		Engine.Frame(Frame);
		foreach (GameObject target in new[] { glass, ground, soldier.gameObject, barrel }) Shoot(target);
		Assert.Equal("glass(Clone)", On(glass).Single().name);
		Assert.Equal(-1, On(glass)[0].transform.up.z, 3);
		Assert.Equal("ground(Clone)", On(ground).Single().name);
		Assert.True(soldier.hit && soldier.curHealth == 75);
		Assert.Equal(new Vector3(0, 0, -9.5f), GameObject.Find("blood(Clone)").transform.position);
		Assert.False(barrel);
		Assert.NotNull(GameObject.Find("particals_system(Clone)"));
		Assert.True(boom.objects[0].rigidbody.velocity.z > 0);
	}

	[Fact]
	public void AnEmptyGunClicksButIsSilentOnceTheGameIsOver() {
		// With one round per magazine, the first tap fires and the second clicks empty. After
		// death a third tap adds no sound even though the gun stays enabled.
		gun.bulletsPerMag = 1;
		Engine.Frame(Frame);
		Tap(50, 0.24f);
		Tap(50, 0.24f);
		health.AddjustCurrentHealth(-100);
		Engine.Frame(Frame);
		Tap(50, 0);
		Assert.True(gun.enabled);
		Assert.Equal(new[] { gun.fireSound, gun.Empty_Sound }, gun.audio.played);
	}

	[Fact]
	public void ReloadNeedsAReserveTakesNoMoreThanItHoldsAndBlocksFireAndReloadWhileItRuns() {
		// With no reserve, the fire tap spends one round (29 left) and reload does not start.
		// After an ammo box adds 60, reload starts, and the fire and reload taps made during it
		// are ignored. Reload then takes 1, giving 30/59. With a reserve of 1, two shots leave 28,
		// and reload adds only that 1 round, giving 29/0.
		gun.total_Bullets = 0;
		Engine.Frame(Frame);
		Tap(50, 0.24f);
		Tap(250, 0.24f);
		Assert.False(gun.is_Playing);
		Box("ammo", "Ammo", new Vector3(0, 0, 0.5f), Vector3.one, true);
		Engine.Frame(Frame);
		Tap(250, 0.24f);
		Tap(50, 0.24f);
		Tap(250, 4);
		Assert.Equal(new[] { gun.fireSound, gun.meg_Out, gun.meg_In, gun.bolt_Pull }, gun.audio.played);
		Assert.Equal("30/ 59", gun.cur_Bullets_In_Meg.text + gun.total__Megs_Bullets.text);
		gun.total_Bullets = 1;
		Tap(50, 0.24f);
		Tap(50, 0.24f);
		Tap(250, 4);
		Assert.Equal("29/ 0", gun.cur_Bullets_In_Meg.text + gun.total__Megs_Bullets.text);
	}

	[Fact]
	public void DeathShowsGameOverPlaysTheDeactivateClipOnceAndTurnsTheControlsOffASecondLater() {
		Engine.Frame(Frame);
		// Within 0.1 s of full damage, game over shows and M16_deactivate plays while the gun is
		// still enabled and no health GUI is drawn. One second later all four controls are off,
		// and after another second the clip has ended.
		health.AddjustCurrentHealth(-100);
		Run(0.1f);
		Assert.True(health.gameOver.activeSelf && gun.enabled);
		Assert.True(gun.animation.IsPlaying("M16_deactivate"));
		Assert.Empty(GUI.drawn);
		Run(1);
		var controls = new Behaviour[] { gun, health.GetComponent<PlayerRelativeControl>(), health.GetComponent<AnimationController1>(), health.GetComponent<MouseLookNew>() };
		Assert.All(controls, c => Assert.False(c.enabled));
		Run(1);
		Assert.False(gun.animation.IsPlaying("M16_deactivate"));
	}

	[Fact]
	public void MedKitsAreSpentOnlyBelowFullHealthAndAMadicPickupAddsTwo() {
		Engine.Frame(Frame);
		// A tap at full health keeps kit_left at 2. Over three rounds of -50 followed by a tap,
		// the first two rounds heal and spend both kits, and the third leaves health at 50.
		Tap(450, 0);
		Assert.Equal(2, health.kit_left);
		for (int i = 0; i < 3; i++) {
			health.AddjustCurrentHealth(-50);
			Tap(450, 0);
		}
		Assert.Equal(50, player_Health1.curHealth);
		Assert.Equal("0", health.kit_text.text);
		// After the Madic pickup box is destroyed, the kit text is expected to read 4.
		GameObject medic = Box("medic", "Madic", new Vector3(0, 0, 0.5f), Vector3.one, true);
		Engine.Frame(Frame);
		Assert.False(medic);
		Assert.Equal("4", health.kit_text.text);
	}

	[Fact]
	public void TheHealthBarScalesWithTheScreenAndHealthStopsAtMax() {
		Engine.Frame(Frame);
		// At 1920x1200, after a -50 hit, the bar rect is expected at (675, 18) with size 292.5 by
		// 67.5. Afterward, +80 from 50 stops at 100.
		Screen.width = 1920;
		Screen.height = 1200;
		health.AddjustCurrentHealth(-50);
		Engine.Frame(Frame);
		Rect bar = GUI.drawn.Last().Key;
		Assert.Equal(new[] { 675, 18, 292.5f, 67.5f }, new[] { bar.x, bar.y, bar.width, bar.height });
		health.AddjustCurrentHealth(80);
		Assert.Equal(100, player_Health1.curHealth);
	}
}
