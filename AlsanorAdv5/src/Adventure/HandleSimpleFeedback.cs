/*
 * Responds to a tap whose AdventureSceneItem parent the scene controller accepts as a feedback
 * item, by running that item's simple feedback lines with null passed to ExecuteLines.
 */
using UnityEngine;
using Alsanor.Adv5.Core;


namespace Alsanor.Adv5.Adventure
{
    class HandleSimpleFeedback : IHandlePointerClick
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public bool DoesRespond(Transform item, int itemsCount)
        {
            AdventureSceneItem sceneItem = item.GetComponentInParent<AdventureSceneItem>();
            return AdventureSceneController.IsValidFeedbackItem(sceneItem);

        }

        public void Respond(Transform item)
        {
            // The item is looked up again here, because DoesRespond keeps nothing between the two
            // calls.
            SimpleFeedbackComponent feedback = AdventureSceneController.GetFeedbackComponent(item.GetComponentInParent<AdventureSceneItem>());
            feedback.ExecuteLines(null);
        }
    }
}
