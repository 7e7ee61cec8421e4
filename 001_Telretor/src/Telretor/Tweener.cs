/*
 * Holds the DOTween state that a node builds its animations on: a current sequence, the last tween
 * handed in, and a list of the sequences it has created. GetSequence creates the current sequence
 * on first use and registers it, and the extension methods append their steps to it. Stop, pause
 * and resume then walk the registered list. Sequences with the id button.animation survive a stop
 * unless reset is requested.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Telretor
{
    public class Tweener : Base
    {
        /// <summary>
        /// The last tween stored by SetTween; the extension methods read it back through GetTween
        /// as their return value.
        /// </summary>
        protected DG.Tweening.Tween tween;
        protected DG.Tweening.Sequence sequence;
        /// <summary>
        /// Each sequence made by CreateSequence stays here until DestroySequence kills it and
        /// removes it.
        /// </summary>
        protected List<DG.Tweening.Sequence> sequences = new List<Sequence>();
        public Tweener()
        {
        }
        public virtual DG.Tweening.Tween SetTween(DG.Tweening.Tween tween)
        {
            return this.tween = tween;
        }
        public virtual DG.Tweening.Tween GetTween()
        {
            return tween;
        }
        protected virtual void CreateSequence()
        {
            sequences.Add(sequence = DOTween.Sequence());
        }
        protected virtual void DestroySequence(Sequence sequence)
        {
            sequence.Kill();
            sequences.Remove(sequence);
        }
        protected virtual void PauseSequence(Sequence sequence)
        {
            sequence.Pause();
        }
        protected virtual void ResumeSequence(Sequence sequence)
        {
            sequence.Play();
        }
        public virtual DG.Tweening.Tween Spawn(params DG.Tweening.Tween[] tweeners)
        {
            return null;
        }
        public virtual DG.Tweening.Tween Sequence(params DG.Tweening.Tween[] tweens)
        {
            // Clears the current sequence and returns null, so the next GetSequence call creates
            // and registers a new one.
            return this.sequence = null;
        }
        public virtual DG.Tweening.Sequence GetSequence()
        {
            if (null == sequence)
            {
                CreateSequence();
            }
            return sequence;
        }
        public virtual void StopTweens(bool reset = false)
        {
            // Walks backwards because DestroySequence removes entries from the list during the
            // loop.
            for (int i = sequences.Count - 1; i >= 0; i--)
            {
                // Without reset, sequences with the id button.animation are kept; with reset,
                // every registered sequence is killed.
                if (reset || !"button.animation".Equals(sequences[i].id))
                {
                    DestroySequence(sequences[i]);
                }
            }

            if (reset)
            {
                // Also kills any tweens that DOTween holds under this object as target or id.
                DOTween.Kill(this);
            }
        }
        public virtual void PauseTweens()
        {
            for (int i = sequences.Count - 1; i >= 0; i--)
            {
                PauseSequence(sequences[i]);
            }
        }
        public virtual void ResumeTweens()
        {
            for (int i = sequences.Count - 1; i >= 0; i--)
            {
                ResumeSequence(sequences[i]);
            }
        }
        public virtual void StopTween(string name)
        {
            for (int i = sequences.Count - 1; i >= 0; i--)
            {
                if (name.Equals(sequences[i].id))
                {
                    DestroySequence(sequences[i]);
                }
            }
        }
        public virtual List<DG.Tweening.Sequence> GetTweens()
        {
            return sequences;
        }
        public virtual DG.Tweening.Tween GetTween(string name)
        {
            for (int i = sequences.Count - 1; i >= 0; i--)
            {
                // Matches only a sequence that has this id and is playing; the newest registration
                // wins because the scan runs from the end.
                if (name.Equals(sequences[i].id) && sequences[i].IsPlaying())
                {
                    return sequences[i];
                }
            }
            return null;
        }
    }
}
