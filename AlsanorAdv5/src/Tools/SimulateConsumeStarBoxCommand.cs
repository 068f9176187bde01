/*
 * Runs the star box consume command without side steps: Track, TrackIncome and ConsumeBoxes are
 * overridden with empty bodies. Every card config with an Iso reward is given one fixed id.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using static Alsanor.Adv5.Island.ConsumeStarBoxCommand;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Tools
{
	public class SimulateConsumeStarBoxCommand : ConsumeStarBoxCommand
	{
		public SimulateConsumeStarBoxCommand(BoxType boxType) : base(boxType)
		{
		}

		protected override void Track(BoxOutcome outcome, string boxId)
		{
		}

		protected override void TrackIncome(RewardController[] rewards, StarBoxCard[] cards, string boxId)
		{
		}

		protected override void ConsumeBoxes(BoxType type, StarBoxCard[] cards)
		{
		}

		protected override void AssignIsoItems(List<StarBoxCardConfig> cardConfigs)
		{
			foreach (var cardConfig in cardConfigs)
			{
				if (cardConfig.Reward.Type == RewardType.Iso)
				{
					// This writes to the config object itself, so the list the caller passed in
					// sees the new id.
					cardConfig.Reward.Id = "450";
				}
			}
		}
	}
}
