/*
 * Appends a tween of the node's RectTransform size delta, its width and height, to its current
 * sequence and returns that tween.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Size
    {
        public static DG.Tweening.Tween Size(this Node node, double time, double x, double y)
        {
            node.GetSequence().Append(node.SetTween(node.GetComponent<RectTransform>().DOSizeDelta(new Vector2((float)x, (float)y), (float)time)));
            return node.GetTween();
        }
    }
}
