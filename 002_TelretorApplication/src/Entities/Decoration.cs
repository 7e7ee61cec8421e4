/*
 * Scenery element parented under environment.parent and tinted with the environment background
 * colour whenever UpdateColor runs.
 */
using UnityEngine;

namespace Telretor.Application.Entities
{
    /// <summary>
    /// Декорация
    /// </summary>
    public class Decoration : Element
    {

        [Header("Decoration references")]
        public Node element;

        protected override void OnCreate()
        {
            base.OnCreate();

            this.SetParent(controller.environment.parent, false);
            // The child gets a small random height: from -0.01 up to 0.02, or up to 0.05–0.07 when
            // Math.Probably(20) succeeds.
            element.Create().SetPosition(0, Math.Random(-0.01, Math.Probably(20) ? Math.Random(0.05, 0.07f) : 0.02), 0);
        }

        protected override void OnDestroyed()
        {
            base.OnDestroyed();
        }

        protected override void UpdateColor()
        {
            element.SetColor(controller.environment.GetBackgroundColor());
        }
    }
}
