// Stand-in for DOTween (DG.Tweening): tweens run over scaled game time, driven by the engine frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public delegate void TweenCallback();

	public abstract class Tween
	{
		public TweenCallback onComplete;
	}

	public class Tweener : Tween
	{
		static List<Tweener> active = new List<Tweener>();
		readonly UnityEngine.Object target;
		readonly float duration;
		readonly Action start;
		readonly Action<float> apply;
		float elapsed;
		bool started;

		[System.Runtime.CompilerServices.ModuleInitializer]
		internal static void Init()
		{
			EngineHooks.Frame += Step;
			EngineHooks.Reset += () => active.Clear();
		}

		Tweener(UnityEngine.Object target, float duration, Action start, Action<float> apply)
		{
			this.target = target;
			this.duration = duration;
			this.start = start;
			this.apply = apply;
		}

		internal static Tweener Run(UnityEngine.Object target, float duration, Action start, Action<float> apply)
		{
			var t = new Tweener(target, duration, start, apply);
			active.Add(t);
			return t;
		}

		static void Step()
		{
			foreach (var t in active.ToArray())
			{
				if (t.target == null)
				{
					active.Remove(t);
					continue;
				}
				if (!t.started)
				{
					t.started = true;
					t.start();
				}
				t.elapsed += Time.deltaTime;
				float p = t.duration <= 0f ? 1f : Mathf.Min(1f, t.elapsed / t.duration);
				// DOTween's default ease is OutQuad.
				t.apply(p * (2f - p));
				if (p >= 1f)
				{
					active.Remove(t);
					try
					{
						if (t.onComplete != null)
						{
							t.onComplete();
						}
					}
					catch (Exception e)
					{
						Debug.LogException(e);
					}
				}
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = default(Vector3);
			return Tweener.Run(target, duration, () => from = target.localScale, p => target.localScale = from + (endValue - from) * p);
		}

		/// <summary>
		/// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
		/// values to integers when snapping is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = default(Vector3);
			return Tweener.Run(target, duration, () => from = target.position, p => target.position = from + (endValue - from) * p);
		}

		/// <summary>
		/// The snapping argument is ignored here as well, whereas DOTween snaps the local position
		/// to integers when it is true.
		/// </summary>
		public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			Vector3 from = default(Vector3);
			return Tweener.Run(target, duration, () => from = target.localPosition, p => target.localPosition = from + (endValue - from) * p);
		}

		public static Tweener DOColor(this Image target, Color endValue, float duration)
		{
			Color from = default(Color);
			return Tweener.Run(target, duration, () => from = target.color, p => target.color = from + (endValue - from) * p);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			Color from = default(Color);
			return Tweener.Run(target, duration, () => from = target.color, p => target.color = from + (endValue - from) * p);
		}

		public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
		{
			Color from = default(Color);
			return Tweener.Run(target, duration, () => from = target.GetColor(property), p => target.SetColor(property, from + (endValue - from) * p));
		}
	}
}
