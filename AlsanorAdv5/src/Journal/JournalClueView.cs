/*
 * Holds Inspector-assigned references for one clue: a container, two images and a button.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Alsanor.Adv5.Journal
{
    public class JournalClueView : MonoBehaviour
    {
        public GameObject Container;
        public Image Unknown;
        public Image Image;
        public Button ClueButton;
    }
}
