// Stand-in for DOTween's static entry point, its delegates, enums and update clock (the DOTween
// library is not on this machine). Own code written from what the game calls: tweens are kept in
// one list and advanced by a hidden "[DOTween]" object's Update with the scaled frame time.
using System;
using System.Collections.Generic;

using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public enum Ease { Linear, InSine, OutSine, InOutSine, OutQuad, InElastic, OutElastic }
	public enum LoopType { Restart, Yoyo, Incremental }
	public enum RotateMode { Fast, FastBeyond360 }

	public static class DOTween
	{
		// Top-level tweens only: a tween appended to a sequence is ticked by that sequence.
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent clock;

		/// <summary>
		/// An empty sequence that starts on the next tick; Append calls made before then fill it.
		/// </summary>
		public static Sequence Sequence()
		{
			return Register(new Sequence());
		}
		/// <summary>
		/// Tweens a value from startValue to endValue, handing each step to the setter.
		/// </summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Register(new TweenerCore<float, float, NoOptions>(null, () => startValue, setter, endValue, duration, Lerp));
		}
		/// <summary>
		/// Kills every running tween whose target or id equals the argument; returns how many.
		/// </summary>
		public static int Kill(object targetOrId)
		{
			int count = 0;
			foreach (Tween tween in tweens.ToArray())
			{
				if (targetOrId != null && (targetOrId.Equals(tween.target) || targetOrId.Equals(tween.id)))
				{
					tween.Stop();
					count++;
				}
			}
			return count;
		}

		#region Clock

		/// <summary>
		/// The clock object is created with the first tween, and again when the engine has destroyed
		/// the previous one; the tweens of the old world are dropped then without calling back.
		/// </summary>
		internal static T Register<T>(T tween) where T : Tween
		{
			if (!clock)
			{
				foreach (Tween old in tweens)
				{
					old.alive = false;
				}
				tweens.Clear();
				GameObject gameObject = new GameObject("[DOTween]");
				gameObject.hideFlags = HideFlags.HideAndDontSave;
				UnityEngine.Object.DontDestroyOnLoad(gameObject);
				clock = gameObject.AddComponent<DOTweenComponent>();
			}
			tweens.Add(tween);
			return tween;
		}
		internal static void Remove(Tween tween)
		{
			tweens.Remove(tween);
		}
		/// <summary>
		/// Advances every playing tween by the frame time times its own timeScale. Tweens created
		/// during the tick wait for the next one. An exception is logged and kills only its tween.
		/// </summary>
		internal static void Tick(float deltaTime)
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.alive || !tween.playing)
				{
					continue;
				}
				if (tween.target is UnityEngine.Object unityObject && !unityObject)
				{
					tween.Stop();
					continue;
				}
				try
				{
					tween.Update(deltaTime * tween.timeScale);
				}
				catch (Exception exception)
				{
					string[] stack = (exception.StackTrace ?? "").Split('\n');
					Debug.LogWarning("DOTween: a tween was killed after an error in its setter or callback: " + exception.GetType().Name + ": " + exception.Message + " " + stack[0].Trim());
					tween.Stop();
				}
			}
		}

		#endregion

		#region Interpolation

		internal static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}
		internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
		}
		internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
		{
			return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
		}
		internal static Color Lerp(Color a, Color b, float t)
		{
			return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
		}
		/// <summary>
		/// Euler angles along the shortest way: each axis turns at most 180 degrees.
		/// </summary>
		internal static Vector3 LerpAngles(Vector3 a, Vector3 b, float t)
		{
			return Lerp(a, new Vector3(a.x + WrapAngle(b.x - a.x), a.y + WrapAngle(b.y - a.y), a.z + WrapAngle(b.z - a.z)), t);
		}
		internal static float WrapAngle(float angle)
		{
			angle %= 360f;
			return angle > 180f ? angle - 360f : angle <= -180f ? angle + 360f : angle;
		}
		/// <summary>
		/// Eased progress (0 at the start, 1 at the end) after time seconds of duration. Elastic
		/// amplitude is at least 1; its period is in seconds, 0 meaning 0.3 of the duration.
		/// </summary>
		internal static float Evaluate(Ease ease, float time, float duration, float amplitude, float period)
		{
			float t = duration > 0f ? System.Math.Clamp(time / duration, 0f, 1f) : 1f;
			switch (ease)
			{
				case Ease.Linear: return t;
				case Ease.InSine: return 1f - MathF.Cos(t * MathF.PI / 2f);
				case Ease.OutSine: return MathF.Sin(t * MathF.PI / 2f);
				case Ease.InOutSine: return (1f - MathF.Cos(t * MathF.PI)) / 2f;
				case Ease.InElastic:
				case Ease.OutElastic:
					if (t <= 0f || t >= 1f)
					{
						return t;
					}
					float a = amplitude < 1f ? 1f : amplitude;
					float p = period == 0f ? 0.3f * duration : period;
					float shift = p / (2f * MathF.PI) * MathF.Asin(1f / a);
					if (ease == Ease.OutElastic)
					{
						return a * MathF.Pow(2f, -10f * t) * MathF.Sin((t * duration - shift) * 2f * MathF.PI / p) + 1f;
					}
					return -a * MathF.Pow(2f, 10f * (t - 1f)) * MathF.Sin(((t - 1f) * duration - shift) * 2f * MathF.PI / p);
				default: return t * (2f - t);
			}
		}

		#endregion
	}
}

namespace DG.Tweening.Core
{
	/// <summary>
	/// The hidden clock: its Update advances every tween with the scaled frame time.
	/// </summary>
	public class DOTweenComponent : MonoBehaviour
	{
		void Update()
		{
			DOTween.Tick(Time.deltaTime);
		}
	}
}
