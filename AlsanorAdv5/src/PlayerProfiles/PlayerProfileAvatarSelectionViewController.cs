/*
 * Binds one PlayerProfileAvatarSelectionData to a reusable cell view. It sets the background
 * color, starts an asynchronous image download behind a spinner, wires the click handler, and
 * plays the selected or normal animation. Update runs on every rebind, so each step first cancels
 * or removes what a previous binding left behind. Dispose releases the listener and both pending
 * futures.
 */
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.PlayerProfiles
{
    public class PlayerProfileAvatarSelectionViewController: CellViewController<PlayerProfileAvatarSelectionData, PlayerProfileAvatarSelectionView>
    {
        /// <summary>
        /// Trigger hashes are computed once and shared by all cells.
        /// </summary>
        private static readonly int SelectedTrigger = Animator.StringToHash("selected");
        private static readonly int NormalTrigger = Animator.StringToHash("normal");
        
        [Inject]
        public PlayerProfilesConfigService PlayerProfilesConfigService { private get; set; }
        
        [Inject]
        public PlayerProfileAvatarSelectionRootController PlayerProfileAvatarSelectionRootController { private get; set; }
        
        [Inject]
        public InjectionService InjectionService { private get; set; }
        
        /// <summary>
        /// Kept so a rebind or Dispose can cancel a download still running for a previous avatar.
        /// </summary>
        private Alsanor.Coroutines.Future<object> downloadFuture;
        private PlayerProfileAvatarSelectionData data;
        private Alsanor.Coroutines.Future<object> selectionFuture;

        public override void Update(PlayerProfileAvatarSelectionData data, int index)
        {
            this.data = data;
            InitBackgroundColor();
            InitAvatarImage();
            // Removing listeners before adding one stops reused cells from stacking handlers.
            RemoveListener();
            AddListener();
            InitSelectionView();
            
        }

        public override void Dispose()
        {
            RemoveListener();
            downloadFuture.SafeDispose();
            selectionFuture.SafeDispose();
            base.Dispose();
        }
        
        private void InitAvatarImage()
        {
            // Disposing the earlier download first stops a slow earlier avatar from overwriting
            // this cell's new image.
            downloadFuture.SafeDispose();

            View.Image.enabled = false;
            View.Spinner.SetActive(true);
            downloadFuture = InjectionService.Inject(new DownloadAvatarImageCommand(data.AvatarId))
                .Execute()
                .ContinueWith(sprite => {
                    DisplayImage(sprite);
                })
                .StartAndCatch(GameObjectCancelation.CreateCancelationToken(View));
        }
        
        private void DisplayImage(Sprite sprite)
        {
            // Unity's overloaded null check also catches a destroyed view.
            if(View == null)
                return;
            
            View.Spinner.SetActive(false);
            
            // A null sprite, such as from a failed download, leaves the image hidden with the
            // spinner off.
            if (sprite != null)
            {
                View.Image.enabled = true;
                PlayerProfileAvatarUtil.SetAvatarImage(View.Image, sprite);
            }
            else
            {
                View.Image.enabled = false;   
            }
        }
        
        private void InitBackgroundColor()
        {
            View.Background.color = PlayerProfilesConfigService.GetColorForAvatarId(data.AvatarId);
        }

        private void AddListener()
        {
            View.Button.onClick.AddListener(OnButton);
        }

        /// <summary>
        /// Only an unlocked, unselected avatar changes the selection. Clicking the selected one
        /// does nothing, and a locked one only logs an error.
        /// </summary>
        private void OnButton()
        {
            if (data.IsUnlocked)
            {
                if (!data.IsSelected)
                {
                    PlayerProfileAvatarSelectionRootController.UpdateSelectedAvatar(data.AvatarId);
                }
            }
            else
            {
                Debug.LogError("Go to tip shop and unlock it there!");
            }
        }

        private void RemoveListener()
        {
            // This removes every onClick listener on the button, not just OnButton.
            View.Button.onClick.RemoveAllListeners();
        }
        
        private void InitSelectionView()
        {
            selectionFuture.SafeDispose();
            // Waiting until end of frame lets layout and activation settle. Inactive views are
            // skipped, which is why OnEnable runs this again.
            selectionFuture = Coroutines.Coroutines.Yield(AwaitConstants.WaitForEndOfFrame).ContinueWith(() => {
                if(View.gameObject.activeInHierarchy)
                {
                    View.Animator.SetTrigger(data.IsSelected ? SelectedTrigger : NormalTrigger);
                }
            }).Start();
        }

        /// <summary>
        /// Replays the selection animation when a cell that was skipped while inactive becomes
        /// active.
        /// </summary>
        public override void OnEnable()
        {
            InitSelectionView();
        }
    }
}
