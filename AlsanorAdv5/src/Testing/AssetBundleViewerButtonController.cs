/*
 * Wraps a viewer button. It labels the button with its GameObject name and passes the view to
 * OnClickAction whenever the button is clicked.
 */
using System;
using UnityEngine;

namespace Alsanor.Adv5.Testing
{
    public class AssetBundleViewerButtonController
    {
        public Action<AssetBundleViewerButton> OnClickAction;
        public AssetBundleViewerButton View;

        public AssetBundleViewerButtonController(AssetBundleViewerButton view)
        {
            View = view;
            View.Text.text = view.name;
            view.Button.onClick.AddListener(OnClick);
        }

        void OnClick()
        {
            // OnClickAction must be assigned before the first click.
            OnClickAction.Invoke(View);
        }
    }
}
