/*
 * Builds the display strings and colour for a reward. Iso item rewards and energy refills use the
 * reward's subtitle in place of some texts. Every other text is localised with an icon and an
 * amount. For iso rewards the amount is the Flowers value from the item config, and the icon is
 * always Flowers.
 */
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Shared
{
	public class RewardViewInfo
	{
		private const string DefaultClaimLocaKey = "general.reward.claim";
		private const string IsoClaimLocaKey = "general.reward.claim.iso";
		private const string DescriptionLocaKey = "general.reward.description";

		private readonly RewardController reward;

		public RewardViewInfo(RewardController reward)
		{
			this.reward = reward;
		}

		[Inject]
		public LocalisationService LocalisationService { private get; set; }

		[Inject]
		public IsoItemConfigService IsoItemConfigService { private get; set; }

		public string GetTitleText()
		{
			// Iso rewards show their subtitle as the title.
			return reward.Config.IsRewardIso() ? reward.GetSubtitleText() : reward.GetTitleText();
		}

		public string GetDescriptionText()
		{
			// Energy refills show their subtitle. Every other type gets the localised description
			// built from the amount and icon.
			return reward.Config.Type == RewardType.Energyrefill ? reward.GetSubtitleText() : GetDescriptionText(GetAmount(), GetAmountIcon().ToFormattedString());
		}

		public string GetClaimText()
		{
			var localisationKey = reward.Config.IsRewardIso()
				? IsoClaimLocaKey
				: DefaultClaimLocaKey;

			return LocalisationService.GetText(localisationKey,
				"icon", GetAmountIcon().ToFormattedString(),
				"amount", GetAmount());
		}

		public Color GetColor()
		{
			return GetAmountIcon().color;
		}

		private int GetAmount()
		{
			if (reward.Config.Type == RewardType.Iso)
			{
				var getIsoConfig = IsoItemConfigService.GetConfig(reward.Config.Id);
				// A missing iso config yields 0. Otherwise the amount is the Flowers value of the
				// LevelConfigs entry at index 1, not the reward's own Amount.
				int amount = getIsoConfig.HasNothing ? 0 : getIsoConfig.Value.LevelConfigs[1].Flowers;
				return amount;
			}
			return reward.Config.Amount;
		}

		private TextMeshProConstants GetAmountIcon()
		{
			// The colour from GetColor comes from this icon, so iso rewards always take the
			// Flowers icon's colour.
			return reward.Config.Type == RewardType.Iso ? TextMeshProConstants.Flowers : reward.Config.ToTextMeshProIcon();
		}

		private string GetDescriptionText(int amount, string formattedIcon)
		{
			return LocalisationService.GetText(DescriptionLocaKey, "icon", formattedIcon, "amount", amount);
		}
	}
}
