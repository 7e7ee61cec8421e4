/*
 * Appends movement tweens to a node's current sequence and returns the appended tween.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Move
    {
        public static DG.Tweening.Tween Move(this Node node, double time, double x, double y, double z = 0.0)
        {
            // Without a RectTransform the local position is tweened; UI nodes tween their anchored
            // position instead, keeping their current anchored z and ignoring the z argument.
            if (null == node.GetComponents().rectTransform)
            {
                node.GetSequence().Append(node.SetTween(node.transform.DOLocalMove(new Vector3((float)x, (float)y, (float)z), (float)time)));
            }
            else
            {
                node.GetSequence().Append(node.SetTween(node.GetComponents().rectTransform.DOAnchorPos3D(new Vector3((float)x, (float)y, node.GetComponents().rectTransform.anchoredPosition3D.z), (float)time)));
            }
            return node.GetTween();
        }
        public static DG.Tweening.Tween MoveBy(this Node node, double time, double x, double y, double z)
        {
            // Blendable moves add an offset to the current position, so several can run at once
            // and combine; MoveBy(1, 10, 0) shifts the node 10 units right over one second.
            node.GetSequence().Append(node.SetTween(node.transform.DOBlendableLocalMoveBy(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        public static DG.Tweening.Tween MoveBy(this Node node, double time, double x, double y)
        {
            node.GetSequence().Append(node.SetTween(node.transform.DOBlendableLocalMoveBy(new Vector3((float)x, (float)y, 0.0f), (float)time)));
            return node.GetTween();
        }
    }
}
