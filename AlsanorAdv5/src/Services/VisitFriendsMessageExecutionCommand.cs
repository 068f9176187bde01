/*
 * Reads the latest messages from the visit_friends queue and places the item each one names on the
 * island, starting the search from the coordinates in the message. Execute chains the queue read
 * into ParseMessages, which handles messages in order and stops at the first one that cannot be
 * placed. Each placed message also saves its queue timestamp, so the stored timestamp stays at the
 * last message actually placed. Placement runs inside a GameStateService.Save callback that
 * creates the item state and registers it with the state service, the grid and the visitor records
 * together.
 */
namespace Alsanor.Adv5.Services
{
    using Core;
    using Coroutines;
    using Island;
    using MessageQueue;
    using NLog;
    using System.Collections;
    using System.Collections.Generic;

    public class VisitFriendsMessageExecutionCommand : ICommandAsync
    {
        protected readonly Log Log = Log.Logger<VisitFriendsMessageExecutionCommand>();

        [Inject] public MessageQueueService MessageQueueService { protected get; set; }
        [Inject] public IsoItemConfigService IsoItemConfigService { protected get; set; }
        [Inject] public IsoItemStateService IsoItemStateService { protected get; set; }
        [Inject] public IGameStateService GameStateService { protected get; set; }
        [Inject] public GridMap GridMap { protected get; set; }
        [Inject] public VisitFriendsStateService VisitFriendsStateService { protected get; set; }

        public virtual IEnumerator Execute()
        {
            return MessageQueueService.ReadLatest<VisitFriendMessageContent>("visit_friends").ContinueWith(msg => ParseMessages(msg));
        }

        /// <summary>
        /// Returns false with no side effects when the item config is unknown or no free space fits
        /// its size; only on true has PlaceShrub been called. forwardTimestamp is passed through
        /// and decides whether the queue timestamp is saved.
        /// </summary>
        protected bool ExecuteMessage(Message<VisitFriendMessageContent> message, bool forwardTimestamp)
        {
            Message<VisitFriendMessageContent> localMessage = message;
            OptionalResult<IsoItemConfig> config = IsoItemConfigService.GetConfig(localMessage.Content.Id);
            if (config.HasNothing)
            {
                Log.Info("Config not available!");
                return false;
            }

            // The message's X and Y are the start of the search, together with the config size;
            // the item is placed at the returned position.
            OptionalResult<IntVector> position = GridMap.FindFreeSpace(new IntVector(localMessage.Content.X, localMessage.Content.Y), config.Value.Size);
            if (position.HasNothing)
            {
                Log.Info("No free space on island!");
                return false;
            }

            PlaceShrub(config, position, localMessage, forwardTimestamp);
            return true;
        }

        private void ParseMessages(IEnumerable<Message<VisitFriendMessageContent>> messages)
        {
            foreach (Message<VisitFriendMessageContent> message in messages)
            {
                // Stops at the first failure, so the later messages in the same batch are left
                // unplaced and their timestamps are not saved.
                if (!ExecuteMessage(message, true))
                {
                    break;
                }
            }
        }

        private void PlaceShrub(OptionalResult<IsoItemConfig> config, OptionalResult<IntVector> position, Message<VisitFriendMessageContent> localMessage, bool forwardTimestamp)
        {
            GameStateService.Save(() =>
            {
                IsoItemState newItem = IsoItemStateHelper.CreateIsoItemFromConfig(
                    config.Value,
                    position.Value,
                    IsoItemConfigService);
                // The new item is level 1, unseen and tagged with the sender. PlacedTime comes
                // from the message's microsecond timestamp, not the current time.
                newItem.Level = 1;
                newItem.wasSchrubSeen = false;
                newItem.SenderId = localMessage.SenderUserId;
                newItem.PlacedTime = localMessage.TimestampInMicroSeconds.FromUnixTimestampInMicroSeconds();
                IsoItemStateService.Add(newItem);
                GridMap.Place(newItem);
                VisitFriendsStateService.AddOrUpdateIslandVisitor(localMessage.SenderUserId, newItem);
                // This happens inside the same callback as the placement, after the item has been
                // added and placed.
                if (forwardTimestamp)
                {
                    MessageQueueService.SaveTimeStamp("visit_friends", localMessage.TimestampInMicroSeconds);
                }
            });
        }
    }
}
