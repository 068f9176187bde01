/*
 * Treats a tap whose only hit item is the adventure scene root itself as a miss: it counts a
 * missed tap on the session and plays the generic button sound.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    public class HandleGenericTap : IHandlePointerClick
    {
        [Inject]
        public AudioService AudioService { private get; set; }

        [Inject]
        public AdventureSession AdventureSession { private get; set; }

        public bool DoesRespond(Transform item, int itemsCount)
        {
            return item.GetComponent<AdventureSceneRoot>() != null && itemsCount == 1;
        }

        public void Respond(Transform item)
        {
            AdventureSession.CountMissTap();
            AudioService.PlaySFX(AudioId.adv_button_generic);
        }
    }
}
