using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Log = NLog.Log;

namespace Alsanor.Adv5.Testing
{
    /// <summary>
    /// The asset-bundle viewer's logic: the download button fetches every bundle of the viewer's
    /// URL list in turn and shows all their assets as cards and buttons, replacing what was shown.
    /// </summary>
    public class AssetBundleViewerController
    {
        readonly Log Log = NLog.Log.Logger<AssetBundleViewerController>();
        readonly AssetBundleViewer view;
        AssetBundleViewerFactory factory;

        public AssetBundleViewerController(AssetBundleViewer view)
        {
            this.view = view;
        }

        public void Init()
        {
            factory = new AssetBundleViewerFactory(view.Canvas, view.CameraRT, view.CardPrefab, view.ButtonPrefab);
            view.DownloadButton.onClick.AddListener(() => DownloadAll().StartAndCatch());
        }

        IEnumerator DownloadAll()
        {
            view.DownloadButton.interactable = false;
            factory.DestroyAll();
            foreach (var url in view.DownloadUrls)
            {
                using (var request = UnityWebRequestAssetBundle.GetAssetBundle(url))
                {
                    yield return request.SendWebRequest();
                    var bundle = request.isNetworkError || request.isHttpError ? null : DownloadHandlerAssetBundle.GetContent(request);
                    if (bundle == null)
                    {
                        Log.Error("Could not download bundle {0}: {1}", url, request.error);
                        continue;
                    }
                    factory.InstantiateAll(bundle.LoadAllAssets());
                    // The shown assets stay; only the bundle's file is released.
                    bundle.Unload(false);
                }
            }
            view.DownloadButton.interactable = true;
        }
    }
}
