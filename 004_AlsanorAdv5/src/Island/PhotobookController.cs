using System.Collections;
using Alsanor.Adv5.Core;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The photobook: opens on its index; its detail page closes back to the index (the index's
    /// photo cards that open the detail page are not built yet).
    /// </summary>
    public class PhotobookController : PopupSceneController<PhotobookController, PhotobookRoot>
    {
        public IEnumerator Init(RectTransform origin)
        {
            AddListeners(SceneRoot.CloseButton);
            AddListeners(SceneRoot.DetailPage.CloseButton);
            SceneRoot.DetailPage.IndexPageButton.onClick.AddListener(CloseDetailPage);
            CloseDetailPage();
            return Display(origin);
        }

        public void CloseDetailPage()
        {
            SceneRoot.DetailPage.gameObject.SetActive(false);
            SceneRoot.IndexPage.SetActive(true);
        }

        protected override void RemoveListeners()
        {
            SceneRoot.DetailPage.IndexPageButton.onClick.RemoveListener(CloseDetailPage);
            base.RemoveListeners();
        }
    }
}
