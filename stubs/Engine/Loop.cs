// Stand-in for the Unity engine (UnityEngine): the frame loop, life cycle messages, coroutines, Time and SceneManager.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	/// <summary>What the host drives: scenes, frames, quitting, and the player's input.</summary>
	public static class EngineHost
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Forgets every object, scene builder, coroutine, pending input, keyboard; time back to 0.</summary>
		public static void Reset()
		{
			foreach (GameObject root in Engine.roots.ToArray()) Engine.Forget(root);
			Engine.roots.Clear();
			foreach (Coroutine co in Engine.routines) co.done = true;
			Engine.routines.Clear();
			Engine.pendingDestroy.Clear();
			Engine.pendingScene = null;
			Engine.builders.Clear();
			Engine.time = 0;
			Engine.levelLoadTime = 0;
			Engine.frame = 0;
			Engine.keyboard = null;
			Input.Clear();
			EventSystem.Forget();
			PlayerPrefs.Forget();
			Resources.Forget();
		}

		public static void RegisterScene(int index, Action build)
		{
			Engine.builders[index] = build;
		}

		/// <summary>Builds the scene now: the scene's objects (not DontDestroyOnLoad ones) go first.</summary>
		public static void LoadScene(int index)
		{
			if (!Engine.builders.ContainsKey(index)) throw new ArgumentException("No scene registered at index " + index);
			Engine.LoadSceneNow(index);
		}

		/// <summary>
		/// One frame: time advances; Start for new behaviours; Update; due coroutines; WaitForEndOfFrame
		/// coroutines; Destroy requests; a requested scene load.
		/// </summary>
		public static void Frame()
		{
			Engine.frame++;
			Engine.time += 1.0 / 60;
			Input.BeginFrame();
			Engine.RunStarts();
			foreach (MonoBehaviour m in Engine.Behaviours())
			{
				if (m.started && Engine.IsLive(m)) Engine.Send(m, "Update");
			}
			foreach (Coroutine co in Engine.routines.ToArray())
			{
				if (!co.done && Engine.IsDue(co)) Engine.Step(co);
			}
			// Only waits made before this pass: one made during the pass waits for the next frame's end.
			var endOfFrame = new List<KeyValuePair<Coroutine, int>>();
			foreach (Coroutine co in Engine.routines)
			{
				if (!co.done && co.waitFor is WaitForEndOfFrame) endOfFrame.Add(new KeyValuePair<Coroutine, int>(co, co.steps));
			}
			foreach (var pair in endOfFrame)
			{
				if (!pair.Key.done && pair.Key.steps == pair.Value) Engine.Step(pair.Key);
			}
			Engine.routines.RemoveAll(co => co.done);
			Engine.ApplyDestroys();
			if (Engine.pendingScene.HasValue)
			{
				int index = Engine.pendingScene.Value;
				Engine.pendingScene = null;
				Engine.LoadSceneNow(index);
			}
			Input.EndFrame();
		}

		/// <summary>Frames for that much game time, at least one.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Ceiling(seconds * 60.0 - 1e-3));
			for (int i = 0; i < frames; i++) Frame();
		}

		/// <summary>OnApplicationQuit on every live behaviour (active or not), then PlayerPrefs saved.</summary>
		public static void Quit()
		{
			foreach (GameObject go in Engine.Walk(false))
			{
				foreach (Component c in go.components.ToArray())
				{
					if (c is MonoBehaviour && !c.destroyed) Engine.Send(c, "OnApplicationQuit");
				}
			}
			PlayerPrefs.Save();
		}

		/// <summary>The scene's root objects, inactive ones too (DontDestroyOnLoad ones live outside the scene).</summary>
		public static List<GameObject> Roots()
		{
			return Engine.roots.FindAll(go => !go.destroyed && !go.dontDestroyOnLoad);
		}

		/// <summary>Input.GetKeyDown(key) is true during the next frame only.</summary>
		public static void PressKey(KeyCode key)
		{
			Input.pendingKeys.Add(key);
		}

		/// <summary>Input.touches during the next frame only.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			Input.pendingTouches = touches ?? new Touch[0];
		}

		/// <summary>The last keyboard opened by TouchScreenKeyboard.Open (null if none).</summary>
		public static TouchScreenKeyboard Keyboard
		{
			get { return Engine.keyboard; }
		}
	}

	/// <summary>The engine's state and its life cycle and coroutine machinery.</summary>
	internal static class Engine
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
		internal static int? pendingScene;
		internal static double time;
		internal static double levelLoadTime;
		internal static int frame;
		internal static TouchScreenKeyboard keyboard;
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>Objects depth first, children in sibling order; activeOnly skips inactive subtrees.</summary>
		internal static List<GameObject> Walk(bool activeOnly)
		{
			var list = new List<GameObject>();
			foreach (GameObject root in roots.ToArray()) Collect(root, list, activeOnly);
			return list;
		}

		static void Collect(GameObject go, List<GameObject> list, bool activeOnly)
		{
			if (go.destroyed || (activeOnly && !go.activeSelfValue)) return;
			list.Add(go);
			foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, list, activeOnly);
		}

		internal static List<MonoBehaviour> Behaviours()
		{
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in Walk(true))
			{
				foreach (Component c in go.components)
				{
					if (c is MonoBehaviour m) list.Add(m);
				}
			}
			return list;
		}

		internal static bool IsLive(MonoBehaviour m)
		{
			return !m.destroyed && m.awoken && m.enabledValue && m.owner.activeInHierarchy;
		}

		/// <summary>Start once for behaviours active and enabled; again for ones that Start calls woke.</summary>
		internal static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<MonoBehaviour> waiting = Behaviours().FindAll(m => !m.started && IsLive(m));
				if (waiting.Count == 0) return;
				foreach (MonoBehaviour m in waiting)
				{
					if (m.started || !IsLive(m)) continue;
					m.started = true;
					Send(m, "Start");
				}
			}
		}

		/// <summary>Wakes or sleeps every component under go to match whether its object is active in the hierarchy.</summary>
		internal static void Refresh(GameObject go)
		{
			var list = new List<GameObject>();
			Collect(go, list, false);
			foreach (GameObject o in list)
			{
				foreach (Component c in o.components.ToArray())
				{
					if (c.destroyed || !ReferenceEquals(c.owner, o)) continue;
					if (o.activeInHierarchy) Wake(c);
					else Sleep(c);
				}
			}
		}

		internal static void Wake(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			if (c is Behaviour b && b.enabledValue && !b.enableSent && !b.destroyed && b.owner.activeInHierarchy)
			{
				b.enableSent = true;
				Send(b, "OnEnable");
			}
		}

		internal static void SendDisable(Behaviour b)
		{
			if (!b.enableSent) return;
			b.enableSent = false;
			Send(b, "OnDisable");
		}

		static void Sleep(Component c)
		{
			if (c is Behaviour b) SendDisable(b);
			if (c is MonoBehaviour m) StopCoroutines(m);
		}

		/// <summary>Calls the message method (public or not, no parameters) if the script has one; an exception is printed.</summary>
		internal static void Send(Component c, string message)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = FindMessage(c.GetType(), message);
			if (m == null) return;
			try
			{
				m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, null, null);
			}
			catch (Exception e)
			{
				Report(e, c.GetType(), message);
			}
		}

		static MethodInfo FindMessage(Type type, string message)
		{
			if (messages.TryGetValue((type, message), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
			{
				found = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			}
			messages[(type, message)] = found;
			return found;
		}

		internal static void Report(Exception e, Type type, string method)
		{
			string typeName = type.Name;
			int tick = typeName.IndexOf('`');
			if (tick >= 0) typeName = typeName.Substring(0, tick);
			Console.Out.WriteLine("Exception in " + typeName + "." + method + ": " + e.GetType().Name + ": " + e.Message);
		}

		internal static bool CanStartCoroutine(MonoBehaviour owner)
		{
			if (!owner.destroyed && owner.owner is not null && owner.owner.activeInHierarchy) return true;
			Console.Out.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
			return false;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!CanStartCoroutine(owner)) return null;
			var co = new Coroutine(owner, routine);
			routines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine co in routines)
			{
				if (ReferenceEquals(co.owner, owner)) co.done = true;
			}
		}

		/// <summary>Runs the routine to its next yield and notes what it waits for.</summary>
		internal static void Step(Coroutine co)
		{
			co.steps++;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Type t = co.routine.GetType();
				string method = "MoveNext";
				if (t.Name.StartsWith("<") && t.DeclaringType != null)
				{
					method = t.Name.Substring(1, t.Name.IndexOf('>') - 1);
					t = t.DeclaringType;
				}
				Report(e, t, method);
				more = false;
			}
			if (co.done) return;
			if (!more)
			{
				co.done = true;
				// Coroutines waiting on this one go on at once.
				foreach (Coroutine waiter in routines.ToArray())
				{
					if (!waiter.done && ReferenceEquals(waiter.waitFor, co)) Step(waiter);
				}
				return;
			}
			object current = co.routine.Current;
			co.yieldFrame = frame;
			co.waitFor = current;
			if (current is WaitForSeconds w) co.resumeAt = time + w.seconds;
			else if (current is WaitForSecondsRealtime r) co.resumeAt = time + r.seconds;
			else if (current is IEnumerator nested && !(current is CustomYieldInstruction))
			{
				co.waitFor = StartCoroutine(co.owner, nested);
			}
		}

		/// <summary>Whether a routine may resume in this frame's coroutine pass (never in the frame it yielded).</summary>
		internal static bool IsDue(Coroutine co)
		{
			if (co.yieldFrame >= frame) return false;
			switch (co.waitFor)
			{
				case WaitForEndOfFrame _:
					return false;
				case WaitForSeconds _:
				case WaitForSecondsRealtime _:
					return time >= co.resumeAt - 1e-6;
				case Coroutine other:
					return other.done;
				case CustomYieldInstruction custom:
					return !custom.keepWaiting;
				case AsyncOperation op:
					return op.isDone;
				default:
					return true;
			}
		}

		internal static void ApplyDestroys()
		{
			Object[] list = pendingDestroy.ToArray();
			pendingDestroy.Clear();
			foreach (Object o in list) DestroyNow(o);
		}

		/// <summary>OnDisable for what was enabled, coroutines stopped, then the object leaves the scene.</summary>
		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject go)
			{
				var list = new List<GameObject>();
				Collect(go, list, false);
				foreach (GameObject g in list)
				{
					foreach (Component c in g.components.ToArray()) Sleep(c);
				}
				Transform t = go.transform;
				if (t.parentT is null) roots.Remove(go);
				else t.parentT.children.Remove(t);
				t.parentT = null;
				foreach (GameObject g in list) MarkDestroyed(g);
			}
			else if (o is Component c && !(c is Transform))
			{
				Sleep(c);
				c.destroyed = true;
				c.owner?.components.Remove(c);
			}
		}

		static void MarkDestroyed(GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour m) StopCoroutines(m);
			}
		}

		/// <summary>Marks the hierarchy destroyed without any message (EngineHost.Reset).</summary>
		internal static void Forget(GameObject go)
		{
			var list = new List<GameObject>();
			Collect(go, list, false);
			foreach (GameObject g in list) MarkDestroyed(g);
		}

		internal static void LoadSceneNow(int index)
		{
			if (!builders.TryGetValue(index, out Action build))
			{
				Console.Out.WriteLine("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings");
				return;
			}
			foreach (GameObject root in roots.ToArray())
			{
				if (!root.dontDestroyOnLoad) DestroyNow(root);
			}
			levelLoadTime = time;
			build();
		}
	}

	public static class Time
	{
		public static float time
		{
			get { return (float)Engine.time; }
		}

		public static float deltaTime
		{
			get { return EngineHost.FrameTime; }
		}

		public static float timeSinceLevelLoad
		{
			get { return (float)(Engine.time - Engine.levelLoadTime); }
		}
	}

	public class YieldInstruction
	{
	}

	/// <summary>A running coroutine; yielding it waits until it has finished.</summary>
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		internal bool done;
		internal object waitFor;
		internal int yieldFrame;
		internal int steps;
		internal double resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}
	}

	/// <summary>Waits that many seconds of game time.</summary>
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>Here real time is game time, as the host steps both.</summary>
	public sealed class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal readonly float seconds;

		public WaitForSecondsRealtime(float time)
		{
			seconds = time;
		}

		public override bool keepWaiting
		{
			get { return false; }
		}
	}

	/// <summary>Resumes after every coroutine of the frame, before Destroy requests are applied.</summary>
	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	/// <summary>Yielded, it holds the coroutine while keepWaiting is true (checked once a frame).</summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }

		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return keepWaiting;
		}

		public void Reset()
		{
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>At the end of the frame the scene's objects (not DontDestroyOnLoad ones) go and the host's builder for that index runs.</summary>
		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.pendingScene = sceneBuildIndex;
		}
	}
}
