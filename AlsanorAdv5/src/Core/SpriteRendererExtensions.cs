/*
 * Sets only the alpha of a SpriteRenderer's colour and ignores a null or destroyed renderer.
 * Colour is a struct, so it is read, changed and written back.
 */
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    public static class SpriteRendererExtensions
    {
        public static void SetAlphaValue(this SpriteRenderer spriteRenderer, float alpha)
        {
            if (spriteRenderer != null)
            {
                var color = spriteRenderer.color;
                color.a = alpha;
                spriteRenderer.color = color;
            }
        }
    }
}
