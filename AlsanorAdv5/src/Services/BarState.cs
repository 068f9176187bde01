using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The cafe: drinks received from friends, drinks the player gifted (newest first), hearts
    /// friends sent back for gifted drinks, and the drinks sent since the last refill.
    /// </summary>
    public class BarState
    {
        [JsonProperty("received")]
        public List<DrinkState> ReceivedDrinks { get; set; } = new List<DrinkState>();

        [JsonProperty("gifted")]
        public List<DrinkState> GiftedDrinks { get; set; } = new List<DrinkState>();

        [JsonProperty("hearts")]
        public List<HeartState> ReceivedHearts { get; set; } = new List<HeartState>();

        [JsonProperty("sent")]
        public int DrinksSent { get; set; }

        [JsonProperty("refill")]
        public DateTime LastRefillAt { get; set; } = DateTime.MinValue;

        /// <summary>
        /// A heart is a thank-you for a drink this player gifted: it must name one of the gifted
        /// drinks, and each sender can thank once for a drink.
        /// </summary>
        public bool IsReceivedHeartValid(string sender, HeartMessageData heartData)
        {
            if (heartData == null || string.IsNullOrEmpty(heartData.Id) || heartData.Amount <= 0)
            {
                return false;
            }

            var isOwnDrink = GiftedDrinks.Any(drink => drink.Data != null && drink.Data.Id == heartData.Id);
            var alreadyThanked = ReceivedHearts.Any(heart => heart.SenderId == sender && heart.Data != null && heart.Data.Id == heartData.Id);
            return isOwnDrink && !alreadyThanked;
        }
    }
}
