// The host's part for the marine mission: builds the scene the way the loaded level holds it, runs
// ten seconds of frames with a touch held on the fire button, and prints the engine's log and what
// came of it.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static class Program {
	// Where PlayerController1 puts each wave.
	static readonly Vector3 spawn = new Vector3(55.0853f, -216.3887f, -49.87222f);

	static GUIText Text(string name) { return new GameObject(name).AddComponent<GUIText>(); }

	/// <summary>
	/// Each button covers a 100-pixel square from (x, 0). The stub's HitTest checks only this rect,
	/// so the touch at (50, 50) in Main falls on fire at x 0 and on no other button: relaod starts
	/// at 200 and the rest at 300 or more.
	/// </summary>
	static GUITexture Button(string name, float x) {
		GUITexture button = new GameObject(name).AddComponent<GUITexture>();
		button.pixelInset = new Rect(x, 0, 100, 100);
		return button;
	}

	/// <summary>
	/// Makes count blank assets named name plus their index, so Assets&lt;Texture2D&gt;("fire", 2)
	/// gives fire0 and fire1.
	/// </summary>
	static T[] Assets<T>(string name, int count) where T : Object, new() {
		return Enumerable.Range(0, count).Select(i => new T { name = name + i }).ToArray();
	}

	/// <summary>
	/// The prefab is inactive, so Engine.Components and the frame loop pass over it, and scripts on
	/// it or its children get no Awake, Start or Update.
	/// </summary>
	static GameObject Prefab(string name) {
		GameObject prefab = new GameObject(name);
		prefab.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// Each enemy is a child of group at local x. Its EnemyFire starts disabled, so the frame loop
	/// sends it no Start or Update while it stays so, and its find array holds two null slots.
	/// </summary>
	static void Enemy(GameObject group, float x) {
		GameObject enemy = new GameObject("enemy") { tag = "Enemy" };
		enemy.transform.parent = group.transform;
		enemy.transform.localPosition = new Vector3(x, 0, 0);
		enemy.AddComponent<BoxCollider>().size = new Vector3(1, 2, 1);
		enemy.AddComponent<Animation>();
		enemy.AddComponent<AudioSource>();
		enemy.AddComponent<Enemy1>();
		EnemyFire fire = enemy.AddComponent<EnemyFire>();
		fire.find = new GameObject[2];
		fire.enabled = false;
	}

	static void Main() {
		// Reset clears the engine's static scene, time and input, and the fixed seed makes
		// UnityEngine.Random draws repeat from run to run.
		Engine.Reset();
		Random.seed = 1;
		// The player stands 10 units behind the spawn point along z, the camera 1 unit above it,
		// and the two body markers 1 forward and 2 up.
		Vector3 stand = spawn - new Vector3(0, 0, 10);
		GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		camera.transform.position = stand + Vector3.up;
		new GameObject("PlayerBody1") { tag = "PlayerBody1" }.transform.position = stand + Vector3.forward;
		new GameObject("PlayerBody2") { tag = "PlayerBody2" }.transform.position = stand + Vector3.up * 2;
		new GameObject("Counter").AddComponent<Counter>();

		// Both enemies, at local x 0 and 3, sit in one inactive group that all five group fields
		// below share.
		GameObject group = Prefab("group");
		Enemy(group, 0);
		Enemy(group, 3);

		GameObject player = new GameObject("Player") { tag = "Player" };
		player.transform.position = stand;
		player.AddComponent<CharacterController>();
		player.AddComponent<AudioSource>();
		GameObject model = new GameObject("marine_trooper_LOD0");
		model.transform.parent = player.transform;
		model.AddComponent<Animation>();
		model.AddComponent<AudioSource>();

		PlayerController1 gun = model.AddComponent<PlayerController1>();
		gun.relaod = Button("relaod", 200);
		gun.fire = Button("fire", 0);
		gun.wave = Button("wave", 400);
		gun.help = Button("help", 400);
		gun.reloadWarning = Button("reloadWarning", 400);
		gun.relaodSelectors = Assets<Texture2D>("relaod", 2);
		gun.fireSelectors = Assets<Texture2D>("fire", 2);
		gun.waves = Assets<Texture2D>("wave", 4);
		gun.materials = Assets<Material>("flash", 2);
		// One inactive impact prefab serves for all four impact fields.
		gun.metal = gun.glass = gun.ground = gun.blood = Prefab("impact");
		gun.gameWin = new GameObject("gameWin");
		gun.group1 = gun.group2 = gun.group3 = gun.group4 = gun.group5 = group;
		gun.muzzleFlashPrefab = Prefab("muzzleFlash");
		gun.muzzleFlashPrefab.AddComponent<Renderer>();
		gun.muzzle_Spot = new GameObject("muzzle_Spot");
		gun.total__Megs_Bullets = Text("total__Megs_Bullets");
		gun.totat_Meg = Text("totat_Meg");
		gun.cur_Bullets_In_Meg = Text("cur_Bullets_In_Meg");

		player_Health2 health = player.AddComponent<player_Health2>();
		health.gameOver = new GameObject("gameOver");
		health.blood = Button("blood", 400);
		health.med_kit = Button("med_kit", 300);
		health.med_kit_Selectors = Assets<Texture2D>("med_kit", 2);
		health.kit_text = Text("kit_text");
		health.hitSound = Assets<AudioClip>("hit", 2);
		health.player = model;
		player.AddComponent<PlayerRelativeControl>();
		AnimationController1 stance = player.AddComponent<AnimationController1>();
		stance.animationTarget = model.animation;
		stance.sit = Button("sit", 600);
		stance.crossHair = Button("crossHair", 640);
		stance.sit_stand_Selectors = Assets<Texture2D>("sit", 2);
		player.AddComponent<MouseLookNew>();

		// The finger goes down on the fire button once the first wave is in sight, and stays.
		var enemies = new HashSet<Enemy1>();
		// 500 frames of 0.02 seconds make the ten seconds of play.
		for (int frame = 0; frame < 500; frame++) {
			// Enemy1 scripts under the inactive group are not listed, so the set fills only once a
			// wave's enemies are active. The touch is added once: EndFrame turns it from Began
			// into Stationary and keeps it, so touchCount stays 1 and the finger stays down.
			if (enemies.Count > 0 && Input.touchCount == 0)
				Input.touches = new[] { new Touch(TouchPhase.Began, new Vector2(50, 50)) };
			Engine.Frame(0.02f);
			// Gathering over all frames keeps enemies that later leave the scene, so they are
			// still counted at the end, and the set holds each one only once.
			enemies.UnionWith(Engine.Components<Enemy1>());
		}
		// The two GUIText texts are joined with nothing between them, and curHealth is read as a
		// static of player_Health2.
		System.Console.WriteLine("kills: " + enemies.Count(e => e.die) + ", rounds left: " + gun.cur_Bullets_In_Meg.text
			+ gun.total__Megs_Bullets.text + ", health: " + player_Health2.curHealth);
	}
}
