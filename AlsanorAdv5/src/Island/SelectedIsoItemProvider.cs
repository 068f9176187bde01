/*
 * Holds a shared IsoItemState that CollectCoinsFromTouched compares touched items against.
 */
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
	public class SelectedIsoItemProvider
	{
		public IsoItemState SelectedIsoItem;
	}
}
