/*
 * Before each cull, replaces the camera's culling matrix with a huge orthographic box placed
 * around its view, so the view frustum no longer decides what gets culled. Disabling the component
 * restores the camera's default culling matrix.
 */
using UnityEngine;

namespace Telretor
{
    public class Culling : MonoBehaviour
    {
        protected void OnPreCull()
        {
            Camera camera = GetComponent<Camera>();
            camera.cullingMatrix = Matrix4x4.Ortho(-99999, 99999, -99999, 99999, 0.01f, 99999) * Matrix4x4.Translate(Vector3.forward * -99999 / 2f) * camera.worldToCameraMatrix;
        }
        protected void OnEnable()
        {
        }
        protected void OnDisable()
        {
            GetComponent<Camera>().ResetCullingMatrix();
        }
    }
}
