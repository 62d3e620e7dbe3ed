// Replacement for DOTween (DG.Tweening): Vector3 tweens and sequences stepped by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum LogBehaviour { Default, Verbose, ErrorsOnly }

	public enum LoopType { Restart, Yoyo }

	/// <summary>
	/// A tween or sequence: plays its duration loops times (-1 forever), Yoyo loops playing backward every second time.
	/// </summary>
	public abstract class Tween
	{
		internal float duration;
		internal int loops = 1;
		internal LoopType loopType;
		internal bool isRelative;
		internal bool started;
		internal bool nested;
		internal double position;
		internal float lastPosition = float.NaN;
		internal float createdAt;

		/// <summary>Length of one loop, or of all loops (infinity when looping forever).</summary>
		public float Duration(bool includeLoops = true)
		{
			if (!includeLoops) return duration;
			return loops < 0 ? float.PositiveInfinity : duration * loops;
		}

		internal abstract void Startup();
		internal abstract void Apply(float t);
		internal virtual bool TargetGone { get { return false; } }

		/// <summary>Puts the tween at a time measured from its start across all its loops.</summary>
		internal void Goto(double pos)
		{
			if (!started)
			{
				started = true;
				Startup();
			}
			lastPosition = (float)pos;
			int loop;
			double local;
			if (duration <= 0 || pos >= Duration() - 1e-5)
			{
				loop = Math.Max(loops, 1) - 1;
				local = duration;
			}
			else
			{
				// A time within 1e-5 s of a loop boundary is on it, so the frames' rounding cannot miss an end.
				double k = Math.Round(pos / duration);
				bool onBoundary = Math.Abs(pos - k * duration) < 1e-5;
				loop = onBoundary ? (int)k : (int)Math.Floor(pos / duration);
				local = onBoundary ? 0 : pos - loop * (double)duration;
			}
			if (loopType == LoopType.Yoyo && loop % 2 == 1) local = duration - local;
			Apply((float)local);
		}

		/// <summary>Advances a top-level tween; true once it has completed.</summary>
		internal bool Step(float dt)
		{
			position += dt;
			Goto(position);
			return position >= Duration() - 1e-5;
		}
	}

	/// <summary>A Vector3 value moved from its start (read when it first plays) to its end.</summary>
	public class Tweener : Tween
	{
		readonly Func<Vector3> getter;
		readonly Action<Vector3> setter;
		readonly Vector3 endValue;
		readonly bool[] mask;
		readonly UnityEngine.Object target;
		Vector3 from, to;

		internal Tweener(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration, bool[] mask)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = duration;
			this.mask = mask ?? new[] { true, true, true };
		}

		internal override bool TargetGone { get { return (object)target != null && target == null; } }

		internal override void Startup()
		{
			from = getter();
			to = new Vector3(End(0, from.x, endValue.x), End(1, from.y, endValue.y), End(2, from.z, endValue.z));
		}

		float End(int i, float start, float end)
		{
			if (!mask[i]) return start;
			return isRelative ? start + end : end;
		}

		internal override void Apply(float t)
		{
			if (TargetGone) return;
			float f = duration > 0 ? t / duration : 1f;
			// Default ease (out-quad): fast at first, slowing to the end value.
			float e = f >= 1f ? 1f : f <= 0f ? 0f : f * (2f - f);
			Vector3 v = mask[0] && mask[1] && mask[2] ? from : getter();
			setter(new Vector3(mask[0] ? Lerp(from.x, to.x, e) : v.x, mask[1] ? Lerp(from.y, to.y, e) : v.y, mask[2] ? Lerp(from.z, to.z, e) : v.z));
		}

		static float Lerp(float a, float b, float e)
		{
			return e >= 1f ? b : e <= 0f ? a : a + (b - a) * e;
		}
	}

	/// <summary>Tweens placed on a time line, played together as one tween.</summary>
	public class Sequence : Tween
	{
		readonly List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
		float lastStart;

		/// <summary>Adds the tween at the end of the sequence.</summary>
		public Sequence Append(Tween t)
		{
			return Insert(duration, t);
		}

		/// <summary>Adds the tween at the start time of the last one added.</summary>
		public Sequence Join(Tween t)
		{
			return Insert(lastStart, t);
		}

		/// <summary>Adds the tween at the given time.</summary>
		public Sequence Insert(float atPosition, Tween t)
		{
			t.nested = true;
			DOTween.live.Remove(t);
			items.Add(new KeyValuePair<float, Tween>(atPosition, t));
			lastStart = atPosition;
			duration = Math.Max(duration, atPosition + t.Duration());
			return this;
		}

		internal override bool TargetGone
		{
			get
			{
				foreach (var item in items) if (item.Value.TargetGone) return true;
				return false;
			}
		}

		internal override void Startup()
		{
		}

		internal override void Apply(float t)
		{
			foreach (var item in items)
			{
				Tween tw = item.Value;
				if (!tw.started && t < item.Key) continue;
				float ct = Math.Min(Math.Max(t - item.Key, 0f), tw.Duration());
				if (ct != tw.lastPosition) tw.Goto(ct);
			}
		}
	}

	/// <summary>Chainable settings.</summary>
	public static class TweenSettingsExtensions
	{
		/// <summary>The end value becomes an offset from the start value.</summary>
		public static T SetRelative<T>(this T t) where T : Tween
		{
			t.isRelative = true;
			return t;
		}

		/// <summary>Plays loops times (-1: forever).</summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops < 0 ? -1 : Math.Max(loops, 1);
			t.loopType = loopType;
			return t;
		}
	}

	/// <summary>Transform shortcuts.</summary>
	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.Add(new Tweener(t, () => t.position, v => t.position = v, endValue, duration, null));
		}

		public static Tweener DOMoveX(this Transform t, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(t, () => t.position, v => t.position = v, new Vector3(endValue, 0, 0), duration, new[] { true, false, false }));
		}

		public static Tweener DOMoveY(this Transform t, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(t, () => t.position, v => t.position = v, new Vector3(0, endValue, 0), duration, new[] { false, true, false }));
		}

		/// <summary>Rotates to the given euler angles.</summary>
		public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.Add(new Tweener(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration, null));
		}

		public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
		{
			return DOTween.Add(new Tweener(t, () => t.localScale, v => t.localScale = v, endValue, duration, null));
		}

		public static Tweener DOScaleY(this Transform t, float endValue, float duration)
		{
			return DOTween.Add(new Tweener(t, () => t.localScale, v => t.localScale = v, new Vector3(0, endValue, 0), duration, new[] { false, true, false }));
		}
	}

	/// <summary>Creates tweens and keeps the live ones, stepped each frame by a hidden behaviour.</summary>
	public static class DOTween
	{
		public static bool useSafeMode = true;
		public static LogBehaviour logBehaviour = LogBehaviour.ErrorsOnly;
		internal static readonly List<Tween> live = new List<Tween>();
		static DOTweenUpdater updater;

		public static void Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
		{
			if (useSafeMode.HasValue) DOTween.useSafeMode = useSafeMode.Value;
			if (logBehaviour.HasValue) DOTween.logBehaviour = logBehaviour.Value;
			EnsureUpdater();
		}

		/// <summary>Tweens any Vector3 through its getter and setter.</summary>
		public static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
		{
			return Add(new Tweener(null, getter, setter, endValue, duration, null));
		}

		public static Sequence Sequence()
		{
			return Add(new Sequence());
		}

		internal static T Add<T>(T t) where T : Tween
		{
			EnsureUpdater();
			t.createdAt = Time.time;
			live.Add(t);
			return t;
		}

		/// <summary>(Re)creates the updater when missing; tweens of an earlier world go with the old one.</summary>
		static void EnsureUpdater()
		{
			if (updater != null) return;
			live.Clear();
			var go = new GameObject("[DOTween]");
			updater = go.AddComponent<DOTweenUpdater>();
			UnityEngine.Object.DontDestroyOnLoad(go);
		}

		/// <summary>Steps every live tween by dt, except those made in this very frame.</summary>
		internal static void Update(float dt)
		{
			foreach (Tween t in live.ToArray())
			{
				if (t.nested || t.createdAt == Time.time) continue;
				bool done;
				try
				{
					done = t.TargetGone || t.Step(dt);
				}
				catch (Exception)
				{
					if (!useSafeMode) throw;
					done = true;
				}
				if (done) live.Remove(t);
			}
		}
	}

	/// <summary>The hidden behaviour whose Update drives the tweens.</summary>
	class DOTweenUpdater : MonoBehaviour
	{
		void Update()
		{
			DOTween.Update(Time.deltaTime);
		}
	}
}
