/*
 * Extension methods read and write a node's color and alpha through the component references
 * returned by GetComponents. Getters pick a single source by a fixed priority. SetColor writes to
 * every component present, while SetFade writes only to the first one in its order, with a
 * CanvasGroup first. Typed overloads do the actual property access. For a MeshRenderer they go
 * through renderer.material, which in Unity gives a per-renderer material instance rather than the
 * shared one. Missing components test false through Unity's object-to-bool conversion and are
 * skipped.
 */
using UnityEngine;

namespace Telretor
{
    public static class Node_Color
    {
        /// <summary>
        /// The priority is camera, Image, SpriteRenderer, then MeshRenderer, which differs from the
        /// write order in SetColor. Text and TextMesh are never read, so a text-only node falls
        /// through to the default.
        /// </summary>
        public static UnityEngine.Color GetColor(this Node node)
        {
            if(node.GetComponents().camera)
            {
                return node.GetComponents().camera.backgroundColor;
            }
            else if (node.GetComponents().imageRenderer)
            {
                return node.GetComponents().imageRenderer.color;
            }       
            else if(node.GetComponents().spriteRenderer)
            {
                return node.GetComponents().spriteRenderer.color;
            }
            else if(node.GetComponents().meshRenderer)
            {
                return node.GetComponents().meshRenderer.material.color;
            }

            // The three-argument constructor gives alpha 1, so the fallback is opaque black.
            return new UnityEngine.Color(0.0f, 0.0f, 0.0f);
        }
        
        public static void SetColor
        (
            this Node node,
            double r,
            double g,
            double b,
            double a = 1.0
        )
        {
            // Doubles are narrowed to float, and alpha defaults to 1, which makes the color fully
            // opaque.
            SetColor(node, new Color((float)r, (float)g, (float)b, (float)a));
        }

        /// <summary>
        /// Writes to all present components in turn, so a node with both a SpriteRenderer and a
        /// camera gets the sprite tint and the background color changed together.
        /// </summary>
        public static void SetColor
        (
            this Node node,
            Color color
        )
        {
            if(node.GetComponents().spriteRenderer)
            {
                SetColor(node, node.GetComponents().spriteRenderer, color);
            }

            if(node.GetComponents().imageRenderer)
            {
                SetColor(node, node.GetComponents().imageRenderer, color);
            }

            if(node.GetComponents().meshRenderer)
            {
                SetColor(node, node.GetComponents().meshRenderer, color);
            }

            if(node.GetComponents().text)
            {
                SetColor(node, node.GetComponents().text, color);
            }

            if(node.GetComponents().textMesh)
            {
                SetColor(node, node.GetComponents().textMesh, color);
            }

            if(node.GetComponents().camera)
            {
                SetColor(node, node.GetComponents().camera, color);
            }
        }

        public static void SetColor(this Node node, Camera component, Color color)
        {
            component.backgroundColor = color;
        }

        public static void SetColor(this Node node, SpriteRenderer component, Color color)
        {
            component.color = color;
        }

        public static void SetColor(this Node node, UnityEngine.UI.Image component, Color color)
        {
            component.color = color;
        }

        public static void SetColor(this Node node, UnityEngine.MeshRenderer component, Color color)
        {
            component.material.color = color;
        }

        public static void SetColor(this Node node, UnityEngine.UI.Text component, Color color)
        {
            component.color = color;
        }

        public static void SetColor(this Node node, UnityEngine.TextMesh component, Color color)
        {
            component.color = color;
        }

