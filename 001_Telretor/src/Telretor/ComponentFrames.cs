/*
 * Shows a frame-rate readout by averaging frame time over a batch of frames and writing the
 * rounded result as text.
 */
using UnityEngine;

namespace Telretor
{
    public class ComponentFrames : Telretor.Entities.Text
    {
        private float count = 0f, time = 0f, frames = 30f;
        public ComponentFrames()
        {
        }
        protected override void Update()
        {
            time += UnityEngine.Time.deltaTime;
            // The check sees count before the increment, so it passes at 31; time then holds 32
            // deltas, matching the new count of 32.
            if (count++ > frames)
            {
                SetData(string.Format("{0:0}", (1f / (time / count))));
                count = 0;
                time = 0f;
            }
        }
    }
}
