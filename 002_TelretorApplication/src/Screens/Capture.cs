using UnityEngine;

namespace Telretor.Application.Screens
{
    /// <summary>
    /// Shows the picture taken at the start of the round; the finish screen removes it.
    /// </summary>
    public class Capture : Screen
    {
        [Header("Capture references")]
        public Node element;

        public override void OnShow()
        {
            base.OnShow();

            element.Create();
        }
    }
}
