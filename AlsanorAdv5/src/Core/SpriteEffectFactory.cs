using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Highlights that point the player at a button or an island item (tutorials, offers): the
    /// object's images or sprites are drawn with a glowing material until the highlight is removed,
    /// which gives each its own material back.
    /// </summary>
    public static class SpriteEffectFactory
    {
        public const string ButtonHighlightShader = "Alsanor/UI/ButtonHighlight";
        public const string IsoItemHighlightShader = "Alsanor/Sprites/IsoItemHighlight";

        private static readonly Dictionary<Graphic, Material> highlightedGraphics = new Dictionary<Graphic, Material>();

        /// <summary>
        /// Highlights the UI images on the object itself; highlighting twice changes nothing.
        /// </summary>
        public static void AddButtonHighlight(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }

            var material = new Material(Shader.Find(ButtonHighlightShader));
            foreach (Graphic graphic in gameObject.GetComponents<Graphic>())
            {
                if (!highlightedGraphics.ContainsKey(graphic))
                {
                    highlightedGraphics.Add(graphic, graphic.material);
                    graphic.material = material;
                }
            }
        }

        public static void RemoveButtonHighlight(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }

            foreach (Graphic graphic in gameObject.GetComponents<Graphic>())
            {
                Material original;
                if (highlightedGraphics.TryGetValue(graphic, out original))
                {
                    graphic.material = original;
                    highlightedGraphics.Remove(graphic);
                }
            }
            ForgetDestroyed();
        }

        /// <summary>
        /// Highlights every sprite of an island item, its parts in the children included.
        /// </summary>
        public static void AddIsoItemHighlight(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return;
            }

            var material = new Material(Shader.Find(IsoItemHighlightShader));
            foreach (Renderer renderer in gameObject.GetComponentsInChildren<Renderer>(true))
            {
                renderer.sharedMaterial = material;
            }
        }

        /// <summary>
        /// Drops the entries of objects destroyed while highlighted.
        /// </summary>
        private static void ForgetDestroyed()
        {
            var deadGraphics = new List<Graphic>();
            foreach (Graphic graphic in highlightedGraphics.Keys)
            {
                if (graphic == null)
                {
                    deadGraphics.Add(graphic);
                }
            }
            deadGraphics.ForEach(graphic => highlightedGraphics.Remove(graphic));
        }
    }
}
