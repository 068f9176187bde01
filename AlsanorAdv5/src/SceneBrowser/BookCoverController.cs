/*
 * Colours a book and shows the cover that matches a volume. The volume comes from Init(int) or, by
 * default, from SceneStateService. Its colour comes from VolumeConfigService and is applied to the
 * view's book image and any extra images passed in. The injected services must be set before
 * either Init runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.SceneBrowser
{
    public class BookCoverController
    {
        private readonly BookCoverView view;
        private readonly Image[] booksToTint;

        /// <summary>
        /// Passes an empty array, so no extra images are tinted.
        /// </summary>
        public BookCoverController(BookCoverView view) : this(view, new Image[]{})
        {
        }

        /// <summary>
        /// -1 means "no override"; once set by Init(int), a later Init() keeps using the stored
        /// value.
        /// </summary>
        private int overrideVolume = -1;

        public BookCoverController(BookCoverView view, Image[] booksToTint)
        {
            this.view = view;
            this.booksToTint = booksToTint;
        }

        [Inject] public SceneStateService SceneStateService { private get; set; }
        [Inject] public VolumeConfigService VolumeConfigService { private get; set; }

        public void Init(int overrideVolume)
        {
            this.overrideVolume = overrideVolume;

            Init();
        }

        public void Init()
        {
            // Example: the override is 3 and there are 5 covers, so the clamp keeps 3, the colour
            // comes from volume 3's config, and BookCovers[2] is the only cover left active.
            var volume = overrideVolume != -1 ? overrideVolume : SceneStateService.GetActiveVolume();
            volume = Mathf.Clamp(volume, 0, view.BookCovers.Count);
            var bookColor = VolumeConfigService.GetVolumeConfig(volume).ColorAsHex.ToColor();
            view.BookImage.color = bookColor;
            // Every cover is hidden first, so only the selected one ends up visible even after
            // repeated Init calls.
            view.BookCovers.ForEach(v => v.gameObject.SetActive(false));
            view.BookCovers[volume - 1].gameObject.SetActive(true);
            foreach (var image in booksToTint)
            {
                image.color = bookColor;
            }
        }
    }
}
