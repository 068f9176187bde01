/*
 * Adventure version of the tap-on-hint gesture command. It points the gesture at the adventure
 * UI's hint button and sorts it one above the adventure UI canvas.
 */
using UnityEngine;
using Alsanor.Adv5.Adventure;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial
{
    public class StartAdventureHintTutorialCommand : ShowTapGestureOnHintCommand
    {
        [Inject]
        public AdventureUIController AdventureUIController { private get; set; }

        protected override int GetSortingOrder()
        {
            // One above the UI canvas order so the gesture draws on top of the HUD.
            return AdventureUIController.SceneRoot.Canvas.sortingOrder + 1;
        }

        protected override Vector3 GetHintButtonPosition()
        {
            return AdventureUIController.SceneRoot.HintButtonView.HintButton.transform.position;
        }
    }
}
