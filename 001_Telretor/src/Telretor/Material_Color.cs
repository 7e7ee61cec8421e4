/*
 * Extension methods set a material's "_Color" property from RGB; alpha is always dropped, so the
 * three-argument Color constructor makes it 1.
 */
using UnityEngine;

namespace Telretor
{
    public static class Material_Color
    {
        public static void SetColor(this Material material, double r, double g, double b)
        {
            material.SetColor("_Color", new UnityEngine.Color((float)r, (float)g, (float)b));
        }

        public static void SetColor(this Material material, UnityEngine.Color color)
        {
            SetColor(material, color.r, color.g, color.b);
        }
    }
}
