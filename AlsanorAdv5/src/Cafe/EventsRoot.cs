/*
 * Scene root for the cafe events popup, paired with its controller.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{    
    public class EventsRoot : PopupSceneRoot<EventsRoot, EventsController>
    {
        
    }
}
