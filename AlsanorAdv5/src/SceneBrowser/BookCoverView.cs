/*
 * Inspector references for the book image and the list of per-volume covers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.SceneBrowser
{
    public class BookCoverView : MonoBehaviour
    {
        public Image BookImage;
        /// <summary>
        /// Covers are ordered by volume: index 0 is volume 1.
        /// </summary>
        public List<RectTransform> BookCovers;
    }
}
