// Stands in for the Unity 4 engine's object model: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal readonly int id = ++lastId;
		static int lastId;
		[NonSerialized] string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) {
			if (obj != null) Host.pendingDestroy.Add(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.dontDestroy = true;
		}

		/// <summary>Deep copy of a game object and its children, references inside the copy pointing at the copy.</summary>
		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = source.CloneTree(null, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			copy.transform.localScale = source.transform.lossyScale;
			Host.Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map) {
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Private fields are copied as well as public ones unless they are marked
					// NonSerialized. Unity copies only serialized fields, so in a Unity clone a
					// private field without SerializeField keeps its initial value.
					if (f.IsNotSerialized || f.IsInitOnly) continue;
					object v = f.GetValue(from);
					Object o = v as Object;
					// Each Material held in a field gets its own copy here, whereas Unity leaves
					// such a reference pointing at the same material.
					if (o is Material) v = ((Material)o).Copy();
					else if (o != null && map.ContainsKey(o)) v = map[o];
					else if (v is Object[]) v = ((Object[])v).Select(e => e != null && map.ContainsKey(e) ? map[e] : e).ToArray().CastTo(v.GetType());
					f.SetValue(to, v);
				}
		}

		public static bool operator ==(Object x, Object y) {
			bool xNull = (object)x == null || x.destroyed, yNull = (object)y == null || y.destroyed;
			if (xNull || yNull) return xNull && yNull;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return id; }
	}

	static class ArrayCast {
		public static object CastTo(this Object[] items, Type arrayType) {
			Array a = Array.CreateInstance(arrayType.GetElementType(), items.Length);
			Array.Copy(items, a, items.Length);
			return a;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool dontDestroy, isAsset, activeSelfValue = true;
		readonly Transform ownTransform;
		string ownTag = "Untagged";

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool register) {
			this.name = name;
			ownTransform = new Transform();
			ownTransform.owner = this;
			components.Add(ownTransform);
			if (register) Host.Register(this);
		}

		public Transform transform { get { return ownTransform; } }
		/// <summary>
		/// This stub accepts any string as a tag, unlike Unity, which throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag { get { return ownTag; } set { ownTag = value; } }
		public bool activeInHierarchy { get { return activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !destroyed && !isAsset && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (value == activeSelfValue) return;
			if (!value) Host.Deactivate(this);
			activeSelfValue = value;
			if (value) Host.Activate(this);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.owner = this;
			components.Add(c);
			if (c is MonoBehaviour && !isAsset && !destroyed) Host.Added(c as MonoBehaviour);
			return c;
		}

		public T GetComponent<T>() where T : Component {
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)c;
			return null;
		}

		public T[] GetComponents<T>() where T : Component {
			return components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
		}

		public T GetComponentInChildren<T>() where T : Component {
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}

		/// <summary>This object's components then its children's, depth first, active objects only.</summary>
		public T[] GetComponentsInChildren<T>() where T : Component {
			List<T> found = new List<T>();
			Collect(found);
			return found.ToArray();
		}

		void Collect<T>(List<T> found) where T : Component {
			if (!activeSelfValue) return;
			found.AddRange(GetComponents<T>());
			foreach (Transform child in transform) child.gameObject.Collect(found);
		}

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		/// <summary>First active object of that name, in the order the objects were made.</summary>
		public static GameObject Find(string name) {
			foreach (GameObject go in Host.objects)
				if (go.name == name && go.live) return go;
			return null;
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }

		/// <summary>Calls the method of that name, whatever its access, on every behaviour of this object that has it.</summary>
		public void SendMessage(string methodName, object value) {
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) {
				MethodInfo m = Host.FindMethod(b.GetType(), methodName);
				// A method name that no behaviour has is passed over silently here, whereas Unity
				// by default logs an error when a message finds no receiver.
				if (m == null) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args = ps.Length == 0 ? null : new object[] { value != null ? Convert.ChangeType(value, ps[0].ParameterType) : null };
				Host.Invoke(b, m, args);
			}
		}

		internal GameObject CloneTree(Transform parent, Dictionary<Object, Object> map) {
			GameObject copy = new GameObject(name, false);
			copy.tag = tag;
			copy.activeSelfValue = activeSelfValue;
			map[this] = copy;
			map[transform] = copy.transform;
			copy.transform.CopyLocal(transform);
			if (parent != null) copy.transform.Attach(parent);
			Host.Register(copy);
			foreach (Component c in components) {
				if (c == transform || c.destroyed) continue;
				Component cc = (Component)Activator.CreateInstance(c.GetType());
				cc.owner = copy;
				copy.components.Add(cc);
				map[c] = cc;
			}
			foreach (Transform child in transform) child.gameObject.CloneTree(copy.transform, map);
			return copy;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject owner;

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public AudioSource audio { get { return owner.audio; } }
		public Camera camera { get { return owner.camera; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }
		public ParticleEmitter particleEmitter { get { return owner.particleEmitter; } }
		public T GetComponent<T>() where T : Component { return owner.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : Component { return owner.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				if (value == isEnabled) return;
				isEnabled = value;
				MonoBehaviour b = this as MonoBehaviour;
				if (b != null && b.awoken && gameObject.live) Host.Call(b, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, started;
		[NonSerialized] internal List<Host.Routine> routines = new List<Host.Routine>();

		public static void print(object message) { Debug.Log(message); }

		/// <summary>Runs the routine at once up to its first yield; the frame loop goes on with it.</summary>
		public Coroutine StartCoroutine(IEnumerator routine) {
			Host.Routine r = new Host.Routine(routine);
			routines.Add(r);
			Host.Advance(this, r);
			return r.handle;
		}

		public void StopAllCoroutines() {
			foreach (Host.Routine r in routines) r.handle.done = true;
			routines.Clear();
		}
	}

	public class Transform : Component, IEnumerable {
		[NonSerialized] Vector3 localPos, scale = Vector3.one;
		[NonSerialized] float angle;
		[NonSerialized] Transform parentTransform;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();

		internal void CopyLocal(Transform t) { localPos = t.localPos; scale = t.scale; angle = t.angle; }

		public Transform parent {
			get { return parentTransform; }
			set {
				Vector3 p = position, s = lossyScale;
				float a = worldAngle;
				Attach(value);
				position = p;
				angle = a - (parentTransform != null ? parentTransform.worldAngle : 0);
				Vector3 ps = parentTransform != null ? parentTransform.lossyScale : Vector3.one;
				scale = new Vector3(Div(s.x, ps.x), Div(s.y, ps.y), Div(s.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		internal void Attach(Transform p) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
		}

		float worldAngle { get { return angle + (parentTransform != null ? parentTransform.worldAngle : 0); } }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale { get { return parentTransform == null ? scale : Vector3.Scale(parentTransform.lossyScale, scale); } }
		/// <summary>
		/// Only the z angle is stored. Setting a rotation drops any x and y part, and reading one
		/// always gives a rotation about z, unlike Unity's full 3D transform.
		/// </summary>
		public Quaternion localRotation { get { return Quaternion.Euler(0, 0, angle); } set { angle = value.eulerAngles.z; } }
		public Quaternion rotation {
			get { return Quaternion.Euler(0, 0, worldAngle); }
			set { angle = value.eulerAngles.z - (parentTransform != null ? parentTransform.worldAngle : 0); }
		}

		public Vector3 position {
			get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
			set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 s = Vector3.Scale(lossyScale, p);
			double r = worldAngle * Math.PI / 180;
			float c = (float)Math.Cos(r), n = (float)Math.Sin(r);
			return position + new Vector3(s.x * c - s.y * n, s.x * n + s.y * c, s.z);
		}

		public Vector3 InverseTransformPoint(Vector3 p) {
			Vector3 d = p - position, s = lossyScale;
			double r = -worldAngle * Math.PI / 180;
			float c = (float)Math.Cos(r), n = (float)Math.Sin(r);
			return new Vector3(Div(d.x * c - d.y * n, s.x), Div(d.x * n + d.y * c, s.y), Div(d.z, s.z));
		}

		/// <summary>
		/// The x and y angles are ignored here, whereas Unity also rotates about those axes.
		/// </summary>
		public void Rotate(float xAngle, float yAngle, float zAngle) { angle += zAngle; }
		public void Rotate(Vector3 eulerAngles) { angle += eulerAngles.z; }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
