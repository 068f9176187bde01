/*
 * Four admin mailbox message types each grant one kind of reward: currency, energy, an iso item or
 * a star boost. Each Init calls base.Init before anything reads State. It then assigns Rewards
 * through CreateReward and fills LetterMessageText and ConfirmButtonText from localisation keys,
 * using TextMeshPro icon constants to style the amount and item. DefaultTrackingParameters returns
 * an id, reward and amount dictionary describing the same reward for analytics.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Mailbox
{
    public class AddCurrencyMailboxAdminMessage : MailboxAdminMessage
    {
        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            // The base class receives the state and config first, because every later step reads
            // State.
            base.Init(messageState, config);

            // The reward id is the currency type in its AsString form, and the quantity is
            // State.Amount.
            Rewards = CreateReward(RewardType.Currency, State.CurrencyType.AsString(), State.Amount);
            
            // The icon constants depend on the currency type, so the letter shows the icon that
            // matches the granted currency.
            var textMeshProConstants = State.CurrencyType.ToTextMeshProIcon();
            
            // The amount is passed colourised and the icon is formatted around an empty string, so
            // the icon appears beside the amount without extra label text.
            LetterMessageText = GetTextWithItem("message.admin.{0}.text",
                textMeshProConstants.ToColourisedString(State.Amount),
                textMeshProConstants.ToFormattedString(string.Empty));

            // The button text takes the raw amount rather than the colourised one, alongside the
            // same icon.
            ConfirmButtonText = GetTextWithItem("message.admin.{0}.button", State.Amount,
                textMeshProConstants.ToFormattedString(string.Empty));
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("id", Id);
            // The tracked reward name uses the enum's ToString, while the reward id above uses
            // AsString.
            parameters.SafeAdd("reward",State.CurrencyType.ToString());
            parameters.SafeAdd("amount",State.Amount);
            
            return parameters;
        }
    }
    
    public class AddEnergyMailboxAdminMessage : MailboxAdminMessage
    {
        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);

            // Energy has no per-message type, so the reward id is simply the enum name "Energy".
            Rewards = CreateReward(RewardType.Energy, RewardType.Energy.ToString(), State.Amount);
            var textMeshProConstants = TextMeshProConstants.Energy;

            LetterMessageText = GetTextWithItem("message.admin.{0}.text",
                textMeshProConstants.ToColourisedString(State.Amount),
                textMeshProConstants.ToFormattedString(string.Empty));

            ConfirmButtonText = GetTextWithItem("message.admin.{0}.button", State.Amount,
                textMeshProConstants.ToFormattedString(string.Empty));
        }
        
        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("id", Id);
            parameters.SafeAdd("reward",RewardType.Energy.ToString());
            parameters.SafeAdd("amount",State.Amount);
            return parameters;
        }
    }

    public class AddIsoItemMailboxAdminMessage : MailboxAdminMessage
    {
        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);
            // The reward id comes from State.IsoItemId.
            Rewards = CreateReward(RewardType.Iso, State.IsoItemId, State.Amount);

            // This reads SingleReward after Rewards has been assigned on the line above, so the
            // two lines must stay in this order.
            var isoItemName = LocalisationService.GetIsoItemName(SingleReward.Id);

            var textMeshProConstants = TextMeshProConstants.Flowers;
            // Both the amount and the localised item name are colourised with the Flowers style,
            // because there is no separate icon argument here.
            LetterMessageText = GetTextWithItem("message.admin.{0}.text",
                textMeshProConstants.ToColourisedString(State.Amount),
                textMeshProConstants.ToColourisedString(isoItemName));

            // The button key is built from the lowercased State.Name, and no amount is filled in.
            ConfirmButtonText = LocalisationService.GetText(
                $"message.admin.{State.Name.ToLower()}.button");
        }
        
        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("id", Id);
            parameters.SafeAdd("reward", RewardType.Iso.ToString());
            // The tracked amount is the constant 1, whatever State.Amount holds.
            parameters.SafeAdd("amount",1);
            return parameters;
        }
    }

    public class AddStarboostMailboxAdminMessage : MailboxAdminMessage
    {
        public override void Init(MailboxMessageState messageState, MailboxMessageConfig config)
        {
            base.Init(messageState, config);

            // A star boost is granted as a Consumable reward whose id is BoostConstants.StarBoost.
            Rewards = CreateReward(RewardType.Consumable, BoostConstants.StarBoost, State.Amount);

            var textMeshProConstants = TextMeshProConstants.StarBoost;
            LetterMessageText = GetTextWithItem("message.admin.{0}.text",
                textMeshProConstants.ToColourisedString(State.Amount),
                textMeshProConstants.ToFormattedString(string.Empty));

            ConfirmButtonText = GetTextWithItem("message.admin.{0}.button", State.Amount,
                textMeshProConstants.ToFormattedString(string.Empty));
        }

        public override Dictionary<string, object> DefaultTrackingParameters()
        {
            var parameters = new Dictionary<string, object>();
            parameters.SafeAdd("id", Id);
            parameters.SafeAdd("reward", BoostConstants.StarBoost);
            parameters.SafeAdd("amount",State.Amount);
            return parameters;
        }
    }
}
