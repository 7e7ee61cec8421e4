/*
 * Streak piece that Character.OnGround takes from the characterDecoration3 pool, then stretches,
 * rotates and moves through its element child before destroying it.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class CharacterDecoration3 : Element
    {
        [Header("CharacterDecoration3 references")]
        public Node element;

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
