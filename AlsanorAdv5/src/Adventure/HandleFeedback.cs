/*
 * Click handler that responds when the clicked transform or one of its parents is an
 * AdventureSceneItem the scene controller accepts as a feedback item.
 */
using UnityEngine;

namespace Alsanor.Adv5.Adventure
{
    class HandleFeedback : IHandlePointerClick
    {
        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        public bool DoesRespond(Transform item, int itemsCount)
        {
            var sceneItem = item.GetComponentInParent<AdventureSceneItem>();
            return AdventureSceneController.IsValidFeedbackItem(sceneItem);
        }

        public void Respond(Transform item)
        {
            var feedbackComponent = AdventureSceneController.GetFeedbackComponent(item.GetComponentInParent<AdventureSceneItem>());
            // No pickup is passed, so the condition without a Pickup is used.
            feedbackComponent.ExecuteLines();
        }
    }
}
