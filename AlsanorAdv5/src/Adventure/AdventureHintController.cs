using UnityEngine;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The hint button of an adventure scene: the items that EnableHintCommand named point the
    /// way; a press shows a hint at the first live one (ShowHintsCommand), and the button cools
    /// down before it is ready again.
    /// </summary>
    public class AdventureHintController : HintController
    {
        public void DisplayHints(Vector3 hintStartPosition)
        {
            DisplayHint(hintStartPosition);
        }

        protected override void OnHintButton()
        {
            InjectionService.Inject(new ShowHintsCommand()).Execute();
            if (CanCoolDown())
            {
                Cooldown();
            }
        }
    }
}
