using System.IO;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Mailbox {
    /// <summary>
    /// Sprites made from image files that are already on the device, such as the images Helpshift
    /// stores for its inbox messages.
    /// </summary>
    public static class SpriteUtils {
        /// <summary>
        /// Reads the PNG or JPEG at path into a sprite covering the whole texture, pivot in the
        /// middle. None when the file is missing, can not be read or is not an image.
        /// </summary>
        public static OptionalResult<Sprite> LoadSpriteFromDisk(string path) {
            if (string.IsNullOrEmpty(path) || !File.Exists(path)) {
                return OptionalResult<Sprite>.None;
            }

            byte[] bytes;
            try {
                bytes = File.ReadAllBytes(path);
            } catch (IOException) {
                return OptionalResult<Sprite>.None;
            }

            var texture = new Texture2D(2, 2);
            if (!texture.LoadImage(bytes)) {
                return OptionalResult<Sprite>.None;
            }

            var rect = new Rect(0, 0, texture.width, texture.height);
            return OptionalResult<Sprite>.Some(Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f)));
        }
    }
}
