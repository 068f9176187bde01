/*
 * Drives the loading screen shown while travelling to a friend's island or back home. Display and
 * DisplayHome fill the headlines, show the scene root and return a coroutine that waits for
 * WaitOneSecond and then yields this controller. SetProgress moves the bar in the meantime. Hide
 * plays the hide animation, waits for WaitOneAndHalfSecond and only then deactivates the root.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using static Alsanor.Adv5.Core.AwaitConstants;

namespace Alsanor.Adv5.Island
{
    public class FriendLoadingController : SceneController<FriendLoadingController, FriendLoadingRoot>
    {
        private static readonly int HIDE_TRIGGER = Animator.StringToHash("hide");
        
        /// <summary>
        /// Set by Display and read later by GetFriendName when the friend headline is built.
        /// </summary>
        private string visitedSocialUserName;

        public bool IsActive()
        {
            return SceneRoot.gameObject.activeSelf;
        }
        
        public IEnumerator<FriendLoadingController> Display(string socialUserName)
        {
            visitedSocialUserName = socialUserName;
            SceneRoot.gameObject.SetActive(true);
            InitLoca();
            
            return Coroutines.Coroutines.Yield(WaitOneSecond)
                .ContinueWith(()=> Coroutines.Coroutines.Yield(this));
        }
        
        public IEnumerator<FriendLoadingController> DisplayHome()
        {
            // Headline1 is cleared so no friend headline lingers; Tipp is not touched here and
            // keeps whatever text it last had.
            InitLocaHome();
            SceneRoot.gameObject.SetActive(true);
            
            return Coroutines.Coroutines.Yield(WaitOneSecond)   
                .ContinueWith(()=> Coroutines.Coroutines.Yield(this));
        }

        public void SetProgress(float progress)
        {
            SceneRoot.ProgressBar.fillAmount = progress;
        }

        private void InitLocaHome()
        {
            SceneRoot.Headline1.text = string.Empty;
            SceneRoot.Headline2.text = LocalisationService.GetText("visit_friends.loading.travel_home");
        }

        private void InitLoca()
        {
            SceneRoot.Headline1.text = LocalisationService.GetText("visit_friends.loading.travel_friend");
            SceneRoot.Headline2.text = GetFriendName();

            // A result of 1 from Next(2) picks the first tip, and any other result picks the
            // second.
            if (Core.Random.Next(2) == 1)
            {
                SceneRoot.Tipp.text = LocalisationService.GetText("visit_friends.loading.tip1");
            }
            else
            {
                SceneRoot.Tipp.text = LocalisationService.GetText("visit_friends.loading.tip2");
            }
        }
        
        private string GetFriendName() 
        {
            // A null or empty name falls back to the unknown-friend text; otherwise the name is
            // passed under the key friendname. Either text is then upper-cased through the
            // LocalisationService.
            var headline2 = visitedSocialUserName.IsNullOrEmpty()
                ? LocalisationService.GetText("visit_friends.loading.travel_friendname_unknown")
                : LocalisationService.GetText("visit_friends.loading.travel_friendname", "friendname", visitedSocialUserName);
            return LocalisationService.ToUpper(headline2);
        }

        public IEnumerator Hide()
        {
            // The root stays active until the wait ends, so the hide animation can play out before
            // the screen disappears.
            SceneRoot.ScreenAnimator.SetTrigger(HIDE_TRIGGER);
            return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Yield(WaitOneAndHalfSecond), () =>
                SceneRoot.gameObject.SetActive(false));
        }
    }
}
