// Stand-in for DOTween's Tween, Tweener, Sequence and TweenerCore (the DOTween library is not on this
// machine). Own code: a tween plays loops of its duration; a Tweener interpolates a getter/setter
// from the value read when it is first reached to its end value; a Sequence plays its children in
// order on one playhead.
using System;
using System.Collections.Generic;

using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tween
	{
		public object id;
		public float timeScale = 1f;

		internal object target;
		internal Ease ease = Ease.OutQuad;
		internal float amplitude, period;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenCallback onStepComplete;
		// alive: not killed or completed; started: ticked, or reached by its sequence.
		internal bool alive = true, playing = true, started;
		internal Sequence sequence;
		internal float duration, position, sequenceStart;
		internal int completedLoops;
		// Set once the sequence's playhead has passed this child in the current loop.
		internal bool passed;

		/// <summary>
		/// A tween inside a sequence lives and dies with the sequence.
		/// </summary>
		internal void Stop()
		{
			if (alive && sequence == null)
			{
				alive = false;
				DOTween.Remove(this);
			}
		}
		/// <summary>
		/// Moves the playhead of a top-level tween by time seconds, looping, calling back and
		/// completing (which kills it) as it goes. A zero-length loop plays once per tick.
		/// </summary>
		internal void Update(float time)
		{
			started = true;
			float p = position + time;
			while (true)
			{
				bool backward = loopType == LoopType.Yoyo && (completedLoops & 1) == 1;
				if (p < duration)
				{
					position = p;
					Render(p, backward);
					return;
				}
				Render(duration, backward);
				if (!alive)
				{
					return;
				}
				completedLoops++;
				onStepComplete?.Invoke();
				if (!alive)
				{
					return;
				}
				if (loops >= 0 && completedLoops >= loops)
				{
					Stop();
					return;
				}
				p -= duration;
				position = 0f;
				NextLoop(loopType);
				if (duration <= 0f)
				{
					return;
				}
			}
		}
		/// <summary>
		/// Shows the state at p seconds into the loop; backward plays the loop from its end (Yoyo).
		/// </summary>
		internal abstract void Render(float p, bool backward);
		internal virtual void NextLoop(LoopType type)
		{
		}
		internal virtual void Rewind()
		{
		}
	}

	public abstract class Tweener : Tween
	{
		// Incremental loops continue beyond the end value by one change per loop.
		internal int shift;

		internal override void Render(float p, bool backward)
		{
			Apply(DOTween.Evaluate(ease, backward ? duration - p : p, duration, amplitude, period));
		}
		internal override void NextLoop(LoopType type)
		{
			if (type == LoopType.Incremental)
			{
				shift++;
			}
		}
		internal override void Rewind()
		{
			if (started)
			{
				Apply(0f);
			}
		}
		internal abstract void Apply(float progress);
	}

	public sealed class Sequence : Tween
	{
		readonly List<Tween> children = new List<Tween>();

		internal Sequence()
		{
			ease = Ease.Linear;
		}
		internal bool CanAdd(Tween tween)
		{
			return alive && !started && tween != null && tween != this && tween.alive && !tween.started && tween.sequence == null;
		}
		/// <summary>
		/// The child starts where the sequence now ends and is no longer ticked on its own.
		/// </summary>
		internal void Add(Tween tween)
		{
			DOTween.Remove(tween);
			tween.sequence = this;
			tween.sequenceStart = duration;
			duration += tween.duration;
			children.Add(tween);
		}
		/// <summary>
		/// Children are reached in order: each is shown at its own time until the playhead has
		/// passed it, so a tweener reads its start value when reached and a callback fires once
		/// per loop, when the playhead gets to it.
		/// </summary>
		internal override void Render(float p, bool backward)
		{
			if (!backward)
			{
				for (int i = 0; i < children.Count && alive; i++)
				{
					Tween child = children[i];
					if (child.passed)
					{
						continue;
					}
					if (p < child.sequenceStart)
					{
						break;
					}
					child.started = true;
					child.passed = p >= child.sequenceStart + child.duration;
					child.Render(Math.Min(p - child.sequenceStart, child.duration), false);
				}
			}
			else
			{
				// Yoyo: the playhead q runs from the end back to 0.
				float q = duration - p;
				for (int i = children.Count - 1; i >= 0 && alive; i--)
				{
					Tween child = children[i];
					if (child.passed)
					{
						continue;
					}
					if (q > child.sequenceStart + child.duration)
					{
						break;
					}
					child.passed = q <= child.sequenceStart;
					child.Render(Math.Max(q - child.sequenceStart, 0f), false);
				}
			}
		}
		/// <summary>
		/// Restart rewinds the children (last first) to their start values; Incremental lets each
		/// tweener carry on from where it ended.
		/// </summary>
		internal override void NextLoop(LoopType type)
		{
			for (int i = children.Count - 1; i >= 0; i--)
			{
				children[i].passed = false;
				if (type == LoopType.Restart)
				{
					children[i].Rewind();
				}
				else
				{
					children[i].NextLoop(type);
				}
			}
		}
	}

	/// <summary>
	/// A callback placed in a sequence: showing it calls it.
	/// </summary>
	sealed class CallbackTween : Tween
	{
		readonly TweenCallback callback;

		internal CallbackTween(TweenCallback callback)
		{
			this.callback = callback;
		}
		internal override void Render(float p, bool backward)
		{
			callback?.Invoke();
		}
	}
}

namespace DG.Tweening.Core
{
	/// <summary>
	/// A tweener of one value type: the start is read from the getter when the tween is first
	/// reached, and each step hands lerp(start, end, eased progress) to the setter.
	/// </summary>
	public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
	{
		public T1 startValue;
		public T2 endValue;
		public TPlugOptions plugOptions;
		public DOGetter<T1> getter;
		public DOSetter<T1> setter;
		readonly Func<T1, T2, float, T1> lerp;
		bool read;

		internal TweenerCore(object target, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration, Func<T1, T2, float, T1> lerp)
		{
			this.target = target;
			this.getter = getter;
			this.setter = setter;
			this.endValue = endValue;
			this.duration = Math.Max(duration, 0f);
			this.lerp = lerp;
		}
		/// <summary>
		/// A destroyed target is left alone (a top-level tween is killed for it by the clock).
		/// </summary>
		internal override void Apply(float progress)
		{
			if (target is UnityEngine.Object unityObject && !unityObject)
			{
				return;
			}
			if (!read)
			{
				read = true;
				startValue = getter();
			}
			setter(lerp(startValue, endValue, shift + progress));
		}
	}
}

namespace DG.Tweening.Plugins.Options
{
	/// <summary>
	/// Options of a tween with nothing to set (floats and colors).
	/// </summary>
	public struct NoOptions
	{
	}
	/// <summary>
	/// Options of a vector tween: snapping rounds each value to whole numbers.
	/// </summary>
	public struct VectorOptions
	{
		public bool snapping;
	}
}
