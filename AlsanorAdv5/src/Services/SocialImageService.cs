using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Keeps at most fifty sprites keyed by URL, in insertion order, so the earliest-added entry is
    /// the one evicted.
    /// </summary>
    public class SocialImageService
    {
        readonly OrderedDictionary imageCache = new OrderedDictionary();

        public SocialImageService() {}

        /// <summary>
        /// This method checks if the image is available in the cache or downloads it over the network.
        /// Note: It has to go through the coroutine only to enforce the same level of asynchronicity for
        /// both cases, as downloading is always asynchronous.
        /// </summary>
        public IEnumerator<Sprite> LoadPicture(string url)
        {
            var image = GetCachedImage(url);
            return image != null ? Coroutines.Coroutines.Yield(image) : StartDownload(url);
        }

        public Sprite GetCachedImage(string url)
        {
            // OrderedDictionary's indexer returns null for an absent key, so a miss yields null
            // rather than throwing.
            return imageCache[url] as Sprite;
        }

        IEnumerator<Sprite> StartDownload(string url)
        {
            var request = new WWW(url);
            return request.ContinueWith(() =>
            {
                // A failed request yields a null sprite and adds nothing to the cache.
                if (!string.IsNullOrEmpty(request.error))
                {
                    return null;
                }

                var texture = new Texture2D(request.texture.width, request.texture.height, TextureFormat.RGB24, false) {
                    name = string.Format("profile-picture-{0}-{1}", request.texture.width, request.texture.height)
                };
                request.LoadImageIntoTexture(texture);

                var image = CreateSprite(url, texture);
                request.SafeDispose();
                return image;
            });
        }

        Sprite CreateSprite(string url, Texture2D texture)
        {
            // If the same URL was downloaded twice at once, the second result is discarded and the
            // cached sprite returned.
            if (!imageCache.Contains(url))
            {
                var sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                imageCache.Add(url, sprite);

                const int maxImagesInCache = 50;
                // Adding the fifty-first entry removes index 0, bringing the count back to fifty.
                if (imageCache.Count > maxImagesInCache)
                {
                    imageCache.RemoveAt(0);
                }
            }

            return imageCache[url] as Sprite;
        }
    }
}
