using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
	/// <summary>
	/// Scene controller for the energy discount tutorial's window.
	/// </summary>
	public class FunnelEnergyDiscountController : SceneController<FunnelEnergyDiscountController, FunnelEnergyDiscountRoot>
	{
	}
}
