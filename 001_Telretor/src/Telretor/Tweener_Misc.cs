/*
 * Configures the node's current sequence instead of adding tweens, setting callbacks, looping and
 * an id; every method returns null.
 */
using DG.Tweening;
using UnityEngine;

namespace Telretor
{
    public static class Tweener_Misc
    {
        public static DG.Tweening.Tween Finish(this Node node, TweenCallback callback)
        {
            // The callback runs once playback reaches this point, after the steps already
            // appended.
            node.GetSequence().AppendCallback(callback);
            return null;
        }
        public static DG.Tweening.Tween Complete(this Node node, TweenCallback callback)
        {
            // Fires each time a loop cycle completes, and replaces any earlier step-complete
            // callback.
            node.GetSequence().OnStepComplete(callback);
            return null;
        }
        public static DG.Tweening.Tween Loops(this Node node)
        {
            // A count of -1 makes DOTween loop without end.
            node.GetSequence().SetLoops(-1, LoopType.Restart);
            return null;
        }
        public static Tween Loops(this Node node, int count = -1, LoopType type = LoopType.Restart)
        {
            node.GetSequence().SetLoops(count, type);
            return null;
        }
        public static DG.Tweening.Tween Loops(this Node node, LoopType type = LoopType.Restart)
        {
            node.GetSequence().SetLoops(-1, type);
            return null;
        }
        public static DG.Tweening.Tween Name(this Node node, string name)
        {
            // StopTween, GetTween and the button.animation exemption in StopTweens all match on
            // this id.
            node.GetSequence().SetId(name);
            return null;
        }
    }
}
