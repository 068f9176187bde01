/*
 * Scene root for the cafe leagues popup, paired with its controller.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Cafe
{    
    public class LeaguesRoot : PopupSceneRoot<LeaguesRoot, LeaguesController>
    {
        
    }
}
