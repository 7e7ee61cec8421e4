/*
 * Exposes screen size, mouse input and the visible area of an orthographic camera, and keeps a
 * pause flag. Pause, Resume and SwitchPause funnel into OnPause and OnResume hooks that fire only
 * when the flag actually changes. Application, pause and purchase callbacks are empty hooks for
 * subclasses. GetCamera returns null here, so GetCameraBounds, GetBoundsMin and GetBoundsMax need
 * a subclass that supplies a camera.
 */
using UnityEngine;
using Telretor;

namespace Telretor.Controllers
{
    public class Controller : Node
    {
        /// <summary>
        /// This bool hides the pause struct inherited from Node, so inside Controller pause means
        /// this flag; it starts false.
        /// </summary>
        protected bool pause;

        public Controller()
        {
            return;
        }

        public virtual float GetWidth()
        {
            return UnityEngine.Screen.width;
        }

        public virtual float GetHeight()
        {
            return UnityEngine.Screen.height;
        }
        
        public virtual UnityEngine.Vector2 GetMousePosition()
        {
            return UnityEngine.Input.mousePosition;
        }

        public virtual bool GetMouseState()
        {
            // Button 0 is the primary mouse button; this reports whether it is held down right
            // now, not whether a click happened.
            return Input.GetMouseButton(0);
        }

        /// <summary>
        /// The rectangle is centered at the origin, not at the camera's position. With a 1920 by
        /// 1080 screen and orthographicSize 5, size is 10 and aspect is about 1.78, giving about
        /// 17.78 by 10 world units, so min is (-8.89, -5) and max is (8.89, 5).
        /// </summary>
        public virtual UnityEngine.Bounds GetCameraBounds()
        {
            float width = UnityEngine.Screen.width;
            float height = UnityEngine.Screen.height;
            float aspect = width / height;
            float size = GetCamera().orthographicSize * 2.0f;

            UnityEngine.Bounds bounds = new UnityEngine.Bounds(
                new Vector3(0.0f, 0.0f, 0.0f),
                new Vector3(size * aspect, size, 0.0f)
            );

            return bounds;
        }

        public virtual UnityEngine.Vector2 GetBoundsMax()
        {
            return new Vector2(GetCameraBounds().max.x, GetCameraBounds().max.y);
        }

        public virtual UnityEngine.Vector2 GetBoundsMin()
        {
            return new Vector2(GetCameraBounds().min.x, GetCameraBounds().min.y);
        }

        public virtual UnityEngine.Camera GetCamera()
        {
            return null;
        }

        protected virtual void OnApplicationPause()
        {
            return;
        }

        protected virtual void OnApplicationFocus()
        {
            return;
        }

        protected virtual void OnPause()
        {
            return;
        }

        protected virtual void OnResume()
        {
            return;
        }

        public virtual void Pause()
        {
            // The guard makes repeated calls harmless: OnPause runs once per transition, and
            // Resume mirrors this for OnResume.
            if (pause == false)
            {
                pause = true;
                OnPause();
            }
        }

        public virtual void Resume()
        {
            if (pause == true)
            {
                pause = false;
                OnResume();
            }
        }

        public virtual void SwitchPause()
        {
            // Goes through Pause and Resume rather than flipping the flag, so their overrides and
            // hooks still run.
            if (pause == true)
            {
                Resume();
            }
            else
            {
                Pause();
            }
        }

        public virtual bool IsPause()
        {
            return pause;
        }

        public virtual void OnPurchaseRestore(string parameter)
        {
            return;
        }

        public virtual void OnPurchaseReady(string parameter)
        {
            return;
        }
    }
}