        /// <summary>
        /// CanvasGroup alpha is checked first, matching SetFade, so a fade written with SetFade
        /// reads back the same.
        /// </summary>
        public static float GetFade(this Node node)
        {
            if(node.GetComponents().canvasGroup)
            {
                return GetFade(node, node.GetComponents().canvasGroup);
            }
            else if(node.GetComponents().spriteRenderer)
            {
                return GetFade(node, node.GetComponents().spriteRenderer);
            }
            else if(node.GetComponents().imageRenderer)
            {
                return GetFade(node, node.GetComponents().imageRenderer);
            }
            else if(node.GetComponents().meshRenderer)
            {
                return GetFade(node, node.GetComponents().meshRenderer);
            }
            else if(node.GetComponents().text)
            {
                return GetFade(node, node.GetComponents().text);
            }
            else if(node.GetComponents().textMesh)
            {
                return GetFade(node, node.GetComponents().textMesh);
            }

            // A node with none of these components reads as fully transparent (0), not opaque.
            return 0.0f;
        }

        public static float GetFade(this Node node, SpriteRenderer component)
        {
            return component.color.a;
        }

        public static float GetFade(this Node node, UnityEngine.UI.Image component)
        {
            return component.color.a;
        }

        public static float GetFade(this Node node, UnityEngine.TextMesh component)
        {
            return component.color.a;
        }

        public static float GetFade(this Node node, UnityEngine.UI.Text component)
        {
            return component.color.a;
        }

        public static float GetFade(this Node node, UnityEngine.MeshRenderer component)
        {
            return component.material.color.a;
        }

        public static float GetFade(this Node node, CanvasGroup component)
        {
            return component.alpha;
        }

        /// <summary>
        /// A CanvasGroup takes priority, here as in GetFade.
        /// </summary>
        public static void SetFade
        (
            this Node node,
            double fade
        )
        {
            // Only the first match is written. A node with a CanvasGroup and a SpriteRenderer
            // fades through the group alpha and leaves the sprite's own alpha unchanged.
            if(node.GetComponents().canvasGroup)
            {
                SetFade(node, node.GetComponents().canvasGroup, fade);
            }
            else if(node.GetComponents().spriteRenderer)
            {
                SetFade(node, node.GetComponents().spriteRenderer, fade);
            }
            else if(node.GetComponents().imageRenderer)
            {
                SetFade(node, node.GetComponents().imageRenderer, fade);
            }
            else if(node.GetComponents().meshRenderer)
            {
                SetFade(node, node.GetComponents().meshRenderer, fade);
            }
            else if(node.GetComponents().text)
            {
                SetFade(node, node.GetComponents().text, fade);
            }
            else if(node.GetComponents().textMesh)
            {
                SetFade(node, node.GetComponents().textMesh, fade);
            }
        }

        public static void SetFade
        (
            this Node node,
            SpriteRenderer component,
            double fade
        )
        {
            // Color is a struct, so the whole value is rebuilt with the old RGB and the new alpha:
            // (1, 0, 0, 1) with fade 0.5 becomes (1, 0, 0, 0.5). The fade is passed through
            // without clamping.
            component.color = new UnityEngine.Color(component.color.r, component.color.g, component.color.b, (float)fade);
        }

        public static void SetFade(this Node node, UnityEngine.UI.Image component, double fade)
        {
            component.color = new UnityEngine.Color(component.color.r, component.color.g, component.color.b, (float)fade);
        }

        public static void SetFade
        (
            this Node node,
            UnityEngine.TextMesh component,
            double fade
        )
        {
            component.color = new UnityEngine.Color(component.color.r, component.color.g, component.color.b, (float)fade);
        }

        public static void SetFade
        (
            this Node node,
            UnityEngine.UI.Text component,
            double fade
        )
        {
            component.color = new UnityEngine.Color(component.color.r, component.color.g, component.color.b, (float)fade);
        }

        public static void SetFade
        (
            this Node node,
            UnityEngine.MeshRenderer component,
            double fade
        )
        {
            // Reads and writes the per-renderer material instance, so other renderers sharing the
            // original material keep their alpha.
            component.material.color = new UnityEngine.Color(component.material.color.r, component.material.color.g, component.material.color.b, (float)fade);
        }

        public static void SetFade(this Node node, CanvasGroup component, double fade)
        {
            // A CanvasGroup alpha applies to all UI elements under the group, so this fades the
            // whole hierarchy at once.
            component.alpha = (float)fade;
        }
    }
}
