/*
 * Unity component holding the image and button references that make up one club avatar.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Adv5.Alsanor.Clubs
{
    public class ClubAvatarView : MonoBehaviour
    {
        public Image Frame;
        public Image FrameMask;
        public Image Logo;
        public Image ColoredBackground;
        public Image Pattern;
        public Button Button;
    }
}
