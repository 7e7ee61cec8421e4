/*
 * Appends a tween of the node's cached image fill amount, which Unity keeps between 0 and 1, to
 * its current sequence.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Telretor
{
    public static class Tweener_Progress
    {
        public static DG.Tweening.Tween Progress(this Node node, double time, double value)
        {
            node.GetSequence().Append(node.SetTween(node.GetComponents().imageRenderer.DOFillAmount((float)value, (float)time)));
            return node.GetTween();
        }
    }
}
