using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The photobook popup: the index of photos and the detail page of one photo.
    /// </summary>
    public class PhotobookRoot : PopupSceneRoot<PhotobookRoot, PhotobookController>
    {
        public Button CloseButton;
        public GameObject IndexPage;
        public PhotobookDetailPageView DetailPage;
    }
}
