// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// ScriptableObject, Transform and RectTransform. It keeps the hierarchy and calls the scripts' messages the
// way the engine does (see EngineHost for the loop); nothing of a renderer or a physics solver.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Tracks every GameObject in EngineHost's object list, with its Transform always first among
	/// its components, and routes activation changes, component wake and sleep, destruction and
	/// cloning through EngineHost. Instantiate copies a whole subtree, then rewires fields and
	/// lists that pointed into the original tree so they point at the copies.
	/// </summary>
	public class Object
	{
		string objectName;
		internal bool destroyed;
		static int nextId;
		readonly int id = ++nextId;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return id; }

		static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if (!Alive(a) || !Alive(b)) {
				return !Alive(a) && !Alive(b);
			}
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t) {
			if (!Alive(obj)) {
				return;
			}
			// With no delay, this stub destroys at once whenever no frame is running, while Unity
			// always holds a Destroy call until the end of the current frame.
			if (t > 0f) {
				EngineHost.Schedule(Time.time + t, null, () => DestroyImmediate(obj));
			} else if (EngineHost.InFrame) {
				EngineHost.destroyQueue.Add(obj);
			} else {
				DestroyImmediate(obj);
			}
		}

		public static void DestroyImmediate(Object obj) {
			if (!Alive(obj)) {
				return;
			}
			GameObject go = obj as GameObject;
			Component c = obj as Component;
			if (go != null) {
				go.DestroyNow();
			} else if (c != null && !(c is Transform)) {
				c.gameObject.RemoveComponent(c);
			} else {
				// A Transform or a ScriptableObject is only flagged here. Unity refuses to destroy
				// a Transform and calls OnDisable and OnDestroy on a ScriptableObject, and this
				// stub does neither.
				obj.destroyed = true;
			}
		}

		/// <summary>
		/// This stub marks the root of a child object as kept, while Unity applies
		/// DontDestroyOnLoad only to root objects and only warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target as GameObject ?? (target as Component).gameObject;
			go.transform.root.gameObject.keptOnLoad = true;
		}

		public static Object Instantiate(Object original) {
			GameObject go = original as GameObject;
			if (go != null) {
				return go.Clone();
			}
			Component c = original as Component;
			if (c != null) {
				GameObject copy = c.gameObject.Clone();
				return copy.components[c.gameObject.components.IndexOf(c)];
			}
			Object clone = (Object)original.MemberwiseClone();
			clone.destroyed = false;
			clone.name = original.name + "(Clone)";
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object clone = Instantiate(original);
			Transform t = clone is GameObject ? ((GameObject)clone).transform : ((Component)clone).transform;
			t.position = position;
			t.rotation = rotation;
			return clone;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type) {
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		public static Object[] FindObjectsOfType(Type type) {
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineHost.objects.ToArray()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				if (type.IsInstanceOfType(go)) {
					found.Add(go);
				}
				foreach (Component c in go.components) {
					if (type.IsInstanceOfType(c)) {
						found.Add(c);
					}
				}
			}
			Array result = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) {
				result.SetValue(found[i], i);
			}
			return (Object[])result;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keptOnLoad;
		bool active = true;
		Transform trf;

		/// <summary>
		/// Any string is accepted as a tag in this stub, unlike Unity, which throws when a tag that
		/// is not defined is set or searched for with FindGameObjectsWithTag.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject(string name, params Type[] componentTypes) {
			this.name = name;
			bool rect = Array.IndexOf(componentTypes, typeof(RectTransform)) >= 0;
			trf = rect ? new RectTransform() : new Transform();
			trf.Attach(this);
			components.Add(trf);
			EngineHost.objects.Add(this);
			foreach (Type t in componentTypes) {
				if (t != typeof(Transform) && t != typeof(RectTransform)) {
					AddComponent(t);
				}
			}
		}

		public Transform transform { get { return trf; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get { return !destroyed && active && (trf.parent == null || trf.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) {
			if (value == active || destroyed) {
				return;
			}
			bool was = activeInHierarchy;
			active = value;
			EngineHost.HierarchyChanged(this, was);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			if (type == typeof(RectTransform) && !(trf is RectTransform)) {
				RectTransform rt = new RectTransform();
				rt.CopyFrom(trf);
				rt.Attach(this);
				components[0] = rt;
				trf.destroyed = true;
				trf = rt;
				return rt;
			}
			// RequireComponent attributes are ignored here, so no required components are added
			// along with this one, unlike Unity.
			Component c = (Component)Activator.CreateInstance(type);
			c.Attach(this);
			components.Add(c);
			if (activeInHierarchy && !EngineHost.Deferring) {
				EngineHost.Wake(c);
			}
			return c;
		}

		internal void RemoveComponent(Component c) {
			if (activeInHierarchy) {
				EngineHost.Sleep(c);
			}
			EngineHost.Send(c, "OnDestroy");
			components.Remove(c);
			c.destroyed = true;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) {
				if (type.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public T[] GetComponents<T>() {
			List<T> list = new List<T>();
			foreach (Component c in components) {
				if (c is T) {
					list.Add((T)(object)c);
				}
			}
			return list.ToArray();
		}

		/// <summary>
		/// Inactive parents are searched here too, while Unity's GetComponentInParent without
		/// includeInactive skips inactive objects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null) {
					return c;
				}
			}
			return default(T);
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive) {
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			List<T> list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) {
				return;
			}
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.trf.children) {
				Collect(child.gameObject, includeInactive, list);
			}
		}

		public void SendMessage(string methodName, object value) {
			if (!activeInHierarchy) {
				return;
			}
			foreach (Component c in components.ToArray()) {
				if (c is MonoBehaviour) {
					EngineHost.Send(c, methodName, value);
				}
			}
		}

		public static GameObject Find(string name) {
			foreach (GameObject go in EngineHost.objects) {
				// Only whole names match in this stub; Unity treats a name containing '/' as a
				// path through the hierarchy.
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return EngineHost.objects.FindAll(go => go.tag == tag && go.activeInHierarchy).ToArray();
		}

		internal void DestroyNow() {
			foreach (Transform child in trf.children.ToArray()) {
				child.gameObject.DestroyNow();
			}
			if (activeInHierarchy) {
				foreach (Component c in components) {
					EngineHost.Sleep(c);
				}
			}
			foreach (Component c in components) {
				EngineHost.Send(c, "OnDestroy");
				c.destroyed = true;
			}
			if (trf.parent != null) {
				trf.parent.children.Remove(trf);
			}
			destroyed = true;
			EngineHost.objects.Remove(this);
		}

		internal GameObject Clone() {
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CloneTree(this, map);
			copy.name = name + "(Clone)";
			foreach (object o in map.Values) {
				Component c = o as Component;
				if (c != null) {
					Remap(c, map);
				}
			}
			// The clone stands at the root, where the original stands in the world.
			copy.trf.localPosition = trf.position;
			copy.trf.localRotation = trf.rotation;
			if (copy.activeInHierarchy) {
				EngineHost.WakeTree(copy);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, object> map) {
			GameObject copy = new GameObject(source.name);
			copy.active = source.active;
			copy.tag = source.tag;
			copy.layer = source.layer;
			map[source] = copy;
			copy.components.Clear();
			foreach (Component c in source.components) {
				Component cc = c.CloneFor(copy);
				copy.components.Add(cc);
				map[c] = cc;
			}
			copy.trf = (Transform)copy.components[0];
			copy.trf.children.Clear();
			foreach (Transform child in source.trf.children) {
				GameObject childCopy = CloneTree(child.gameObject, map);
				childCopy.trf.parentTrf = copy.trf;
				copy.trf.children.Add(childCopy.trf);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<object, object> map) {
			for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object v = f.GetValue(c);
					object mapped;
					if (v != null && map.TryGetValue(v, out mapped)) {
						f.SetValue(c, mapped);
					} else if (v is IList && !(v is string) && (v is Array || v.GetType().IsGenericType)) {
						IList list = v is Array ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(v.GetType(), v);
						for (int i = 0; i < list.Count; i++) {
							if (list[i] != null && map.TryGetValue(list[i], out mapped)) {
								list[i] = mapped;
							}
						}
						f.SetValue(c, list);
					}
				}
			}
		}
	}

	public class Component : Object
	{
		GameObject owner;

		internal void Attach(GameObject go) { owner = go; }

		internal virtual Component CloneFor(GameObject go) {
			Component c = (Component)MemberwiseClone();
			c.owner = go;
			c.destroyed = false;
			return c;
		}

		// Called by the stand-in's loop on every active component at each fixed step (a Rigidbody moves there).
		internal virtual void EngineFixedStep(float dt) { }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }

		public override string name {
			get { return owner.name; }
			set { owner.name = value; }
		}

		public string tag {
			get { return owner.tag; }
			set { owner.tag = value; }
		}

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool enabledSelf = true;
		internal bool awoken, started, live;

		public bool enabled {
			get { return enabledSelf; }
			set {
				if (value == enabledSelf) {
					return;
				}
				enabledSelf = value;
				if (gameObject != null && gameObject.activeInHierarchy && awoken) {
					if (value) {
						EngineHost.Enable(this);
					} else {
						EngineHost.Disable(this);
					}
				}
			}
		}

		internal override Component CloneFor(GameObject go) {
			Behaviour b = (Behaviour)base.CloneFor(go);
			b.awoken = b.started = b.live = false;
			return b;
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return EngineHost.StartCoroutine(this, routine); }

		public Coroutine StartCoroutine(string methodName) {
			MethodInfo m = EngineHost.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { null }));
		}

		public void StopAllCoroutines() { EngineHost.coroutines.RemoveAll(c => c.owner == this); }

		public void Invoke(string methodName, float time) {
			EngineHost.Schedule(Time.time + time, this, () => EngineHost.Send(this, methodName), methodName);
		}

		public void CancelInvoke(string methodName) {
			EngineHost.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.method == methodName);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

		public static ScriptableObject CreateInstance(Type type) {
			ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type);
			so.name = type.Name;
			EngineHost.Send(so, "Awake");
			EngineHost.Send(so, "OnEnable");
			return so;
		}
	}

	public class Transform : Component
	{
		internal Transform parentTrf;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal void CopyFrom(Transform other) {
			parentTrf = other.parentTrf;
			children.AddRange(other.children);
			foreach (Transform c in children) {
				c.parentTrf = this;
			}
			if (parentTrf != null) {
				parentTrf.children[parentTrf.children.IndexOf(other)] = this;
			}
			localPosition = other.localPosition;
			localRotation = other.localRotation;
			localScale = other.localScale;
		}

		internal override Component CloneFor(GameObject go) {
			Transform t = (Transform)MemberwiseClone();
			t.children = new List<Transform>();
			t.Attach(go);
			t.destroyed = false;
			t.parentTrf = null;
			return t;
		}

		public Transform parent {
			get { return parentTrf; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays) {
			bool was = gameObject.activeInHierarchy;
			Vector3 pos = position;
			Quaternion rot = rotation;
			if (parentTrf != null) {
				parentTrf.children.Remove(this);
			}
			parentTrf = newParent;
			if (newParent != null) {
				newParent.children.Add(this);
			}
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
			}
			EngineHost.HierarchyChanged(gameObject, was);
		}

		public Vector3 position {
			// The parent's scale is ignored here, unlike Unity, whose world position applies the
			// parent's full matrix. For example, a parent scaled by 2 at the origin puts a child
			// with local x 1 at world x 1 here and at x 2 in Unity.
			get { return parentTrf == null ? localPosition : parentTrf.position + parentTrf.rotation * localPosition; }
			set { localPosition = parentTrf == null ? value : Quaternion.Inverse(parentTrf.rotation) * (value - parentTrf.position); }
		}

		public Quaternion rotation {
			get { return parentTrf == null ? localRotation : parentTrf.rotation * localRotation; }
			set { localRotation = parentTrf == null ? value : Quaternion.Inverse(parentTrf.rotation) * value; }
		}

		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale {
			get { return parentTrf == null ? localScale : Vector3.Scale(parentTrf.lossyScale, localScale); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

		public void LookAt(Transform target) { LookAt(target.position); }

		public void LookAt(Vector3 worldPosition) {
			Vector3 dir = worldPosition - position;
			if (dir.magnitude > 0f) {
				rotation = Quaternion.LookRotation(dir, Vector3.up);
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle) {
			localRotation = localRotation * Quaternion.Euler(new Vector3(xAngle, yAngle, zAngle));
		}

		public Transform root { get { return parentTrf == null ? this : parentTrf.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string n) {
			Transform current = this;
			foreach (string part in n.Split('/')) {
				current = current.children.Find(c => c.name == part);
				if (current == null) {
					return null;
				}
			}
			return current;
		}

		public Transform FindChild(string n) { return Find(n); }
	}

	public sealed class RectTransform : Transform
	{
		public Vector2 sizeDelta;
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Rect rect {
			// The size comes from sizeDelta alone, which matches Unity only when the anchors
			// coincide. Unity adds the anchor span times the parent's size.
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}
	}
}
