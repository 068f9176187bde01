/*
 * Gives the player a free shrub by executing a visit friends message as if a random peer group
 * friend had placed it. Execute does this synchronously and returns an empty coroutine. Three
 * checks gate it, and each logs and returns when it fails: the visiting friends tutorial must have
 * been seen, the state service must allow a free shrub, and a friend id must be available. Only a
 * message that executes saves the received mark and sends tracking.
 */
using System;
using System.Collections;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Tutorial;
using Alsanor.Coroutines;
using Alsanor.MessageQueue;
using Message = Alsanor.MessageQueue.Message;

namespace Alsanor.Adv5.Services
{
    public class TryToPlaceFreeShrubCommand : VisitFriendsMessageExecutionCommand
    {
        public TryToPlaceFreeShrubCommand()
        {
        }

        [Inject] public TutorialStateService TutorialStateService { private get; set; }
        [Inject] public SocialFriendsService SocialFriendsService { private get; set; }
        [Inject] public ConstantsConfigService ConstantsConfigService { private get; set; }
        [Inject] public ITrackingService TrackingService { private get; set; }

        public override IEnumerator Execute()
        {
            TryToPlaceFreeShrub();
            return Coroutines.Coroutines.Empty();
        }

        private void TryToPlaceFreeShrub()
        {
            if (!TutorialStateService.HasSeenVisitingFriendsTutorial())
            {
                Log.Info("Free shrub: Visit friends feature not unlocked yet!");
                return;
            }

            if (!VisitFriendsStateService.CanReceiveFreeShrub())
            {
                Log.Info("Free shrub: Not eligible, time constraint or unlucky!");
                return;
            }

            var friendUserId = SocialFriendsService.GetRandomPeerGroupFriendUserId();

            if (string.IsNullOrEmpty(friendUserId))
            {
                Log.Info("Free shrub: Not eligible, no apg friends loaded!");
                return;
            }

            var visitFriendsMessageContent = new VisitFriendMessageContent
            {
                Id = ConstantsConfigService.VisitFriendsConfig.FreeShrubId,
                X = FunnelConstants.GardenChairsPosition.X,
                Y = FunnelConstants.GardenChairsPosition.Y
            };

            // The sender is the chosen friend and the timestamp is the current UTC time in
            // microseconds, so the message looks like a fresh visit from that friend.
            var message = new Message<VisitFriendMessageContent>
            {
                SenderUserId = friendUserId,
                TimestampInMicroSeconds = DateTime.UtcNow.ToUnixTimestampInMicroSeconds(),
                Content = visitFriendsMessageContent
            };

            var messageExecuted = ExecuteMessage(message, false);

            if (messageExecuted)
            {
                // MarkShrubReceived is passed to Save as its callback; when the message is not
                // executed, nothing is marked and nothing is tracked.
                GameStateService.Save(() =>
                {
                    VisitFriendsStateService.MarkShrubReceived();
                });
                TrackingService.Track(TrackingId.VisitFriends,
                    new System.Collections.Generic.Dictionary<string, object>
                    {
                        {TrackingKeys.VisitFriends.Funnel, "free_shrub"},
                        {TrackingKeys.VisitFriends.Target, friendUserId}
                    });
            }
        }
    }
}
