/*
 * Controller for the cafe events popup; closing it runs no extra action.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class EventsController : CafeSubSceneController<EventsController, EventsRoot>
    {
        protected override void OnCloseAction()
        {
            
        }
    }
}
