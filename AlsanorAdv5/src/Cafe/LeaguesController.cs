/*
 * Controller for the cafe leagues popup; closing it runs no extra action.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class LeaguesController : CafeSubSceneController<LeaguesController, LeaguesRoot>
    {
        protected override void OnCloseAction()
        {
            
        }
    }
}
