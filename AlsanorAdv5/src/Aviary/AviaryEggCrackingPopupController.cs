/*
 * Runs the popup in which an egg cracks open and the player names the newly hatched bird. Init
 * fills in the texts, the images and a random default name. It also starts a wait that resets the
 * animator speed once the egg_start state finishes, then fades in, hooks up the UI and blocks on
 * waitForCompletion. Taps on the egg raise the animator speed, and every edit of the name is
 * filtered for unsupported characters and checked against a banned-word list that turns the Next
 * button on or off. Pressing Next removes the listeners, fades out, saves the trimmed name, sends
 * tracking and completes the wait so Init's coroutine can end.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Hud;
using Alsanor.Adv5.PlayerProfiles;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Aviary
{
    public class AviaryEggCrackingPopupController : SceneController<AviaryEggCrackingPopupController, AviaryEggCrackingPopupRoot>
    {
        [Inject]
        public AviaryStateService AviaryStateService { private get; set; }

        [Inject]
        public AviaryIconDownloader AviaryIconDownloader { private get; set; }

        [Inject]
        public HudController HudController { private get; set; }

        [Inject]
        public IGameStateService GameStateService { private get; set; }

        /// <summary>
        /// Only Finish completes this; Init's returned coroutine awaits it, so the popup's Init
        /// does not finish until the player confirms a name.
        /// </summary>
        private WaitForCompletion waitForCompletion;

        /// <summary>
        /// Pending wait on the egg_start animator state, held so Dispose can dispose it.
        /// </summary>
        private Future<float> waitForAnimationStateFinished;

        private ProfanityFilter profanityFilter;

        private UnsupportedCharacterFilter unsupportedCharacterFilter;

        /// <summary>
        /// Animator state whose completion resets the speed that OnNext raises.
        /// </summary>
        private readonly string EggStartState = "egg_start";

        /// <summary>
        /// Localisation key format for the default names; GetRandomBirdName fills {0} with a random
        /// index.
        /// </summary>
        private readonly string PreDefinedBirdNamePattern = "popup.aviary.bird.name.{0}";

        public override IEnumerator Init()
        {
            // The bird to hatch is read from the aviary state, not passed in; it selects the egg
            // name key and both sprites below.
            int birdType = AviaryStateService.GetBird();
            SceneRoot.gameObject.SetActive(true);
            waitForCompletion = new WaitForCompletion();
            // Both filters are built from text assets on the scene root before any listener that
            // uses them is added.
            profanityFilter = new ProfanityFilter(SceneRoot.BannedWords.text);
            unsupportedCharacterFilter = new UnsupportedCharacterFilter(SceneRoot.SupportedCharacters.text);

            SceneRoot.NextButton.text = LocalisationService.GetText("popup.aviary.name.button");
            SceneRoot.NameInvalidText.text = LocalisationService.GetText("profile.naming.reject");
            SceneRoot.NameInvalidText.gameObject.SetActive(false);
            // The character limit is set before the default name is written into the field.
            SceneRoot.NameInputField.characterLimit = AviaryConstants.MaxCharCountBirdName;
            SceneRoot.NameInputField.text = GetRandomBirdName();
            //Tap to continue
            SceneRoot.TapToContinueText.text = LocalisationService.GetText("tutorial.tap_to_continue");
            //Bird name
            SceneRoot.EggNameText.text = LocalisationService.GetText(string.Format(AviaryConstants.EggNameLocaKey, birdType));
            //Icons
            SceneRoot.BirdImage.sprite = AviaryIconDownloader.GetHatchling(AviaryStateService.GetBird());
            // SetNativeSize resizes each Image to its new sprite's pixel size.
            SceneRoot.BirdImage.SetNativeSize();
            SceneRoot.EggImage.sprite = AviaryIconDownloader.GetEgg(AviaryStateService.GetBird());
            SceneRoot.EggImage.SetNativeSize();
            //Hud
            HudController.Hide();

            //Animation
            waitForAnimationStateFinished = SceneRoot.Animator.WaitForStateComplete(EggStartState)
                .ContinueWith(() =>
                    {
                        // Runs once the egg_start state completes. Taps in OnNext may have pushed
                        // the speed above 1 (e.g. three taps give 4), and this puts it back to 1.
                        float normalEggSpeed = 1f;

                        //Reset to default speed, needed after EggSelection
                        SceneRoot.Animator.speed = normalEggSpeed;
                        return normalEggSpeed;
                    }
                ).Start();

            // base.Init, fade-in, listener set-up and the wait run in that order, so no button
            // reacts during the fade-in, and the coroutine stays open until Finish calls Complete.
            return base.Init()
                    .ContinueWith(() => FadeIn())
                    .ContinueWith(() =>
                        {
                            AddListners();
                        }
                    ).ContinueWith(() => waitForCompletion.Await());
        }

        /// <summary>
        /// Draws localised names by random index and retries while the name was used for an earlier
        /// bird. Attempts are capped at PreDefinedBirdNamesAmount, so if every draw hits a used
        /// name the last one is returned anyway; with a cap of 10, the tenth draw is kept whatever
        /// it is.
        /// </summary>
        private string GetRandomBirdName()
        {
            string newName;
            var attempts = 0;
            do
            {
                newName = LocalisationService.GetText(string.Format(PreDefinedBirdNamePattern, Core.Random.Next(1, AviaryConstants.PreDefinedBirdNamesAmount)));
                attempts++;
            }
            while (AviaryStateService.BirdNameWasUsedBefore(newName) && attempts < AviaryConstants.PreDefinedBirdNamesAmount);
            return newName;
        }

        private void AddListners()
        {
            SceneRoot.NextButton.onClick.AddListener(Finish);
            SceneRoot.EggStepButton.onClick.AddListener(OnNext);

            SceneRoot.NameInputField.onValueChanged.AddListener(InputValueChanged);
            SceneRoot.NameInputField.onSelect.AddListener(InputFieldSelected);
            SceneRoot.NameInputField.onDeselect.AddListener(InputFieldDeselected);
            SceneRoot.ChangeNameButton.onClick.AddListener(SelectInputField);
        }

        /// <summary>
        /// Clears every listener on the same six events AddListners wires, including any others
        /// registered on them.
        /// </summary>
        private void RemoveListners()
        {
            SceneRoot.NextButton.onClick.RemoveAllListeners();
            SceneRoot.EggStepButton.onClick.RemoveAllListeners();
            SceneRoot.NameInputField.onValueChanged.RemoveAllListeners();
            SceneRoot.NameInputField.onSelect.RemoveAllListeners();
            SceneRoot.NameInputField.onDeselect.RemoveAllListeners();
            SceneRoot.ChangeNameButton.onClick.RemoveAllListeners();
        }

        private void SelectInputField()
        {
            SceneRoot.NameInputField.Select();
        }

        /// <summary>
        /// Runs on each edit. It strips characters outside the supported set and writes the result
        /// back into the field. If the filtered name is banned it disables Next and shows the
        /// reject text; otherwise it re-enables Next.
        /// </summary>
        private void InputValueChanged(string value)
        {
            string newValue = RemoveUnsupportedCharacters(value);
            SceneRoot.NameInputField.text = newValue;
            if (profanityFilter.IsBannedWord(newValue))
            {
                ShowNameBanned();
                return;
            }
            ShowNameOk();
        }

        private void InputFieldSelected(string arg)
        {
            SceneRoot.NameInputField.Select();
        }

        /// <summary>
        /// Trims surrounding whitespace when the field loses focus.
        /// </summary>
        private void InputFieldDeselected(string arg)
        {
            SceneRoot.NameInputField.text = SceneRoot.NameInputField.text.Trim();
        }

        private string RemoveUnsupportedCharacters(string value)
        {
            return unsupportedCharacterFilter.Filter(value);
        }

        private void ShowNameBanned()
        {
            SceneRoot.NextButton.interactable = false;
            SceneRoot.NameInvalidText.gameObject.SetActive(true);
        }

        private void ShowNameOk()
        {
            SceneRoot.NextButton.interactable = true;
            SceneRoot.NameInvalidText.gameObject.SetActive(false);
        }

        /// <summary>
        /// Each tap adds 1 to the animator speed, so the egg animation plays faster with every tap
        /// until the egg_start wait resets it to 1.
        /// </summary>
        private void OnNext()
        {
            //Increase speed after each click by value
            SceneRoot.Animator.speed += 1f;
        }

        /// <summary>
        /// Listeners are removed first so a second press cannot run Finish again. The fade-out runs
        /// without being awaited, and the name is trimmed and stored inside the Save callback.
        /// Completing waitForCompletion lets Init's coroutine end.
        /// </summary>
        private void Finish()
        {
            RemoveListners();
            Coroutines.Coroutines.Start(FadeOut());
            string inputText = SceneRoot.NameInputField.text;
            GameStateService.Save(() =>
            {
                inputText = inputText.TrimStart();
                inputText = inputText.TrimEnd();
                AviaryStateService.AddBirdName(inputText);
            });
            SendTracking(inputText);
            waitForCompletion.Complete();
        }

        private IEnumerator FadeIn()
        {
            // Alpha is zeroed before the root is shown, so the popup starts invisible and then
            // fades to full over 0.2 seconds.
            SceneRoot.RootCanvasGroup.alpha = 0;
            SceneRoot.gameObject.SetActive(true);
            return SceneRoot.RootCanvasGroup.DOFade(1.0f, 0.2f).Await();
        }

        private IEnumerator FadeOut()
        {
            // The root is deactivated only after the 0.2 second fade to zero finishes.
            return SceneRoot.RootCanvasGroup.DOFade(0.0f, 0.2f).Await()
                .ContinueWith(() =>
                {
                    SceneRoot.gameObject.SetActive(false);
                });
        }

        private void SendTracking(string birdName)
        {
            // Payload holds the action name, the bird id from the aviary state and the chosen
            // name, and is sent under the aviary event.
            var payload = new Dictionary<string, object>();
            payload.SafeAdd("user_action", "name_bird");
            payload.SafeAdd("bird_id", AviaryStateService.GetBird());
            payload.SafeAdd("bird_name", birdName);
            this.TrackingService.Track("aviary", payload);
        }

        public override void Dispose()
        {
            // Disposes the pending egg_start wait before the base teardown.
            waitForAnimationStateFinished.SafeDispose();
            base.Dispose();
        }
    }
}
