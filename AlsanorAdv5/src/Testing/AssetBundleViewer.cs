/*
 * Testing component that holds UI prefabs, a render camera and a list of download URLs. On Awake
 * it passes itself to a new AssetBundleViewerController and initialises that controller.
 */
using Alsanor.Coroutines;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Testing
{
    public class AssetBundleViewer : MonoBehaviour
    {
        public Transform Canvas;
        public Button DownloadButton;
        public AssetBundleViewerButton ButtonPrefab;
        public AssetBundleViewerCard CardPrefab;
        public Camera CameraRT;
        public List<string> DownloadUrls = new List<string>();
        AssetBundleViewerController controller;

        void Awake()
        {
            controller = new AssetBundleViewerController(this);
            controller.Init();
        }
    }
}
