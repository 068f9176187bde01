using UnityEngine;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
	/// <summary>
	/// Scene references of the island's tooltip layer: the view templates the tooltips are made
	/// from and the container they are parented into.
	/// </summary>
	public class IslandTooltipsRoot : SceneRoot<IslandTooltipsRoot, IslandTooltipsController>
	{
		public FloatingTooltipView FloatingTooltipView;
		public TimerTooltipView TimerTooltipView;
		public CoinTooltipView CoinTooltipView;
		public UpgradeAvailableTooltipView UpgradeAvailableTooltipView;
		public StorageTooltipView StorageTooltipView;
		public VisitFriendsBoatTooltipView VisitFriendsBoatTooltipView;
		public DailyLoginBonusTooltipView DailyLoginBonusTooltipView;
		public MailboxTooltipView MailboxTooltipView;
		public AviaryTooltipView AviaryTooltipView;
		public LandmarkEnergyTooltipView LandmarkEnergyTooltipView;
		public AlsanorNetworkTooltipView AlsanorNetworkTooltipView;
		public Transform TooltipsContainer;
	}
}
