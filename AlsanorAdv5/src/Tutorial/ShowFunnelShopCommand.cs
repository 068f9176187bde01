using System.Collections;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Opens the shop for a tutorial, on the tab of the given item with its card focused, and ends
	/// once the shop is shown, so the tutorial can point at that card. The shop opens in the
	/// middle of the screen, as the tutorial opens it and not a button.
	/// </summary>
	public class ShowFunnelShopCommand : ICommandAsync
	{
		[Inject] public IsoItemConfigService IsoItemConfigService { private get; set; }
		[Inject] public PopupLoader PopupLoader { private get; set; }

		private readonly string isoItemId;

		public ShowFunnelShopCommand(string isoItemId)
		{
			this.isoItemId = isoItemId;
		}

		public IEnumerator Execute()
		{
			OptionalResult<IsoItemConfig> config = IsoItemConfigService.GetConfig(isoItemId);
			IsoItemConfig itemConfig = config.HasValue ? config.Value : null;

			return PopupLoader.Load<ShopPopupRoot, ShopPopupController>(true, controller => controller.Init(null, itemConfig));
		}
	}
}
