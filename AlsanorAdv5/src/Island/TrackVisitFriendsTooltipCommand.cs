/*
 * Records a ui_usage event when the visit-friends boat is tapped, tagged with the tooltip the
 * state service reports at that moment. The tooltip is read inside Execute, so the event reflects
 * the state at tracking time.
 */
using System.Collections.Generic;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Core;
using static Alsanor.Adv5.Services.VisitFriendsStateService;

namespace Alsanor.Adv5.Island
{
	public class TrackVisitFriendsTooltipCommand : ICommand
	{
		public TrackVisitFriendsTooltipCommand() { }

		[Inject]
		public VisitFriendsStateService VisitFriendsStateService { private get; set; }
		[Inject]
		public ITrackingService TrackingService { private get; set; }

		public void Execute()
		{
			Tooltip tooltip = VisitFriendsStateService.GetTooltip();
			Dictionary<string, object> payload = new Dictionary<string, object>()
			{
				{"feature", "visit_friends"},
				{"user_action", "open"},
				{"source", "tap_boat"},
				{"stype", GetTooltipTrackingValue(tooltip)}
			};

			TrackingService.Track("ui_usage", payload);
		}

		private string GetTooltipTrackingValue(Tooltip tooltip)
		{
			// Four tooltip values map to fixed tracking strings, and any other value reports
			// no_tt.
			switch (tooltip)
			{
				case Tooltip.SeasonalShrub:
					return "tt_new_seasonal";
				case Tooltip.ShrubGifted:
					return "tt_shrub_received";
				case Tooltip.ShopReplenished:
					return "tt_shrubs_recharged";
				case Tooltip.ShrubAvailable:
					return "tt_shrubs_available";
				default:
					return "no_tt";			
			}
		}
	}
}
