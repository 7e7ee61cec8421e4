// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions (the DOTween library is not on
// this machine). Own code: the settings and controls the game calls; each is a harmless no-op on a
// null, killed or completed tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			return t.SetEase(ease, 0f, 0f);
		}
		/// <summary>
		/// Amplitude and period shape the elastic eases only (see DOTween.Evaluate).
		/// </summary>
		public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
		{
			if (t != null)
			{
				t.ease = ease;
				t.amplitude = amplitude;
				t.period = period;
			}
			return t;
		}
		/// <summary>
		/// -1 loops forever; 0 counts as 1. Has no effect once the tween has started, nor on a
		/// tween inside a sequence.
		/// </summary>
		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			if (t != null && !t.started)
			{
				t.loops = loops < 0 ? -1 : System.Math.Max(loops, 1);
				t.loopType = loopType;
			}
			return t;
		}
		public static T SetId<T>(this T t, object id) where T : Tween
		{
			if (t != null)
			{
				t.id = id;
			}
			return t;
		}
		/// <summary>
		/// Called at the end of every loop, before the tween completes.
		/// </summary>
		public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null)
			{
				t.onStepComplete = action;
			}
			return t;
		}
		/// <summary>
		/// Adds the tween after everything already in the sequence. Ignored once the sequence has
		/// started, or for a tween that has started or sits in a sequence (it then plays alone).
		/// </summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s != null && s.CanAdd(t))
			{
				s.Add(t);
			}
			return s;
		}
		public static Sequence AppendInterval(this Sequence s, float interval)
		{
			if (s != null && s.alive && !s.started)
			{
				s.duration += System.Math.Max(interval, 0f);
			}
			return s;
		}
		public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
		{
			if (s != null && s.alive && !s.started)
			{
				s.Add(new CallbackTween(callback));
			}
			return s;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>
		/// Stops the tween for good: it never calls back again.
		/// </summary>
		public static void Kill(this Tween t)
		{
			t?.Stop();
		}
		public static void Pause(this Tween t)
		{
			if (t != null)
			{
				t.playing = false;
			}
		}
		public static void Play(this Tween t)
		{
			if (t != null)
			{
				t.playing = t.alive;
			}
		}
		/// <summary>
		/// False once the tween is paused, killed or complete; true for a new tween that waits for
		/// its first tick.
		/// </summary>
		public static bool IsPlaying(this Tween t)
		{
			return t != null && t.alive && t.playing;
		}
	}
}
