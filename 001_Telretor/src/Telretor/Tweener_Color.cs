/*
 * Adds fade and colour extension methods to Node that pick a target component and append a DOTween
 * tween to the node's current sequence. The overloads without a component argument check the
 * node's cached components in a fixed order, use the first one present, and return null when none
 * is found. Each typed overload passes its tween through SetTween, so that tween becomes the
 * node's last tween and is also what the overload returns. Because tweens are appended, each one
 * plays after whatever the sequence already holds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Telretor
{
    public static class Tweener_Color
    {
        /// <summary>
        /// The order is canvas group, sprite renderer, image, text, then generic renderer; a node
        /// with both a canvas group and an image fades only the group's alpha.
        /// </summary>
        public static Tween Fade(this Node node, double time, double fade)
        {
            if (null != node.GetComponents().canvasGroup)
            {
                return node.Fade(node.GetComponents().canvasGroup, time, fade);
            }

            if (null != node.GetComponents().spriteRenderer)
            {
                return node.Fade(node.GetComponents().spriteRenderer, time, fade);
            }

            if (null != node.GetComponents().imageRenderer)
            {
                return node.Fade(node.GetComponents().imageRenderer, time, fade);
            }

            if (null != node.GetComponents().text)
            {
                return node.Fade(node.GetComponents().text, time, fade);
            }

            if (null != node.GetComponents().renderer)
            {
                return node.Fade(node.GetComponents().renderer, time, fade);
            }

            return null;
        }
        public static Tween Fade(this Node node, SpriteRenderer component, double time, double fade)
        {
            // fade is the target alpha and time is the duration in seconds, both narrowed from
            // double to float; Fade(sr, 0.5, 0) takes the sprite to transparent over half a
            // second, after the earlier steps.
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        public static Tween Fade(this Node node, Image component, double time, double fade)
        {
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        public static Tween Fade(this Node node, Text component, double time, double fade)
        {
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        public static Tween Fade(this Node node, CanvasGroup component, double time, double fade)
        {
            node.GetSequence().Append(node.SetTween(component.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        public static Tween Fade(this Node node, Renderer component, double time, double fade)
        {
            // Tweens the renderer's material, which in Unity gives this renderer its own material
            // instance instead of changing the shared one.
            node.GetSequence().Append(node.SetTween(component.material.DOFade((float)fade, (float)time)));
            return node.GetTween();
        }
        /// <summary>
        /// Channels use Unity's 0 to 1 scale and alpha defaults to opaque; node.Color(0.3, 1, 0, 0)
        /// tweens to opaque red over 0.3 seconds.
        /// </summary>
        public static Tween Color(this Node node, double time, double r, double g, double b, double a = 1.0)
        {
            return node.Color(time, new Color((float)r, (float)g, (float)b, (float)a));
        }
        /// <summary>
        /// The order is camera, sprite renderer, mesh renderer, cached material, image, then text;
        /// a node with a camera tweens only the camera's background colour.
        /// </summary>
        public static Tween Color(this Node node, double time, Color color)
        {
            if (null != node.GetComponents().camera)
            {
                return node.Color(node.GetComponents().camera, time, color);
            }

            if (null != node.GetComponents().spriteRenderer)
            {
                return node.Color(node.GetComponents().spriteRenderer, time, color);
            }

            if (null != node.GetComponents().meshRenderer)
            {
                return node.Color(node.GetComponents().meshRenderer, time, color);
            }

            if (null != node.GetComponents().material)
            {
                return node.Color(node.GetComponents().material, time, color);
            }

            if (null != node.GetComponents().imageRenderer)
            {
                return node.Color(node.GetComponents().imageRenderer, time, color);
            }

            if (null != node.GetComponents().text)
            {
                return node.Color(node.GetComponents().text, time, color);
            }

            return null;
        }
        public static Tween Color(this Node node, Camera component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        public static Tween Color(this Node node, SpriteRenderer component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        public static Tween Color(this Node node, Material component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        public static Tween Color(this Node node, Image component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        public static Tween Color(this Node node, Text component, double time, Color color)
        {
            node.GetSequence().Append(node.SetTween(component.DOColor(color, (float)time)));
            return node.GetTween();
        }
        public static Tween Color(this Node node, MeshRenderer component, double time, Color color)
        {
            // As with fading a generic renderer, this goes through the mesh renderer's material
            // instance, unlike the overload that takes a Material directly.
            node.GetSequence().Append(node.SetTween(component.material.DOColor(color, (float)time)));
            return node.GetTween();
        }
    }
}
