/*
 * Appends absolute or relative rotation tweens to a node's current sequence and returns each one.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Rotate
    {
        public static DG.Tweening.Tween Rotate(this Node node, double time, double x, double y, double z)
        {
            // RotateMode.Fast takes the shortest way to the target angles and never turns beyond
            // 360 degrees.
            node.GetSequence().Append(node.SetTween(node.transform.DORotate(new Vector3((float)x, (float)y, (float)z), (float)time, RotateMode.Fast)));
            return node.GetTween();
        }
        public static DG.Tweening.Tween Rotate(this Node node, double time, double rotation)
        {
            // Keeps the current local x and y angles and tweens only z.
            return node.Rotate(time, node.transform.localEulerAngles.x, node.transform.localEulerAngles.y, rotation);
        }
        public static DG.Tweening.Tween RotateBy(this Node node, double time, double x, double y, double z)
        {
            // FastBeyond360 lets a relative turn exceed a full circle, so RotateBy(1, 720) spins
            // the node twice around z in one second.
            node.GetSequence().Append(node.SetTween(node.GetComponent<Transform>().DOBlendableLocalRotateBy(new Vector3((float)x, (float)y, (float)z), (float)time, RotateMode.FastBeyond360)));
            return node.GetTween();
        }
        public static DG.Tweening.Tween RotateBy(this Node node, double time, double rotation)
        {
            return node.RotateBy(time, 0.0, 0.0, rotation);
        }
    }
}
