/*
 * Extension methods set the field of view in degrees and the render target on a node's cached
 * Camera; both throw when the node has no Camera.
 */
using UnityEngine;

namespace Telretor
{
    public static class Node_Camera
    {
        public static void SetField(this Node node, double value)
        {
            node.GetComponents().camera.fieldOfView = (float)value;
        }

        public static void SetRenderTexture(this Node node, RenderTexture texture)
        {
            node.GetComponents().camera.targetTexture = texture;
        }
    }
}
