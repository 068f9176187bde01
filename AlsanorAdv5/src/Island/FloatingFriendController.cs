/*
 * Shows a player avatar that rises from a world position over the UI and then fades out. Init must
 * run first to supply the prefab, the parent container and both cameras. Spawn waits half a second
 * through the coroutine helper and then calls SpawnAndAnimate. That method builds a wrapper that
 * tracks the world point, places a copy of the prefab inside it, and plays a tween sequence that
 * destroys the wrapper when it finishes.
 */
using DG.Tweening;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;

namespace Alsanor.Adv5.Island
{
    public class FloatingFriendController : FloatingBaseController
    {
        private PlayerProfileAvatarView viewPrefab;
        private Transform container;

        private Camera isoCamera;
        private Camera uiCamera;

        public void Init(PlayerProfileAvatarView viewPrefab, RectTransform container,
            Camera isoCamera, Camera uiCamera )
        {
            this.viewPrefab = viewPrefab;
            this.container = container;
            this.isoCamera = isoCamera;
            this.uiCamera = uiCamera;
        }
        
        public void Spawn(Vector3 worldPos, ISocialUser user, SocialUserSprite userSprite)
        {
            Coroutines.Coroutines
                .ContinueWith(Coroutines.Coroutines.Yield(AwaitConstants.WaitHalfSecond), () => { SpawnAndAnimate(worldPos, user, userSprite); })
                .StartAndCatch();
        }
        
        private void SpawnAndAnimate(Vector3 worldPos, ISocialUser user, SocialUserSprite userSprite)
        {
            // Before Init the prefab is null, so a spawn shows nothing.
            if(viewPrefab != null)
            {
                var wrapper = new GameObject("floating friend", typeof(RectTransform));
                wrapper.transform.SetParent(container, false);
                wrapper.transform.position = worldPos;
                wrapper.transform.SetLocalZValueToZero();
                var followWorldPosition = wrapper.AddComponent<UIFollowWorldPosition>();
                followWorldPosition.UICamera = uiCamera;
                followWorldPosition.WorldCamera = isoCamera;
                followWorldPosition.WorldPosition = worldPos;
                var wrapperFaderGroup = wrapper.gameObject.AddComponent<CanvasGroup>();
                // The wrapper starts fully transparent so that the first tween can fade it in.
                wrapperFaderGroup.alpha = 0f;

                var view = Object.Instantiate(viewPrefab);
                view.gameObject.SetActive(true);
                // Passing false keeps the prefab's local layout relative to the wrapper.
                view.transform.SetParent(wrapper.transform, false);
                view.SetupImage(user, userSprite);
                view.transform.SetLocalZValueToZero();

                // The 0.2 s fade-in runs together with the 1.6 s rise of 150 units. The appended
                // 0.3 s fade-out starts after the longer of the two, at 1.6 s, so the whole
                // sequence ends at 1.9 s.
                var sequence = DOTween.Sequence();
                sequence.Append(wrapperFaderGroup.DOFade(1, 0.2f));
                sequence.Join(view.transform
                    .DOLocalMoveY(150f, 1.6f)
                    .SetEase(Ease.OutSine));
                sequence.Append(wrapperFaderGroup.DOFade(0, 0.3f));
                // Destroying the wrapper also removes the avatar view parented under it.
                sequence.OnComplete(() => Object.Destroy(wrapper)); 
            }
        }
    }
}
