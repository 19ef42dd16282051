/*
 * Drives the weapon-effect and animation scripts through engine frames and checks what they leave
 * in the scene. Each test builds its objects, runs frames with Engine.Run or Engine.Frame, and
 * then checks positions, clones found by their "(Clone)" names, played clips and whether objects
 * are gone. A destroyed object counts as false when passed to Assert.True or Assert.False.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Weapon effects and animation helpers (jobs 28-35).
public class EffectTests : PrefabTest {
	/// <summary>
	/// The camera sits at z = -10 and is tagged MainCamera; the flash and casing tests measure
	/// facing against its position.
	/// </summary>
	static Transform Camera() {
		var o = new GameObject("Main Camera") { tag = "MainCamera" };
		o.AddComponent<Camera>();
		o.transform.position = new Vector3(0, 0, -10);
		return o.transform;
	}

	// A barrel at the origin, its effect disabled as the level holds it, met by a box of the given
	// tag, with rigidbodies either side.
	static Explosion_Effect Barrel(string touching) {
		GameObject barrel = Box("Barrel", "Untagged", Vector3.zero, Vector3.one);
		Box("Rocket", touching, Vector3.up, Vector3.one);
		var fx = Fill(barrel.AddComponent<Explosion_Effect>());
		fx.enabled = false;
		fx.particals_system.gameObject.SetActive(false);
		fx.spot.position = Vector3.up * 2;
		fx.power = 100;
		fx.radius = 10;
		// The two objects stand at x = -3 and x = 3, on opposite sides of x = 0, so a push away
		// from a centre on that line gives their velocities opposite x signs, which the first test
		// checks.
		for (int i = 0; i < 2; i++) {
			fx.objects[i].AddComponent<Rigidbody>();
			fx.objects[i].transform.position = new Vector3(i * 6 - 3, 0, 0);
		}
		// The rocket box at (0, 1, 0) has a bottom face at y = 0.5, the same as the barrel's top
		// face; the overlap test counts equal edges as touching, so the two meet even though they
		// only share a face.
		Engine.Run(2, Frame);
		return fx;
	}

	[Fact]
	public void DisabledBarrelMetByALauncherPushesTheObjectsAndRemovesItself() {
		Explosion_Effect fx = Barrel("launcher");
		Assert.False(GameObject.Find("Barrel"));
		// The explosion clone is placed at the spot moved to (0, 2, 0) above, not at the barrel.
		Assert.Equal(fx.spot.position, Engine.Components<Transform>().Single(t => t.name == "particals_system(Clone)").position);
		Assert.True(fx.objects[0].rigidbody.velocity.x < 0 && fx.objects[1].rigidbody.velocity.x > 0);
	}

	[Fact]
	public void DisabledBarrelMetByOtherThanALauncherStays() {
		Explosion_Effect fx = Barrel("Untagged");
		Assert.True(GameObject.Find("Barrel"));
		Assert.Equal(0, Count("particals_system(Clone)"));
		Assert.Equal(Vector3.zero, fx.objects[0].rigidbody.velocity);
	}

	[Fact]
	public void CasingsComeAtRateFlungFallingSpinningShrinkingAndGoAfterTheirLife() {
		Transform camera = Camera();
		var gun = new GameObject("Gun").AddComponent<bulletCaseGenerator>();
		gun.bulletCasePrefab = Prefab("Case", typeof(bulletCase));
		gun.velocity = Vector3.right * 2;
		Engine.Run(10, Frame);
		var cases = Engine.Components<bulletCase>();
		Assert.Equal(2, cases.Count);
		Transform first = cases[0].transform;
		Assert.True(first.position.x > 0.2f && first.position.y < 0 && first.localScale.x < 1);
		// A casing still facing the camera upright would give a dot near 1; under 0.9 shows its
		// spin has turned it away.
		Assert.True(Vector3.Dot(Quaternion.LookRotation(camera.position - first.position) * Vector3.up, first.up) < 0.9f);
		Engine.Run(20, Frame);
		Assert.False(first.gameObject);
		gun.on = false;
		Engine.Run(30, Frame);
		Assert.Empty(Engine.Components<bulletCase>());
	}

	[Fact]
	public void MuzzleFlashesComeAtRateOnTheGunFacingTheCameraAndGoSoon() {
		Transform camera = Camera();
		var gun = Fill(new GameObject("Gun").AddComponent<muzzleFlashGenerator>());
		gun.transform.position = Vector3.right * 5;
		gun.muzzleFlashPrefab = Prefab("Flash", typeof(Renderer), typeof(muzzleFlash));
		// on is static, so it is switched on the class, not on this generator.
		muzzleFlashGenerator.on = true;
		Engine.Run(2, Frame);
		Transform flash = Engine.Components<muzzleFlash>().Single().transform;
		Assert.Same(gun.transform, flash.parent);
		Assert.Contains(flash.renderer.material, gun.materials);
		Assert.Equal((camera.position - flash.position).normalized, flash.forward);
		// The flash is gone within three frames, and the next one comes within three more, which
		// fixes the rate the generator spawns at.
		Engine.Run(3, Frame);
		Assert.Empty(Engine.Components<muzzleFlash>());
		Engine.Run(3, Frame);
		Assert.Single(Engine.Components<muzzleFlash>());
		muzzleFlashGenerator.on = false;
		Engine.Run(20, Frame);
		Assert.Empty(Engine.Components<muzzleFlash>());
	}

	[Fact]
	public void RandomSoundPlaysOneOfItsClipsAndGoesAfterTenSeconds() {
		var o = new GameObject("Ricochet");
		o.AddComponent<AudioSource>();
		var sound = Fill(o.AddComponent<RandomSound1>());
		// Nine steps of one and then two more straddle the ten-second life, so the object is still
		// there after the first run and gone after the second.
		Engine.Run(9, 1);
		Assert.Contains(o.audio.played.Single(), sound.bulletSounds);
		Assert.True(o);
		Engine.Run(2, 1);
		Assert.False(o);
	}

	[Fact]
	public void EachClickPlaysTheNextClipLoopedAndTheFirstAfterTheLast() {
		var o = new GameObject("Model");
		o.AddComponent<Animation>();
		var mix = Fill(o.AddComponent<MIX_Anim>());
		// Starting at -1 makes the first click play clip 0; after the last clip, one more click
		// wraps to clip 0 again.
		mix.i = -1;
		foreach (AnimationClip clip in mix.clips) {
			Input.SetMouseButton(0, true);
			Engine.Frame(Frame);
			Input.SetMouseButton(0, false);
			Engine.Frame(Frame);
			Assert.True(o.animation.IsPlaying(clip.name));
			Assert.Equal(WrapMode.Loop, o.animation[clip.name].wrapMode);
		}
		Assert.False(o.animation.IsPlaying(mix.clips[0].name));
		Input.SetMouseButton(0, true);
		Engine.Frame(Frame);
		Assert.True(o.animation.IsPlaying(mix.clips[0].name));
	}

	[Fact]
	public void AnimationSpeedSetsTheDefaultClipsSpeedAtStart() {
		var speed = Fill(new GameObject("Speed").AddComponent<AnimationSpeed>());
		speed.animationTarget.clip = new AnimationClip { name = "Walk" };
		speed.speed = 2;
		Engine.Frame(Frame);
		Assert.Equal(2, speed.animationTarget["Walk"].speed);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AnimationDebugLabelsTheHeaviestStateInTheEditorAndGoesElsewhere(bool editor) {
		Application.isEditor = editor;
		GameObject player = MarinePlayer().transform.parent.gameObject;
		var debug = player.AddComponent<AnimationDebug>();
		Engine.Run(2, Frame);
		// The cast uses the engine's bool conversion, which is false once destroyed, so outside
		// the editor the component has removed itself.
		Assert.Equal(editor, (bool)debug);
		Assert.Equal(editor, GUI.drawn.Any(d => d.Value.Contains("Animation: Standing_Aim_Idle\n  * weight 1.00  speed 1.00")));
	}

	// A projectile at the origin aimed along z at a wall of the given tag.
	static GameObject Shot(string tag) {
		// The wall's front face is at z = 9.5, so a ray along +z hits it there with normal (0, 0,
		// -1), which gives the contact point and the effect's up checked below.
		GameObject wall = Box("Wall", tag, new Vector3(0, 0, 10), Vector3.one);
		GameObject shot = Box("Shot", "Untagged", Vector3.zero, Vector3.one * 0.5f);
		var fire = Fill(shot.AddComponent<PlayerFire>());
		foreach (GameObject effect in new[] { fire.glass, fire.metal, fire.ground }) effect.SetActive(false);
		Engine.Run(2, Frame);
		Assert.Equal(new Vector3(0, 0, 9.5f), shot.transform.position);
		return wall;
	}

	[Theory]
	[InlineData("glass", "glass")]
	[InlineData("Untagged", "metal")]
	[InlineData("ground", "ground")]
	public void ShotMovesToItsContactAndLeavesTheSurfacesEffect(string tag, string effect) {
		GameObject wall = Shot(tag);
		Transform left = GameObject.Find(effect + "(Clone)").transform;
		Assert.Same(wall.transform, left.parent);
		Assert.Equal(new Vector3(0, 0, 9.5f), left.position);
		Assert.Equal(-Vector3.forward, left.up);
		// Find skips destroyed objects, so null shows the shot removed itself after leaving the
		// effect.
		Assert.Null(GameObject.Find("Shot"));
	}

	[Fact]
	public void ShotMeetingAnEnemyLeavesNoEffectAndStays() {
		Shot("Enemy");
		Assert.Equal(1, Count("Shot"));
		Assert.Equal(0, Count("glass(Clone)") + Count("metal(Clone)") + Count("ground(Clone)"));
	}
}
