/*
 * Fetches a landmark icon by id and level as an iterator yielding a Sprite, and reports progress
 * through a float callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.Landmark
{
    public interface ILandmarkDownloader
    {
        IEnumerator<Sprite> GetIconAsync(string id, int level, Action<float> onDownloadProgress);
    }
}
