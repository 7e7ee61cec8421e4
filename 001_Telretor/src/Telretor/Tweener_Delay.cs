/*
 * Appends a wait to a node's current sequence, either a fixed length or one from Math.Random(min,
 * max), and returns the sequence itself.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Delay
    {
        public static DG.Tweening.Tween Delay(this Node node, double time)
        {
            return node.GetSequence().AppendInterval((float)time);
        }
        public static DG.Tweening.Tween Delay(this Node node, double min, double max)
        {
            return node.Delay(Math.Random(min, max));
        }
    }
}
