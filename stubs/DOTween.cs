// Stands in for DOTween (DG.Tweening): tweens and sequences that play at once and advance each frame
// from a hidden component's Update, plus the Transform.DOScale and Text.DOText shortcuts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
	public delegate void TweenCallback();

	/// <summary>
	/// This stub has only three values, while DOTween's Ease has many more (InSine, OutBack,
	/// OutBounce and others). Code that names any other ease does not compile against this stub.
	/// </summary>
	public enum Ease {
		Linear,
		OutQuad, // DOTween's default for tweens
		OutExpo
	}

	public abstract class Tween {
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;

		// Shows the state at time t; false when the target is gone.
		internal bool Goto(float t) {
			float p = duration > 0 ? Mathf.Clamp01(t / duration) : 1f;
			return Apply(p >= 1f || ease == Ease.Linear ? p : ease == Ease.OutExpo ? 1f - (float)Math.Pow(2, -10 * p) : p * (2f - p));
		}
		internal abstract bool Apply(float progress);
	}

	public class Tweener : Tween {
		readonly UnityEngine.Object target;
		readonly Action begin;
		readonly Action<float> set;
		bool begun;

		// begin captures the start value when the tween first runs.
		internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> set) {
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			this.set = set;
			DOTween.Add(this);
		}

		internal override bool Apply(float progress) {
			if (target == null) {
				return false;
			}
			if (!begun) {
				begun = true;
				begin?.Invoke();
			}
			set(progress);
			return true;
		}
	}

	public sealed class Sequence : Tween {
		sealed class Item {
			public float at;
			public Tween tween;
			public TweenCallback callback;
			public bool done;
		}
		readonly List<Item> items = new List<Item>();
		float lastStart;

		internal Sequence() {
			ease = Ease.Linear;
			DOTween.Add(this);
		}

		public Sequence Append(Tween t) {
			lastStart = duration;
			return Insert(duration, t);
		}
		public Sequence Join(Tween t) => Insert(lastStart, t);
		public Sequence AppendInterval(float interval) {
			duration += interval;
			return this;
		}
		public Sequence AppendCallback(TweenCallback callback) {
			items.Add(new Item { at = duration, callback = callback });
			return this;
		}

		Sequence Insert(float at, Tween t) {
			DOTween.active.Remove(t); // the sequence plays it now
			items.Add(new Item { at = at, tween = t });
			duration = Math.Max(duration, at + t.duration);
			return this;
		}

		internal override bool Apply(float progress) {
			float now = progress * duration;
			foreach (Item i in items) {
				if (i.done || now + 1e-4f < i.at) {
					continue;
				}
				if (i.tween == null) {
					i.done = true;
					i.callback();
					continue;
				}
				bool end = now + 1e-4f >= i.at + i.tween.duration;
				if (!i.tween.Goto(end ? i.tween.duration : now - i.at)) {
					return false;
				}
				if (end) {
					i.done = true;
					i.tween.onComplete?.Invoke();
				}
			}
			return true;
		}
	}

	public static class DOTween {
		internal static readonly List<Tween> active = new List<Tween>();
		static TweenRunner runner;

		public static Sequence Sequence() => new Sequence();

		internal static void Add(Tween t) {
			if (runner == null) {
				var g = new GameObject("[DOTween]") { hidden = true };
				runner = g.AddComponent<TweenRunner>();
			}
			active.Add(t);
		}

		internal static void Step(float deltaTime) {
			foreach (Tween t in active.ToList()) {
				if (!active.Contains(t)) {
					continue; // killed meanwhile
				}
				t.elapsed += deltaTime;
				bool end = t.elapsed + 1e-4f >= t.duration; // float frame sums land just short
				if (!t.Goto(end ? t.duration : t.elapsed)) {
					active.Remove(t); // its target was destroyed
				} else if (end) {
					active.Remove(t);
					t.onComplete?.Invoke();
				}
			}
		}

		/// <summary>
		/// This is internal here, whereas DOTween.Clear is public in DOTween, so game code cannot
		/// call it against this stub.
		/// </summary>
		internal static void Clear() {
			active.Clear();
			runner = null;
		}
	}

	internal sealed class TweenRunner : MonoBehaviour {
		void Update() {
			DOTween.Step(Time.deltaTime);
		}
	}

	public static class TweenExtensions {
		public static T SetEase<T>(this T t, Ease ease) where T : Tween {
			t.ease = ease;
			return t;
		}
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween {
			t.onComplete = action;
			return t;
		}
		// Tweens already play from creation (DOTween's autoPlay).
		public static T Play<T>(this T t) where T : Tween => t;
		public static void Kill(this Tween t, bool complete = false) {
			if (DOTween.active.Remove(t) && complete) {
				t.Goto(t.duration);
				t.onComplete?.Invoke();
			}
		}
	}

	public static class ShortcutExtensions {
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) {
			Vector3 from = Vector3.zero;
			return new Tweener(target, duration, () => from = target.localScale, p => target.localScale = Vector3.Lerp(from, endValue, p));
		}
		public static Tweener DOScale(this Transform target, float endValue, float duration) =>
			target.DOScale(new Vector3(endValue, endValue, endValue), duration);

		// Types endValue out: the shown character count follows the eased progress.
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true) =>
			new Tweener(target, duration, null, p => target.text = endValue.Substring(0, Mathf.RoundToInt(endValue.Length * p)));
	}
}
