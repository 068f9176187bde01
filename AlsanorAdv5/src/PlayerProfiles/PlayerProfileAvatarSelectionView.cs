/*
 * Cell view for one avatar. In the editor it keeps the image preview formatted the same way as at
 * runtime.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.PlayerProfiles
{
    [ExecuteInEditMode]
    public class PlayerProfileAvatarSelectionView: MonoBehaviour, ICellView
    {
        public Image Image;
        public Button Button;
        public Animator Animator;
        public Image Background;
        public GameObject Spinner;

        void Update()
        {
            // At runtime the controller sets the image, so this edit-mode refresh is skipped.
            if (Application.isPlaying) return;
        
            if (Image == null || Image.sprite == null) return;
            // This reapplies the current sprite every editor frame, so the preview follows the
            // avatar formatting.
            PlayerProfileAvatarUtil.SetAvatarImage(Image, Image.sprite);
        }
    }
}
