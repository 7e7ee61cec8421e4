/*
 * Collectible that bobs in place while it exists; Character destroys it on contact, adds currency
 * and plays the coin's own audio source.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Монета
    /// </summary>
    public class Coin : Element
    {

        [Header("Audio sources references")]
        public AudioSources audioSources;

        [System.Serializable]
        public struct AudioSources
        {
            public AudioSource coin;
        }

        protected override void OnCreate()
        {
            base.OnCreate();

            // Rises 0.4 over 0.5 s and sinks back the same way in a loop, so it returns to its
            // spawn height each cycle.
            Spawn(this.Sequence(this.MoveBy(0.5, 0, 0.4f, 0).SetEase(Ease.InOutSine), this.MoveBy(0.5, 0, -0.4f, 0).SetEase(Ease.InOutSine), this.Loops()));
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        protected override void UpdateColor()
        {
        }
    }
}
