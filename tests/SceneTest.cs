using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from an empty engine and builds its scene the way a loaded scene holds it.
public abstract class SceneTest {
	protected const float Frame = 0.02f;

	protected SceneTest() {
		Engine.Reset();
		UnityEngine.Random.seed = 1;
		// The scripts' pickup and hit flags are static and outlive a scene, as in the engine.
		PlayerRelativeControl.get_Meg = PlayerRelativeControl.get_Medic = false;
		player_Health1.get_Meg = EnemyFire.bullet_Hit = false;
	}

	// Gives every unset public reference of a script an object of its type, as the scene would:
	// components on objects of their own (named after the field), assets, and arrays of two.
	protected static T Fill<T>(T script) where T : Component {
		foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance)) {
			if (f.GetValue(script) != null) continue;
			if (f.FieldType.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType.GetElementType())) {
				Array array = Array.CreateInstance(f.FieldType.GetElementType(), 2);
				for (int i = 0; i < 2; i++) array.SetValue(Make(f.FieldType.GetElementType(), f.Name + i), i);
				f.SetValue(script, array);
			} else if (typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) {
				f.SetValue(script, Make(f.FieldType, f.Name));
			}
		}
		return script;
	}

	static UnityEngine.Object Make(Type type, string name) {
		if (type == typeof(GameObject)) return new GameObject(name);
		if (type == typeof(Transform)) return new GameObject(name).transform;
		if (typeof(Component).IsAssignableFrom(type)) return new GameObject(name).AddComponent(type);
		var asset = (UnityEngine.Object)Activator.CreateInstance(type);
		asset.name = name;
		return asset;
	}

	protected static GameObject Box(string name, string tag, Vector3 position, Vector3 size, bool trigger = false) {
		var o = new GameObject(name) { tag = tag };
		o.transform.position = position;
		var box = o.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = trigger;
		return o;
	}

	// The marine mission's player: the root tagged "Player" and its child "marine_trooper_LOD0",
	// with the main camera and PlayerBody1 beside it.
	protected static PlayerController1 MarinePlayer() {
		var camera = new GameObject("Main Camera") { tag = "MainCamera" };
		camera.AddComponent<Camera>();
		new GameObject("PlayerBody1") { tag = "PlayerBody1" };
		var root = new GameObject("Player") { tag = "Player" };
		root.AddComponent<CharacterController>();
		root.AddComponent<AudioSource>();
		var model = new GameObject("marine_trooper_LOD0");
		model.transform.parent = root.transform;
		model.AddComponent<Animation>();
		model.AddComponent<AudioSource>();
		var gun = Fill(model.AddComponent<PlayerController1>());
		Fill(root.AddComponent<player_Health2>()).player = model;
		root.AddComponent<PlayerRelativeControl>();
		Fill(root.AddComponent<AnimationController1>()).animationTarget = model.animation;
		root.AddComponent<MouseLookNew>();
		return gun;
	}
}
