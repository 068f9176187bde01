/*
 * Sends a heart to the player who gave a drink. It builds a heart message from the drink's id and
 * the configured heart reward amount. It then pushes the message onto the message queue under the
 * sender's id with the "hearts" key. Execute returns the push as an enumerator for the caller to
 * run.
 */
using System.Collections;
using NLog;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class SendHeartForDrinkCommand : ICommandAsync
    {
        [Inject] public MessageQueueService MessageQueueService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }
        
        private readonly Log Log = Log.Logger<SendHeartForDrinkCommand>();
        private readonly DrinkState drinksState;
        
        public SendHeartForDrinkCommand(DrinkState drinksState)
        {
            this.drinksState = drinksState;
        }
        
        public IEnumerator Execute()
        {
            var heartMessageData = new HeartMessageData
            {
                Id = drinksState.Data.Id,
                Amount = CafeConfigService.GetHeartReward().Amount
            };

            return PushToMessageQueue(heartMessageData);
        }

        private IEnumerator PushToMessageQueue(HeartMessageData drinkMessageData)
        {
            Log.Info("Send Heart to {0} userid's !", drinksState.SenderId);
            return MessageQueueService.Push<HeartMessageData>(drinksState.SenderId, "hearts", drinkMessageData);
        }
    }
}
