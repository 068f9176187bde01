/*
 * Holds the story letter's references: message and sender texts, character and scene photos,
 * first-time particles, two ray images and its animator.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace Alsanor.Adv5.Mailbox
{
    public class MailboxLetterViewStory : MonoBehaviour
    {
        public TextMeshProUGUI MessageText;
        public TextMeshProUGUI SenderText;
        public Image CharacterPhoto;
        public Image ScenePhoto;
        public ParticleSystem FirstTimeParticles;
        public Animator Animator;
        public Image StoryRays;
        public Image StoryRays2;
    }
}
