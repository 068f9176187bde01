/*
 * Holds the invite, accept, decline and cancel buttons and the pending image that
 * InvitationManagementPanelController shows or hides according to the invitation state.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Clubs
{ 
    public class InvitationManagementPanelView : MonoBehaviour
    {
            public SimpleButton InviteButton;
            public SimpleButton AcceptButton;
            public SimpleButton DeclineButton;
            public SimpleButton CancelButton;
            public Image PendingImage;
    }
}
