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

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        protected override void UpdateColor()
        {
        }
    }
}
