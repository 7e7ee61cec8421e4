/*
 * Speed pickup element; Character's boost trigger adds 20 speed and a camera zoom on contact.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Ускоритель
    /// </summary>
    public class Boost : Element
    {

        protected override void OnCreate()
        {
            base.OnCreate();
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }
    }
}
