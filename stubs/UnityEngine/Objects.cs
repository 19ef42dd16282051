// Stand-in for the engine (Unity 4.x API), not the engine itself: objects, components, transforms
// and behaviours as the scripts use them. Engine.cs plays the frame loop over them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object counts as null, as in the engine.
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b) || IsNull(a) && IsNull(b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		internal Object Copy() { return (Object)MemberwiseClone(); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Done at the end of the frame in which it is due.
		public static void Destroy(Object o) { Destroy(o, 0); }
		public static void Destroy(Object o, float t) { Engine.DestroyLater(o, t); }

		public static Object Instantiate(Object original) {
			Transform source = original is GameObject ? ((GameObject)original).transform : ((Component)original).transform;
			return Instantiate(original, source.position, source.rotation);
		}

		// Clones a GameObject with its children and components (references inside the copy point
		// at the copy) and returns the clone active, or the clone's matching component.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject clone = CloneTree(source, null, map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object copy in map.Values.ToList())
				if (copy is Component && !(copy is Transform)) Remap(copy, map);
			// Unlike Unity, whose clone keeps the original's active state, this always makes the
			// clone active, and it only sets the flag.
			clone.SetActive(true);
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map) {
			GameObject clone = new GameObject(source.name);
			clone.tag = source.tag;
			clone.activeFlag = source.activeFlag;
			Transform t = clone.transform, s = source.transform;
			t.SetParentLocal(parent);
			t.localPosition = s.localPosition;
			t.localRotation = s.localRotation;
			t.localScale = s.localScale;
			map[source] = clone;
			map[s] = t;
			foreach (Component c in source.components.ToList()) {
				if (c is Transform) continue;
				Component copy = (Component)c.Copy();
				copy.gameObject = clone;
				copy.OnCloned();
				clone.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in s.children.ToList())
				CloneTree(child.gameObject, t, map);
			return clone;
		}

		static void Remap(Object copy, Dictionary<Object, Object> map) {
			for (Type type = copy.GetType(); type != typeof(Component); type = type.BaseType) {
				foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue(copy);
					Object target;
					if (value is Object && map.TryGetValue((Object)value, out target)) {
						f.SetValue(copy, target);
					} else if (value is Object[] && f.FieldType.GetElementType().IsSubclassOf(typeof(Object))) {
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out target)) array.SetValue(target, i);
						f.SetValue(copy, array);
					}
				}
			}
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute {
		/// <summary>
		/// The type argument is ignored here, so adding a class marked with this attribute adds no
		/// required component, unlike Unity, which adds the required component along with the
		/// class.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool activeFlag = true;
		public string tag = "Untagged";
		public readonly Transform transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get { return activeFlag; } }
		public bool activeInHierarchy {
			get { return activeFlag && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
		/// scripts at once.
		/// </summary>
		public void SetActive(bool value) { activeFlag = value; }

		public Component GetComponent(Type type) { return components.FirstOrDefault(c => type.IsInstanceOfType(c)); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component[] GetComponentsInChildren(Type type) {
			var found = new List<Component>(components.Where(c => type.IsInstanceOfType(c)));
			foreach (Transform child in transform.children)
				if (child.gameObject.activeSelf) found.AddRange(child.gameObject.GetComponentsInChildren(type));
			return found.ToArray();
		}

		public Component AddComponent(Type type) {
			// Unlike Unity, which runs the new script's Awake and OnEnable inside AddComponent,
			// this only creates the component and attaches it; none of its code runs in this call.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		// Adds the component class of that name from any loaded assembly.
		public Component AddComponent(string className) {
			Type type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
				.First(t => t.Name == className && typeof(Component).IsAssignableFrom(t));
			return AddComponent(type);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, SendMessageOptions.RequireReceiver); }

		// Calls the method of that name on every script of this object, none while it is
		// inactive; one that returns IEnumerator runs as a coroutine.
		public void SendMessage(string methodName, SendMessageOptions options) {
			bool answered = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
					answered |= Engine.Call(script, methodName);
			if (!answered && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		}
		public static GameObject FindGameObjectWithTag(string tag) {
			return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		// The active state of the object it is on.
		public bool active { get { return gameObject.active; } set { gameObject.active = value; } }

		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component[] GetComponentsInChildren(Type type) { return gameObject.GetComponentsInChildren(type); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObject.SendMessage(methodName, options); }

		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Animation animation { get { return gameObject.animation; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Collider collider { get { return gameObject.collider; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		// A clone made by Instantiate drops the engine's own state that it must not share.
		internal virtual void OnCloned() { }
	}

	public class Transform : Component {
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		public Vector3 localScale = Vector3.one;
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
			set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		// Setting the parent keeps the world position and rotation.
		public Transform parent {
			get { return parentTransform; }
			// Unlike Unity's parent setter, which also keeps the world scale, this keeps only the
			// world position and rotation, and localScale is left as it was.
			set {
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		internal void SetParentLocal(Transform value) {
			if (!ReferenceEquals(parentTransform, null)) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
		public Vector3 TransformPoint(Vector3 point) {
			Vector3 p = localPos + localRot * Vector3.Scale(localScale, point);
			return parentTransform == null ? p : parentTransform.TransformPoint(p);
		}
		public Vector3 InverseTransformPoint(Vector3 point) {
			Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
	}

	public class Behaviour : Component {
		/// <summary>
		/// A plain field here, unlike Unity's property, so setting it calls no OnEnable or
		/// OnDisable at once.
		/// </summary>
		public bool enabled = true;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal float resumeAt;
		internal int startFrame;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Coroutine> coroutines = new List<Coroutine>();
		internal List<Invocation> invokes = new List<Invocation>();

		internal override void OnCloned() {
			awoken = started = false;
			coroutines = new List<Coroutine>();
			invokes = new List<Invocation>();
		}

		// Runs the routine up to its first yield now; the frame loop resumes it.
		public Coroutine StartCoroutine(IEnumerator routine) {
			var c = new Coroutine { routine = routine, startFrame = Time.frameCount };
			if (Engine.Step(this, c)) coroutines.Add(c);
			return c;
		}
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return StartCoroutine(routine); }
		public Coroutine StartCoroutine(string methodName) {
			return StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate) {
			invokes.Add(new Invocation { method = methodName, due = Time.time + time, rate = repeatRate });
		}
		public void CancelInvoke(string methodName) { invokes.RemoveAll(i => i.method == methodName); }
		public bool IsInvoking(string methodName) { return invokes.Any(i => i.method == methodName); }
	}

	internal sealed class Invocation {
		internal string method;
		internal float due, rate;
	}
}
