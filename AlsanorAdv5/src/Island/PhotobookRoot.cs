using Alsanor.Adv5.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Island
{
    /// <summary>
    /// The photobook popup: the index of photos (a card per photo, copied from the card prototype
    /// into the index page) and the detail page of one photo.
    /// </summary>
    public class PhotobookRoot : PopupSceneRoot<PhotobookRoot, PhotobookController>
    {
        public Button CloseButton;
        public GameObject IndexPage;
        public PhotobookPhotoCardView PhotoCardPrototype;
        public PhotobookDetailPageView DetailPage;
    }
}
