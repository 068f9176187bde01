/*
 * Adapts the shared hint behaviour to this mode: a hint pans the split-screen camera to the hinted
 * item's world position, and the hint button runs ShowHintCommand.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.SpotTheDifference
{
    public class SpotTheDifferenceHintController : HintController
    {
        [Inject]
        public SpotTheDifferenceSceneGestureController SpotTheDifferenceSceneGestureController { get; set; }

        protected override void DisplayHintAtItem(SceneItem itemToHint)
        {
            SpotTheDifferenceSceneGestureController.PanTo(itemToHint.Item.transform.position);
        }
        protected override void OnHintButton()
        {
            InjectionService.Inject<ShowHintCommand>(new ShowHintCommand()).Execute();
        }
    }
}
