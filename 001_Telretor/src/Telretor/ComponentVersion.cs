/*
 * Sets its text to a fixed version string once the base start logic has run.
 */
using UnityEngine;

namespace Telretor
{
    public class ComponentVersion : Telretor.Entities.Text
    {
        protected override void OnStart()
        {
            base.OnStart();
            this.SetData("1.0");
        }
    }
}
