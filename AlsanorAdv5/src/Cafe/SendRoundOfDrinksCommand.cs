/*
 * Sends one drink of a chosen type from the player to the cafe users, as a command run as a
 * coroutine. Execute first checks that the bar allows sending and that the player can afford the
 * cost. If the player cannot pay, it opens the out-of-currency popup instead. Otherwise it builds
 * a drink message with a unique id and an expiry time, then fetches the receivers' user ids. It
 * then charges the cost and records the gifted drink in saved game state, and finally pushes the
 * message to the "drinks" queue.
 */
using NLog;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Logger = NLog.Log;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.OutOfCurrency;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class SendRoundOfDrinksCommand : ICommandAsync
    {
        readonly Logger Log = Logger.Logger<SendRoundOfDrinksCommand>();

        [Inject]
        public BarStateService BarStateService { private get; set; }

        [Inject]
        public CafeConfigService CafeConfigService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        [Inject]
        public MessageQueueService MessageQueueService { private get; set; }

        [Inject]
        public InjectionService InjectionService { private get; set; }

        [Inject]
        public CurrencyStateService CurrencyStateService { private get; set; }

        [Inject]
        public CafeUserService CafeUserService { private get; set; }

        /// <summary>
        /// Fixed at construction and used three ways: the affordability check, the amount removed
        /// when the drink is saved, and the missing amount shown in the popup.
        /// </summary>
        CostConfig cost;

        readonly string drinkType;

        public SendRoundOfDrinksCommand(string drinkType, CostConfig cost)
        {
            this.drinkType = drinkType;
            this.cost = cost;
        }

        public IEnumerator Execute()
        {
            if (!BarStateService.CanSendDrinks())
            {
                // When the bar does not allow sending, the command ends at once, with no charge
                // and no message.
                return Alsanor.Coroutines.Coroutines.Empty();
            }

            if (!CurrencyStateService.CanBuy(cost))
            {
                return ShowOutOfCurrencyPopup();
            }

            // The message is built before the user list is fetched, so its expiry counts from the
            // moment Execute ran, not from when the push happens.
            DrinkMessageData drinkMessageData = CreateDrinkMessage();

            return GetUserReceiversList().ContinueWith(userIds =>
            {
                // Saving comes before PushToMessageQueue checks the receiver count, so with zero
                // receivers the cost is still removed and the drink still recorded.
                AddToUserState(drinkMessageData);
                return PushToMessageQueue(drinkMessageData, userIds);
            });
        }

        DrinkMessageData CreateDrinkMessage()
        {
            // Expiry is the scheduler's current UTC time plus the configured active time for
            // drinks.
            var expirationDate = Scheduler.UtcNow + CafeConfigService.GetDrinkActiveTime();
            return new DrinkMessageData()
            {
                Id = DrinkMessageData.CreateUniqueDrinkId(Scheduler),
                ExpirationDate = expirationDate,
                DrinkType = drinkType
            };
        }

        IEnumerator<List<string>> GetUserReceiversList()
        {
            return CafeUserService.GetCafeUserProfiles().ContinueWith(users =>
            {
                // Receivers are the SbsUserId of each cafe profile returned, in the same order.
                return users.Select(u => u.SbsUserId).ToList();
            }
           );
        }

        void AddToUserState(DrinkMessageData drinkMessageData)
        {             
            // Currency removal and the gifted-drink record happen in one Save callback, and
            // ForceSaveGameState then writes the state straight away.
            GameStateService.Save(() =>
            {
                // The sender id is read from the authentication context when the save callback
                // runs.
                string userId = Alsanor.Services.SBS.Authentication.GetUserContext().user_id;
                CurrencyStateService.RemoveCurrency(cost);
                BarStateService.AddGiftedDrink(userId, drinkMessageData);            
            }); 
            GameStateService.ForceSaveGameState();
        }

        IEnumerator PushToMessageQueue(DrinkMessageData drinkMessageData, List<string> userIds)
        {
            if (userIds.Count == 0)
            {
                Log.Info("Attempting to send drink to 0 users! Abort sending...");
                return Alsanor.Coroutines.Coroutines.Empty();
            }
            Log.Info("Send Drink '{0}' to {1} userid's !", drinkType, userIds.Count);

            // One push sends the same message to every id on the "drinks" channel; this coroutine
            // is the one Execute's caller waits on.
            return MessageQueueService.Push(userIds, "drinks", drinkMessageData);
        }

        IEnumerator<bool> ShowOutOfCurrencyPopup()
        {
            var missingCurrency = CurrencyStateService.GetMissingCurrency(cost);
            InjectionService.Inject(new OpenOutOfCurrencyPopupCommand(missingCurrency, null,
                                                                       OutOfCurrencyFunnelSource.DrinkCooldownSpeedUp)).Execute();
            // Yields false once the popup has been requested, so the caller can tell that no drink
            // was sent.
            return Alsanor.Coroutines.Coroutines.Yield(false);
        }
    }
}
