/*
 * Appends a position shake to the node's current sequence, with vibrato truncated to an integer
 * and snapping turned off. fade sets whether the shake eases out.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Shake
    {
        public static DG.Tweening.Tween Shake(this Node node, double time, double strength, double vibrate, double randomness, bool fade)
        {
            node.GetSequence().Append(node.SetTween(node.GetComponent<Transform>().DOShakePosition((float)time, (float)strength, (int)vibrate, (float)randomness, false, fade)));
            return node.GetTween();
        }
    }
}
