/*
 * Places a static item at its grid origin on setup and logs its old and new grid positions;
 * sorting, selection and disposal do nothing.
 */
using UnityEngine;
using NLog;
using Log = NLog.Log;

namespace Alsanor.Adv5.Island
{
    public class StaticItemViewController : IsoItemViewController
    {
        private readonly Log Log = Log.Logger<StaticItemViewController>();
        
        protected override void Setup() {
            View.gameObject.SetActive(true);

            // The log runs before the move, so the first position is where the view stood in the
            // scene.
            Log.Info($"Move static item '{IsoItem.Config.Id}' from {Grid.WorldToGridPosition(View.transform.position)} to {IsoItem.Origin}");

            View.transform.position = Grid.GridToWorldPosition(IsoItem.Origin);
        }
        
        public override void SetSortingZPosition(int sortingOrder) { }

        public override void Select(bool animate = true) { }

        public override void Deselect(bool animate = true) { }
        
        public override void Dispose() { }
    }
}
