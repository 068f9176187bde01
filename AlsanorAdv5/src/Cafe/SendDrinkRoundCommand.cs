/*
 * Sends one round of a drink to a list of users as a coroutine command. Execute first checks that
 * sending is allowed and that there are users and a drink type. It then builds a drink message
 * with an expiry, pushes it to the drinks queue for those user ids and waits on the push. Last, it
 * saves game state and starts the bar's refresh cooldown in the save callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using LogLevel = NLog.LogLevel;

namespace Alsanor.Adv5.Cafe
{
    public class SendDrinkRoundCommand : ICommandAsync
    {
        private readonly Log Log = Log.Logger<SendDrinkRoundCommand>();
        
        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }
        [Inject] public MessageQueueService MessageQueueService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        
        private readonly List<string> userIds;
        private readonly string drinkType;

        public SendDrinkRoundCommand(List<string> userIds, string drinkType)
        {
            this.userIds = userIds;
            this.drinkType = drinkType;
        }

        public IEnumerator Execute()
        {
            // If any guard fails, the coroutine ends before anything is sent or a cooldown starts.
            // An empty user list or a null or empty drink type counts as nothing to send.
            if (!BarStateService.CanSendDrinks() || userIds.Count == 0 || drinkType.IsNullOrEmpty())
            {
                Log.Info("Cancel Sending Drink !", drinkType, userIds.Count);
                yield break;
            }

            // Expiry is the scheduler's current UTC time plus the configured active time; e.g. an
            // active time of 2 hours at 10:00 gives 12:00.
            var expiresAt = Scheduler.UtcNow + CafeConfigService.GetDrinkActiveTime();
            var message = new DrinkMessageData
            {
                Id = DrinkMessageData.CreateDrinkId(Scheduler),
                DrinkType = drinkType,
                ExpirationDate = expiresAt
            };
            
            Log.Info("Send Drink '{0}' to {1} userid's !", drinkType, userIds.Count);
            // The coroutine waits on the push before going on, so the save and cooldown below
            // follow it.
            yield return MessageQueueService.Push(userIds, MessageQueueConstants.DrinksQueue, message);
            
            // GameState save returns no future so no functionality here.
            GameStateService.Save(() =>
            {
                // The cooldown starts only from the save callback, and its length is read from
                // config when that callback runs.
                BarStateService.StartDrinkCooldown(CafeConfigService.GetDrinkRefreshCooldown());
            });
        }
    }
}
