// Stand-in for DOTween (DG.Tweening): tweens advance each frame by Time.deltaTime, from their
// target's value at their first update to the end value over their duration, shaped by their
// Ease (OutQuad by default), then call OnComplete. A tween whose target is destroyed stops.
// Only the shortcuts the scripts call.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { Linear, OutSine, InOutSine, OutQuad, InBack, OutBack, OutElastic, InCirc }
	public enum PathType { Linear, CatmullRom }
	public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }
	public enum RotateMode { Fast, FastBeyond360, WorldAxisAdd, LocalAxisAdd }
	public enum ScrambleMode { None, All, Uppercase, Lowercase, Numerals, Custom }
	public delegate void TweenCallback();

	public abstract class Tween
	{
		internal UnityEngine.Object target;
		internal float duration, elapsed;
		internal Ease ease = Ease.OutQuad;
		internal TweenCallback onComplete;
		bool started;

		internal virtual void Begin() { }
		internal virtual void Apply(float k) { }

		/// <summary>Moves the tween on by dt; true once it is complete.</summary>
		internal virtual bool Advance(float dt)
		{
			if (!started) { started = true; Begin(); }
			elapsed = Math.Min(elapsed + dt, duration);
			bool done = elapsed >= duration - 1e-5f;
			Apply(done ? 1 : Evaluate(ease, elapsed / duration));
			if (done) onComplete?.Invoke();
			return done;
		}

		internal static float Evaluate(Ease ease, float t)
		{
			const float c1 = 1.70158f, c3 = c1 + 1;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1) / 2;
				case Ease.InBack: return c3 * t * t * t - c1 * t * t;
				case Ease.OutBack: return 1 + c3 * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
				case Ease.OutElastic: return t <= 0 ? 0 : t >= 1 ? 1 : (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
				case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
				default: return 1 - (1 - t) * (1 - t);
			}
		}
	}

	public class Tweener : Tween
	{
		internal Action begin;
		internal Action<float> apply;
		internal override void Begin() => begin();
		internal override void Apply(float k) => apply(k);
	}

	/// <summary>Its tweens run one after another.</summary>
	public sealed class Sequence : Tween
	{
		readonly List<Tween> items = new List<Tween>();
		int index;

		public Sequence Append(Tween t)
		{
			DOTween.tweens.Remove(t);
			items.Add(t);
			duration += t.duration;
			return this;
		}

		internal override bool Advance(float dt)
		{
			for (; index < items.Count; index++, dt = 0)
				if (!items[index].Advance(dt)) return false;
			onComplete?.Invoke();
			return true;
		}
	}

	public static class DOTween
	{
		internal static List<Tween> tweens = new List<Tween>();

		public static Sequence Sequence()
		{
			var s = new Sequence();
			tweens.Add(s);
			return s;
		}

		internal static void Tick()
		{
			foreach (var t in tweens.ToArray())
				if (!ReferenceEquals(t.target, null) && !t.target || t.Advance(Time.deltaTime)) tweens.Remove(t);
		}

		internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
		{
			T start = default;
			var t = new Tweener { target = target, duration = duration, begin = () => start = get(), apply = k => set(lerp(start, end, k)) };
			tweens.Add(t);
			return t;
		}

		internal static float Lerp(float a, float b, float k) => a + (b - a) * k;
		internal static Vector3 Lerp(Vector3 a, Vector3 b, float k) => a + (b - a) * k;
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
	}

	public static class ShortcutExtensions
	{
		/// <summary>
		/// In this stub snapping is ignored and the value always moves smoothly, unlike DOTween,
		/// which rounds it to whole numbers when snapping is true.
		/// </summary>
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			DOTween.To(target, () => target.position.y, y => target.position = new Vector3(target.position.x, y, target.position.z), endValue, duration, DOTween.Lerp);

		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
			DOTween.To(target, () => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration, DOTween.Lerp);

		/// <summary>
		/// In this stub the mode is ignored and the Euler angles are interpolated directly. Going
		/// from 350 to 10 degrees therefore turns back through 180, where DOTween's Fast mode takes
		/// the short 20-degree way.
		/// </summary>
		public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
			DOTween.To(target, () => target.localRotation.eulerAngles, e => target.localRotation = Quaternion.Euler(e.x, e.y, e.z), endValue, duration, DOTween.Lerp);

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
			DOTween.To(target, () => target.localScale, s => target.localScale = s, endValue, duration, DOTween.Lerp);

		public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
			DOTween.To(target, () => target.volume, v => target.volume = v, endValue, duration, DOTween.Lerp);

		/// <summary>Through its waypoints in order, from where the target stands, at an even speed.</summary>
		public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
		{
			// In this stub pathType, pathMode and resolution are ignored and the target always
			// moves along straight segments. DOTween curves the path through the waypoints for
			// CatmullRom.
			var points = new List<Vector3>();
			return DOTween.To(target, () => { points.Add(target.position); points.AddRange(path); return 0f; }, k =>
			{
				float length = 0, goal;
				for (int i = 1; i < points.Count; i++) length += Vector3.Distance(points[i - 1], points[i]);
				goal = length * k;
				for (int i = 1; i < points.Count; i++)
				{
					float d = Vector3.Distance(points[i - 1], points[i]);
					if (goal <= d || i == points.Count - 1) { target.position = DOTween.Lerp(points[i - 1], points[i], d > 0 ? Math.Min(goal / d, 1) : 1); return; }
					goal -= d;
				}
			}, 1f, duration, DOTween.Lerp);
		}
	}

	public static class ShortcutExtensions46
	{
		public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
			DOTween.To(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration, DOTween.Lerp);

		/// <summary>The new text appears letter by letter.</summary>
		public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null) =>
			DOTween.To(target, () => 0f, k => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * Mathf.Clamp01(k))), 1f, duration, DOTween.Lerp);

		public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false) =>
			DOTween.To(target, () => target.anchoredPosition.x, x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration, DOTween.Lerp);

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false) =>
			DOTween.To<Vector3>(target, () => target.anchoredPosition, p => target.anchoredPosition = p, endValue, duration, DOTween.Lerp);
	}
}
