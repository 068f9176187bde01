/*
 * Runs a club change from the profile screen. Input is disabled and an optional confirmation popup
 * is shown. If confirmed, the change runs, and its result shows an error, closes all club screens
 * or refreshes the profile. Subclasses override UpdateClub and, when needed, RequiresConfirmation
 * and the three popup texts. Input is turned back on at the end, whether or not the change went
 * ahead.
 */
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;
using Alsanor.Clubs;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class UpdateClubProfileCommand : ICommandAsync
    {
        protected readonly string clubId;
        /// <summary>
        /// When true, a successful change closes all club screens instead of refreshing the
        /// profile.
        /// </summary>
        private readonly bool closePopup;

        protected UpdateClubProfileCommand(string clubId, bool closePopup)
        {
            this.clubId = clubId;
            this.closePopup = closePopup;
        }

        [Inject]
        public ClubProfileController ClubProfileController { private get; set; }
        [Inject]
        public InjectionService InjectionService { private get; set; }
        [Inject]
        public PopupLoader PopupLoader { private get; set; }
        [Inject]
        public LocalisationService LocalisationService { protected get; set; }

        /// <summary>
        /// By default there is no confirmation and the texts are empty, so the popup is skipped.
        /// </summary>
        protected virtual bool RequiresConfirmation { get { return false; } }
        protected virtual string ConfirmationTitleText { get { return string.Empty; } }
        protected virtual string ConfirmationBodyText { get { return string.Empty; } }
        protected virtual string ConfirmationButtonText { get { return string.Empty; } }

        public IEnumerator Execute()
        {
            // The calls nest from the inside out: disable input, ask for confirmation, update,
            // then re-enable input as the last step.
            return Coroutines.Coroutines.ContinueWith
                (Coroutines.Coroutines.ContinueWith
                    (Coroutines.Coroutines.ContinueWith
                        (ClubProfileController.SetInputActive(false), () => CheckForConfirmationIfNeeded())
                    , HandleConfirmationAndUpdate),
                    () => ClubProfileController.SetInputActive(true));
        }

        /// <summary>
        /// The base version does nothing and reports Success, so the flow goes straight to the
        /// profile refresh.
        /// </summary>
        protected virtual IEnumerator<ClubResponseResult> UpdateClub() { return Coroutines.Coroutines.Yield(ClubResponseResult.Success); }

        private IEnumerator<bool> CheckForConfirmationIfNeeded()
        {
            return !RequiresConfirmation ? Coroutines.Coroutines.Yield(true) : DisplayConfirmationPopupAndHandleResult();
        }

        private IEnumerator HandleConfirmationAndUpdate(bool hasConfirmation)
        {
            // A declined confirmation yields an empty coroutine, so neither the update nor the
            // result handling runs. UpdateClub is called only after the empty step finishes.
            return !hasConfirmation ? Coroutines.Coroutines.Empty() : Coroutines.Coroutines.ContinueWith
                (Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Empty(), () => UpdateClub()), HandleClubMembershipUpdateResult);
        }

        private IEnumerator<bool> DisplayConfirmationPopupAndHandleResult()
        {
            // Any button other than Confirm, such as Close, yields false.
            return Coroutines.Coroutines.ContinueWith
                (PopupLoader.ForceLoad<GenericPopupRoot, GenericPopupController>(true),
                 controller => Coroutines.Coroutines.ContinueWith
                     (controller.Display(null, GetConfirmationPopupSettings()),
                      result => result != GenericPopupButtons.Confirm ? Coroutines.Coroutines.Yield(false) : Coroutines.Coroutines.Yield(true)));
        }

        private GenericPopupSettings GetConfirmationPopupSettings()
        {
            return new GenericPopupSettings
            {
                Blur = true,
                ButtonHighlight = true,
                EnabledButtons = GenericPopupButtons.Confirm | GenericPopupButtons.Close,
                ButtonText = ConfirmationButtonText,
                MessageText = ConfirmationBodyText,
                TitleText = ConfirmationTitleText
            };
        }

        private IEnumerator HandleClubMembershipUpdateResult(ClubResponseResult result)
        {
            // A failed result shows its enum name in the error popup, and nothing is closed or
            // refreshed.
            if (result != ClubResponseResult.Success)
            {
                return InjectionService.Inject(new ShowClubErrorMessageCommand(result.ToString())).Execute();
            }

            if (closePopup)
            {
                return Coroutines.Coroutines.ContinueWith(Coroutines.Coroutines.Empty(), () => InjectionService.Inject(new CloseAllClubScreensCommand()).Execute());
            }

            return InjectionService.Inject(new RefreshPlayersClubProfileCommand(clubId)).Execute();
        }
    }
}
