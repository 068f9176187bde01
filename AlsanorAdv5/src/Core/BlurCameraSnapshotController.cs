using System.Collections;
using UnityEngine;

namespace Alsanor.Adv5.Core
{
    /// <summary>
    /// Blurs a scene by a still of its camera: CreateComponents builds the canvas that shows the
    /// still once, then Blur shows it and Unblur takes it away again.
    /// </summary>
    public class BlurCameraSnapshotController
    {
        private BlurCameraSnapshot snapshot;
        private GameObject snapshotCanvas;

        public bool isInitialized { get; private set; }

        public bool IsBlurred { get; private set; }

        public void Init(BlurCameraSnapshot blurCameraSnapshot)
        {
            snapshot = blurCameraSnapshot;
        }

        /// <summary>
        /// The canvas of the still goes under the snapshot object, hidden until a blur.
        /// </summary>
        public void CreateComponents()
        {
            snapshotCanvas = new GameObject("BlurSnapshotCanvas");
            if (snapshot != null)
            {
                snapshotCanvas.transform.SetParent(snapshot.transform, false);
            }
            snapshotCanvas.SetActive(false);
            isInitialized = true;
        }

        public IEnumerator Blur()
        {
            SetBlurred(true);
            yield break;
        }

        /// <summary>
        /// Without instantly the still stays for the fade duration before it goes.
        /// </summary>
        public IEnumerator Unblur(bool instantly)
        {
            if (!instantly && IsBlurred)
            {
                yield return new WaitForSeconds(BlurController.FadeDuration);
            }
            SetBlurred(false);
        }

        private void SetBlurred(bool blurred)
        {
            IsBlurred = blurred;
            if (snapshotCanvas != null)
            {
                snapshotCanvas.SetActive(blurred);
            }
        }
    }
}
