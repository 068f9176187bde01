/*
 * Command that snaps an item's view onto the grid and records the resulting cell as the item's
 * origin.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Island;

namespace Alsanor.Adv5.Tools.Commands
{
	public class UpdateIsoItemPosition : ICommand
	{
		readonly IsoItemController selectedItem;

		public UpdateIsoItemPosition (IsoItemController controller)
		{
			this.selectedItem = controller;
		}

		public void Execute ()
		{
			var position = Grid.WorldToGridPosition((UnityEngine.Vector2) selectedItem.view.transform.position);
			// Adjusts the cell using the item's IsoSize before the view is moved.
			var gridPosition = Grid.CenteredGridPosition(position, selectedItem.IsoSize);
			selectedItem.view.transform.position = Grid.GridToWorldPosition(gridPosition);
			selectedItem.IsoOrigin = gridPosition;
		}
	}
}
