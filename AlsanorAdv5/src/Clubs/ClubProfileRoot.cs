/*
 * Holds the scene references of the club profile popup: a loading overlay, the close button, the
 * overview view, the member and invitation list views, and three tab views with a highlight rect
 * and animation data. Its popup sources are the cafe, the club browser and the mailbox.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Cafe;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Mailbox;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Clubs
{
    public class ClubProfileRoot : PopupSceneRoot<ClubProfileRoot, ClubProfileController>
    {
        [Header("General")]
        public GameObject LoadingOverlay;

        [Header("Profile")]
        public Button CloseButton;
        public ClubOverviewView ClubOverviewView;
        public MemberListView MemberListView;
        public InvitationListView InvitationListView;

        /// <summary>
        /// The highlight rect and animation data are passed to the tabs controller, which receives
        /// the whole root.
        /// </summary>
        [Header("Tabs")]
        public RectTransform TabHighlightRect;
        public TabAnimationData TabAnimationData;
        public TabView TabMembers;
        public TabView TabApplications;
        public TabView TabInvitations;

        public ClubProfileRoot()
        {

        }

        public override Type[] GetPopupSources()
        {
            // Adds MailboxRoot to the sources that the creation popups use.
            return new[] {typeof(CafeRoot), typeof(ClubBrowserRoot), typeof(MailboxRoot)};
        }
    }
}
