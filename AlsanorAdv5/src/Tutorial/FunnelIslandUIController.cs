/*
 * Switches tutorial highlights on the island UI's shop and play buttons. Highlighting fires the
 * glow animator's display trigger, sets its highlighted bool and adds a sprite highlight to a
 * target object. FadeOutShopButton clears the bool and removes the sprite highlight from the same
 * shop icon object that HighlightShopButton used.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Tutorial {
    public class FunnelIslandUIController : SceneController<FunnelIslandUIController, FunnelIslandUIRoot>
    {
        readonly int ButtonHighlightedParameter = Animator.StringToHash("highlighted");
        readonly int ButtonHighlightDisplay = Animator.StringToHash("display");
        
        public void HighlightShopButton()
        {
            SceneRoot.ShopButtonGlowAnimator.SetTrigger(ButtonHighlightDisplay);
            SceneRoot.ShopButtonGlowAnimator.SetBool(ButtonHighlightedParameter, true);
            SpriteEffectFactory.AddButtonHighlight(SceneRoot.ShopButtonIcon.gameObject);
        }

        public void FadeOutShopButton() 
        {
            SceneRoot.ShopButtonGlowAnimator.SetBool(ButtonHighlightedParameter, false);
            SpriteEffectFactory.RemoveButtonHighlight(SceneRoot.ShopButtonIcon.gameObject);
        }

        public void HighlightPlayButton()
        {
            SceneRoot.PlayButtonGlowAnimator.SetTrigger(ButtonHighlightDisplay);
            SceneRoot.PlayButtonGlowAnimator.SetBool(ButtonHighlightedParameter, true);
            // The sprite highlight goes on the play button animator's object rather than on an
            // icon image.
            SpriteEffectFactory.AddButtonHighlight(SceneRoot.PlayButtonAnimator.gameObject);
        }
    }
}
