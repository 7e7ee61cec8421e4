/*
 * Ball element whose lifecycle overrides only call Element's; the empty UpdateColor replaces
 * Element's, and Character inherits both.
 */
using UnityEngine;
using DG.Tweening;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Мяч
    /// </summary>
    public class Ball : Element
    {

        protected override void OnCreate()
        {
            base.OnCreate();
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
