/*
 * Appends absolute or relative scale tweens to a node's current sequence; the one-value shortcuts
 * use the same value for all three axes.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Scale
    {
        public static DG.Tweening.Tween Scale(this Node node, double time, double x, double y, double z)
        {
            node.GetSequence().Append(node.SetTween(node.GetComponent<Transform>().DOScale(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        public static DG.Tweening.Tween Scale(this Node node, double time, double scale)
        {
            return node.Scale(time, scale, scale, scale);
        }
        public static DG.Tweening.Tween ScaleBy(this Node node, double time, double x, double y, double z)
        {
            // Blendable scaling adds the given amounts to the current scale, so ScaleBy(0.5, 1) on
            // a node at scale 1 ends at scale 2.
            node.GetSequence().Append(node.SetTween(node.transform.DOBlendableScaleBy(new Vector3((float)x, (float)y, (float)z), (float)time)));
            return node.GetTween();
        }
        public static DG.Tweening.Tween ScaleBy(this Node node, double time, double scale)
        {
            return node.ScaleBy(time, scale, scale, scale);
        }
    }
}
