/*
 * Element with pass-through lifecycle overrides and an empty UpdateColor, so Element's colour
 * update never runs for it.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    public class CharacterDecoration2 : Element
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
