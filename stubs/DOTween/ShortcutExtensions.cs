// Stand-in for DOTween's shortcut extensions (the DOTween library is not on this machine). Own code:
// each DO* call the game makes returns a tweener whose target is the component it animates.
using System;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		#region Camera

		public static TweenerCore<Color, Color, NoOptions> DOColor(this Camera target, Color endValue, float duration)
		{
			return To(target, () => target.backgroundColor, v => target.backgroundColor = v, endValue, duration);
		}
		public static TweenerCore<float, float, NoOptions> DOFieldOfView(this Camera target, float endValue, float duration)
		{
			return To(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration);
		}

		#endregion

		#region Colors and fades

		public static TweenerCore<Color, Color, NoOptions> DOColor(this Material target, Color endValue, float duration)
		{
			return To(target, () => target.color, v => target.color = v, endValue, duration);
		}
		public static TweenerCore<float, float, NoOptions> DOFade(this Material target, float endValue, float duration)
		{
			return To(target, () => target.color.a, v => target.color = Alpha(target.color, v), endValue, duration);
		}
		public static TweenerCore<Color, Color, NoOptions> DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return To(target, () => target.color, v => target.color = v, endValue, duration);
		}
		public static TweenerCore<float, float, NoOptions> DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return To(target, () => target.color.a, v => target.color = Alpha(target.color, v), endValue, duration);
		}
		/// <summary>
		/// UI Image and Text.
		/// </summary>
		public static TweenerCore<Color, Color, NoOptions> DOColor(this Graphic target, Color endValue, float duration)
		{
			return To(target, () => target.color, v => target.color = v, endValue, duration);
		}
		public static TweenerCore<float, float, NoOptions> DOFade(this Graphic target, float endValue, float duration)
		{
			return To(target, () => target.color.a, v => target.color = Alpha(target.color, v), endValue, duration);
		}
		public static TweenerCore<float, float, NoOptions> DOFillAmount(this Image target, float endValue, float duration)
		{
			// endValue reaches the setter unclamped here, while DOTween clamps it to 0..1 first.
			return To(target, () => target.fillAmount, v => target.fillAmount = v, endValue, duration);
		}
		public static TweenerCore<float, float, NoOptions> DOFade(this CanvasGroup target, float endValue, float duration)
		{
			return To(target, () => target.alpha, v => target.alpha = v, endValue, duration);
		}

		#endregion

		#region Transform

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.Lerp);
		}
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp);
		}
		/// <summary>
		/// World euler angles; Fast turns each axis the short way, FastBeyond360 goes value to value.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
		{
			// Any mode other than Fast, including WorldAxisAdd and LocalAxisAdd, goes straight
			// from the current angles to endValue here, whereas DOTween's two Add modes add
			// endValue to the current rotation.
			return To(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode == RotateMode.Fast ? (Func<Vector3, Vector3, float, Vector3>)DOTween.LerpAngles : DOTween.Lerp);
		}
		/// <summary>
		/// The blendable tweens add the change of their offset to the current value each step, so
		/// several can run on one transform at once.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
		{
			return By(target, () => target.localPosition, v => target.localPosition = v, byValue, duration);
		}
		/// <summary>
		/// Fast wraps each axis of the turn into -180..180; FastBeyond360 turns by the full value.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration, RotateMode mode)
		{
			if (mode == RotateMode.Fast)
			{
				byValue = new Vector3(DOTween.WrapAngle(byValue.x), DOTween.WrapAngle(byValue.y), DOTween.WrapAngle(byValue.z));
			}
			return By(target, () => target.localEulerAngles, v => target.localEulerAngles = v, byValue, duration);
		}
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
		{
			return By(target, () => target.localScale, v => target.localScale = v, byValue, duration);
		}
		/// <summary>
		/// Jumps the local position to a new random offset (up to strength on each axis) about
		/// vibrato times a second, shrinking towards the end with fadeOut, and ends where it began.
		/// Randomness is not used.
		/// </summary>
		public static TweenerCore<Vector3, Vector3, VectorOptions> DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			System.Random random = new System.Random();
			Vector3[] offsets = new Vector3[Math.Max(1, (int)Math.Round(vibrato * duration)) + 1];
			for (int i = 0; i < offsets.Length - 1; i++)
			{
				float size = strength * (fadeOut ? 1f - (float)i / (offsets.Length - 1) : 1f);
				offsets[i] = new Vector3(size * (float)(random.NextDouble() * 2 - 1), size * (float)(random.NextDouble() * 2 - 1), size * (float)(random.NextDouble() * 2 - 1));
			}
			TweenerCore<Vector3, Vector3, VectorOptions> tweener = null;
			tweener = To(target, () => target.localPosition, v => target.localPosition = tweener.plugOptions.snapping ? new Vector3(MathF.Round(v.x), MathF.Round(v.y), MathF.Round(v.z)) : v, new Vector3(0f, 0f, 0f), duration, (start, end, t) =>
			{
				if (t >= 1f)
				{
					return start;
				}
				float k = Math.Max(t, 0f) * (offsets.Length - 1);
				int i = (int)k;
				return DOTween.Lerp(i == 0 ? start : Add(start, offsets[i - 1]), Add(start, offsets[i]), k - i);
			});
			tweener.plugOptions.snapping = snapping;
			return tweener;
		}

		#endregion

		#region RectTransform

		public static TweenerCore<Vector3, Vector3, VectorOptions> DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
		{
			return To(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, DOTween.Lerp);
		}
		public static TweenerCore<Vector2, Vector2, VectorOptions> DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
		{
			return To(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, DOTween.Lerp);
		}

		#endregion

		#region Helpers

		static TweenerCore<float, float, NoOptions> To(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			return DOTween.Register(new TweenerCore<float, float, NoOptions>(target, getter, setter, endValue, duration, DOTween.Lerp));
		}
		static TweenerCore<Color, Color, NoOptions> To(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
		{
			return DOTween.Register(new TweenerCore<Color, Color, NoOptions>(target, getter, setter, endValue, duration, DOTween.Lerp));
		}
		static TweenerCore<T, T, VectorOptions> To<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			return DOTween.Register(new TweenerCore<T, T, VectorOptions>(target, getter, setter, endValue, duration, lerp));
		}
		/// <summary>
		/// Tweens an offset from zero to byValue; each step adds what the offset changed by.
		/// </summary>
		static TweenerCore<Vector3, Vector3, VectorOptions> By(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 byValue, float duration)
		{
			Vector3 applied = new Vector3(0f, 0f, 0f);
			return To(target, () => new Vector3(0f, 0f, 0f), v =>
			{
				Vector3 value = getter();
				setter(new Vector3(value.x + v.x - applied.x, value.y + v.y - applied.y, value.z + v.z - applied.z));
				applied = v;
			}, byValue, duration, DOTween.Lerp);
		}
		static Vector3 Add(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		static Color Alpha(Color color, float alpha)
		{
			return new Color(color.r, color.g, color.b, alpha);
		}

		#endregion
	}
}
