// Stand-in for the Unity engine's player loop, coroutines, Invoke and scene loading. EngineHost is the
// stand-in's own host entry (it is not part of Unity): it steps frames the way the engine's loop would,
// registers what each scene holds, and resets the world between tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Every frame here lasts exactly this long times Time.timeScale, unlike Unity, where
		/// deltaTime follows real time. At the default fixedDeltaTime of 0.02, each frame therefore
		/// runs one FixedUpdate pass: the accumulator reaches 0.02 and drops back to 0.
		/// </summary>
		public const float FrameTime = 0.02f;
		public static int ScreenWidth = 1280, ScreenHeight = 720;
		public static string PersistentDataPath;
		public static string LastOpenedUrl;
		public static RuntimePlatform Platform;
		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> Errors = new List<string>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Timer> timers = new List<Timer>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		internal static bool InFrame;
		internal static int deferring;
		internal static bool Deferring { get { return deferring > 0; } }

		static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static Scene activeScene = new Scene("");
		static string pendingScene;
		static AsyncOperation pendingOperation;
		static Vector2? pendingClick;
		static float fixedAccumulator;
		static int endOfFramePass;

		internal sealed class Timer
		{
			public float at;
			public Object owner;
			public Action action;
			public string method;
		}

		/// <summary>Destroys every object and clears the loop, the scenes and (unless kept) the saves, as a
		/// fresh start of the game would. The static fields of the given script assemblies are set back to their
		/// initial values.</summary>
		public static void Reset(bool keepSaves, params Assembly[] resetStatics) {
			InFrame = false;
			deferring = 0;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null) {
					go.DestroyNow();
				}
			}
			objects.Clear();
			destroyQueue.Clear();
			coroutines.Clear();
			timers.Clear();
			scenes.Clear();
			keysDown.Clear();
			keysUp.Clear();
			activeScene = new Scene("");
			pendingScene = null;
			pendingOperation = null;
			pendingClick = null;
			fixedAccumulator = 0f;
			Time.Reset();
			LastOpenedUrl = null;
			Platform = RuntimePlatform.Android;
			ScreenWidth = 1280;
			ScreenHeight = 720;
			if (!keepSaves || PersistentDataPath == null) {
				PlayerPrefs.DeleteAll();
				UM_NotificationController.ForgetDevice();
				if (PersistentDataPath != null && Directory.Exists(PersistentDataPath)) {
					Directory.Delete(PersistentDataPath, true);
				}
				PersistentDataPath = Path.Combine(Path.GetTempPath(), "unity-standin-" + Guid.NewGuid().ToString("N"));
				Directory.CreateDirectory(PersistentDataPath);
			}
			foreach (Assembly assembly in resetStatics) {
				ResetStatics(assembly);
			}
			Logs.Clear();
			Errors.Clear();
		}

		// The first values of the scripts' static fields, taken before a test changes them; the runtime does not
		// run a type initializer twice, so a reset puts these back (fresh copies of arrays and lists).
		static readonly Dictionary<FieldInfo, object> firstStatics = new Dictionary<FieldInfo, object>();
		static readonly HashSet<Assembly> snapshotTaken = new HashSet<Assembly>();

		static void ResetStatics(Assembly assembly) {
			bool first = snapshotTaken.Add(assembly);
			foreach (Type t in assembly.GetTypes()) {
				if (t.ContainsGenericParameters || t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.SceneManagement") {
					continue;
				}
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsLiteral || f.IsInitOnly) {
						continue;
					}
					if (first) {
						firstStatics[f] = Copy(f.GetValue(null));
					} else {
						f.SetValue(null, Copy(firstStatics[f]));
					}
				}
			}
		}

		static object Copy(object value) {
			if (value is Array) {
				return ((Array)value).Clone();
			}
			if (value is IList && value.GetType().IsGenericType) {
				return Activator.CreateInstance(value.GetType(), value);
			}
			return value;
		}

		/// <summary>Registers what a scene holds; scenes get build indexes in the order they are registered.</summary>
		public static void RegisterScene(string name, Action build) {
			scenes.Add(new KeyValuePair<string, Action>(name, build));
		}

		/// <summary>Loads a scene at once, as the player does on start.</summary>
		public static void OpenScene(string name) { LoadNow(name); }

		/// <summary>Runs the build with Awake/OnEnable held back until it returns, as a scene file is read
		/// whole before its objects wake.</summary>
		public static void Build(Action build) {
			deferring++;
			try {
				build();
			} finally {
				deferring--;
			}
			if (deferring == 0) {
				foreach (GameObject go in objects.ToArray()) {
					if (go.activeInHierarchy) {
						foreach (Component c in go.components.ToArray()) {
							Wake(c);
						}
					}
				}
			}
		}

		public static void Step(int frames = 1) {
			for (int i = 0; i < frames; i++) {
				Frame();
			}
		}

		public static void Run(float seconds) { Step((int)Math.Ceiling(seconds / FrameTime - 0.0001f)); }

		/// <summary>Steps frames until the condition holds; false when it did not within the time given.</summary>
		public static bool RunUntil(Func<bool> condition, float maxSeconds) {
			for (float t = 0f; t < maxSeconds; t += FrameTime) {
				if (condition()) {
					return true;
				}
				Frame();
			}
			return condition();
		}

		/// <summary>A touch or click at a screen point (IMGUI coordinates), seen by the next OnGUI pass.</summary>
		public static void Click(Vector2 point) {
			pendingClick = point;
			Frame();
		}

		public static void KeyDown(KeyCode key) {
			keysDown.Add(key);
		}

		public static void KeyUp(KeyCode key) {
			keysUp.Add(key);
		}

		static void Frame() {
			InFrame = true;
			Time.frameCount++;
			float dt = FrameTime * Time.timeScale;
			RunStarts();
			fixedAccumulator += dt;
			while (dt > 0f && fixedAccumulator >= Time.fixedDeltaTime - 0.00001f) {
				fixedAccumulator -= Time.fixedDeltaTime;
				// Time.time is not moved to the fixed step's time here, so FixedUpdate sees the
				// previous frame's Time.time (0 on the first frame). Unity instead returns
				// fixedTime inside FixedUpdate.
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (GameObject go in objects.ToArray()) {
					if (go.activeInHierarchy) {
						foreach (Component c in go.components.ToArray()) {
							c.EngineFixedStep(Time.fixedDeltaTime);
						}
					}
				}
				Broadcast("FixedUpdate");
			}
			Time.deltaTime = dt;
			Time.elapsed += dt;
			Time.time = (float)Time.elapsed;
			RunStarts();
			Broadcast("Update");
			ResumeCoroutines(false);
			foreach (Timer t in timers.ToArray()) {
				if (t.at <= Time.time + 0.00001f && timers.Remove(t) && (ReferenceEquals(t.owner, null) || t.owner)) {
					Guard(t.action);
				}
			}
			Broadcast("LateUpdate");
			endOfFramePass++;
			ResumeCoroutines(true);
			if (pendingClick.HasValue) {
				GUI.SetPendingClick(pendingClick.Value);
			}
			// OnGUI runs once per frame in this stub. Unity calls it at least twice per frame, for
			// layout and repaint, plus once for each input event.
			Broadcast("OnGUI");
			GUI.ClearPendingClick();
			pendingClick = null;
			foreach (Object o in destroyQueue.ToArray()) {
				Object.DestroyImmediate(o);
			}
			destroyQueue.Clear();
			keysDown.Clear();
			keysUp.Clear();
			InFrame = false;
			if (pendingScene != null) {
				LoadNow(pendingScene);
			}
		}

		static void RunStarts() {
			foreach (Behaviour b in LiveBehaviours()) {
				if (!b.started && b.live) {
					b.started = true;
					Send(b, "Start");
				}
			}
		}

		static void Broadcast(string message) {
			foreach (Behaviour b in LiveBehaviours()) {
				if (b.started && b.live) {
					Send(b, message);
				}
			}
		}

		static List<Behaviour> LiveBehaviours() {
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in objects) {
				foreach (Component c in go.components) {
					Behaviour b = c as Behaviour;
					if (b != null && b.live && b is MonoBehaviour) {
						list.Add(b);
					}
				}
			}
			return list;
		}

		internal static void HierarchyChanged(GameObject go, bool wasActive) {
			bool now = go.activeInHierarchy;
			if (now == wasActive || Deferring) {
				return;
			}
			if (now) {
				WakeTree(go);
			} else {
				SleepTree(go);
			}
		}

		internal static void WakeTree(GameObject go) {
			if (!go.activeInHierarchy) {
				return;
			}
			foreach (Component c in go.components.ToArray()) {
				Wake(c);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				WakeTree(child.gameObject);
			}
		}

		static void SleepTree(GameObject go) {
			foreach (Component c in go.components.ToArray()) {
				Sleep(c);
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				GameObject g = child.gameObject;
				if (g.activeSelf || g.components.Find(c => c is Behaviour && ((Behaviour)c).live) != null) {
					SleepTree(g);
				}
			}
		}

		internal static void Wake(Component c) {
			Behaviour b = c as Behaviour;
			if (b == null || b.destroyed) {
				return;
			}
			if (!b.awoken) {
				b.awoken = true;
				Send(b, "Awake");
			}
			Enable(b);
		}

		internal static void Enable(Behaviour b) {
			if (b.enabled && !b.live && !b.destroyed && b.gameObject.activeInHierarchy) {
				b.live = true;
				Send(b, "OnEnable");
			}
		}

		internal static void Disable(Behaviour b) {
			if (b.live) {
				b.live = false;
				Send(b, "OnDisable");
			}
		}

		internal static void Sleep(Component c) {
			Behaviour b = c as Behaviour;
			if (b != null) {
				coroutines.RemoveAll(co => co.owner == b);
				Disable(b);
			}
		}

		internal static MethodInfo FindMethod(Type type, string name) {
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; t != null && m == null; t = t.BaseType) {
					foreach (MethodInfo candidate in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						if (candidate.Name == name && candidate.GetParameters().Length <= 1 && !candidate.IsGenericMethodDefinition) {
							m = candidate;
							break;
						}
					}
				}
				methods[key] = m;
			}
			return m;
		}

		/// <summary>Calls a script's message by name, as the engine does; an exception is logged and the loop goes on.</summary>
		internal static void Send(Object target, string name, object arg = null) {
			if (ReferenceEquals(target, null) || target.destroyed) {
				return;
			}
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) {
				return;
			}
			Guard(() => {
				object result = m.Invoke(target, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (name == "Start" && result is IEnumerator) {
					StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
				}
			});
		}

		static void Guard(Action action) {
			try {
				action();
			} catch (Exception e) {
				Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
				Debug.LogException(inner);
			}
		}

		internal static void Schedule(float at, Object owner, Action action, string method = null) {
			timers.Add(new Timer { at = at, owner = owner, action = action, method = method });
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(owner, routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void ResumeCoroutines(bool endOfFrame) {
			foreach (Coroutine co in coroutines.ToArray()) {
				if (!co.done && coroutines.Contains(co) && co.Ready(endOfFrame, endOfFramePass)) {
					Advance(co);
				}
			}
		}

		static void Advance(Coroutine co) {
			while (co.stack.Count > 0) {
				IEnumerator top = co.stack.Peek();
				bool moved = false;
				try {
					moved = top.MoveNext();
				} catch (Exception e) {
					Debug.LogException(e);
					co.stack.Clear();
					break;
				}
				if (!moved) {
					co.stack.Pop();
					continue;
				}
				IEnumerator nested = top.Current as IEnumerator;
				if (nested != null) {
					co.stack.Push(nested);
					continue;
				}
				co.Wait(top.Current, endOfFramePass);
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		internal static AsyncOperation RequestScene(string name) {
			pendingScene = name;
			pendingOperation = new AsyncOperation();
			return pendingOperation;
		}

		internal static string SceneName(int index) {
			return index >= 0 && index < scenes.Count ? scenes[index].Key : index.ToString();
		}

		internal static Scene ActiveScene { get { return activeScene; } }

		static void LoadNow(string name) {
			pendingScene = null;
			foreach (GameObject go in objects.ToArray()) {
				if (!go.destroyed && go.transform.parent == null && !go.keptOnLoad) {
					go.DestroyNow();
				}
			}
			// A name that was never registered still destroys the current roots and renames the
			// active scene, with nothing built. Unity instead logs an error and keeps the current
			// scene.
			int index = scenes.FindIndex(s => s.Key == name);
			activeScene = new Scene(name);
			if (index >= 0) {
				Build(scenes[index].Value);
			}
			if (pendingOperation != null) {
				pendingOperation.isDone = true;
				pendingOperation = null;
			}
		}
	}

	public static class Time
	{
		/// <summary>
		/// These are plain writable fields in this stub. In Unity, time, deltaTime and frameCount
		/// are read-only properties.
		/// </summary>
		public static float time, deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount;
		// Summed in double, as the engine's own clock is, so that many frames add up without drift.
		internal static double elapsed;

		internal static void Reset() {
			elapsed = 0;
			time = deltaTime = 0f;
			fixedDeltaTime = 0.02f;
			timeScale = 1f;
			frameCount = 0;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}

	/// <summary>
	/// Only isDone is kept. Unity's AsyncOperation also has progress, allowSceneActivation,
	/// priority and a completed event, none of which exist here.
	/// </summary>
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		object waitFor;
		float resumeAt;
		int waitFrame, waitPass;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) {
			this.owner = owner;
			stack.Push(routine);
		}

		internal void Wait(object instruction, int pass) {
			waitFor = instruction;
			waitFrame = Time.frameCount;
			waitPass = pass;
			WaitForSeconds seconds = instruction as WaitForSeconds;
			if (seconds != null) {
				resumeAt = Time.time + seconds.seconds;
			}
		}

		internal bool Ready(bool endOfFrame, int pass) {
			if (waitFor is WaitForEndOfFrame) {
				return endOfFrame && pass > waitPass;
			}
			if (endOfFrame) {
				return false;
			}
			if (waitFor is WaitForSeconds) {
				return Time.time + 0.00001f >= resumeAt;
			}
			if (waitFor is Coroutine) {
				return ((Coroutine)waitFor).done;
			}
			if (waitFor is AsyncOperation) {
				return ((AsyncOperation)waitFor).isDone;
			}
			if (waitFor is CustomYieldInstruction) {
				return !((CustomYieldInstruction)waitFor).keepWaiting;
			}
			return Time.frameCount > waitFrame;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Only the name is carried. Unity's Scene also reports buildIndex, path, isLoaded and root
	/// objects.
	/// </summary>
	public struct Scene
	{
		readonly string sceneName;

		internal Scene(string name) {
			sceneName = name;
		}

		public string name { get { return sceneName; } }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
		/// <summary>
		/// An index outside the registered scenes turns into its number as a name, such as "7", and
		/// is then loaded as an unknown name. Unity instead logs an error and loads nothing.
		/// </summary>
		public static void LoadScene(int sceneBuildIndex) { EngineHost.RequestScene(EngineHost.SceneName(sceneBuildIndex)); }
		/// <summary>
		/// The returned operation is done once the scene is swapped whole at the end of the same
		/// frame. Unity's asynchronous load finishes in a later frame.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string sceneName) { return EngineHost.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return EngineHost.ActiveScene; }
	}
}
