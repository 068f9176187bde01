/*
 * Manages the per-island description panels on the island map. Show instantiates a description for
 * each IslandId that has a mini-island view controller, keeps them in a list for iteration and a
 * dictionary for lookup, and shows those on unlocked islands. Other public methods change which
 * description is emphasized. Each LateUpdate repositions the descriptions using the map's
 * normalized zoom. Hide fades them out, waits half a second, disposes them and deactivates the
 * root. Init subscribes the update and wires the close button, which runs a command to leave the
 * map toward the current island's default camera position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Alsanor.Adv5.Island;
using Alsanor.Coroutines;
using System;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Object = UnityEngine.Object;
using static Alsanor.Coroutines.Coroutines;

namespace Alsanor.Adv5.IslandMap
{
    public class IslandMapUIController : Core.SceneController<IslandMapUIController, IslandMapUIRoot>
    {
        [Inject]
        public MiniIslandControllerService MiniIslandControllerService { private get; set; }

        [Inject]
        public IslandStateService IslandStateService { private get; set; }

        [Inject]
        public IslandMapInteractionService IslandMapInteractionService { private get; set; }

        [Inject]
        public IslandMapZoomController IslandMapZoomController { private get; set; }

        /// <summary>
        /// The description that is currently emphasized, or null.
        /// </summary>
        private IslandDescriptionController currentDescription;
        /// <summary>
        /// Holds the same controllers as descriptionControllersDict; AddDescriptionController and
        /// ClearDescriptionControllers keep the two in step.
        /// </summary>
        private readonly List<IslandDescriptionController> descriptionControllersList =
            new List<IslandDescriptionController>();
        private readonly Dictionary<IslandId, IslandDescriptionController> descriptionControllersDict =
            new Dictionary<IslandId, IslandDescriptionController>();

        public override IEnumerator Init()
        {
            // The listeners are attached only after the base initialization routine has run.
            return base.Init()
                .ContinueWith(() => AddUpdateListener())
                .ContinueWith(() => AddButtonListener());
        }

        public void Show()
        {
            var current = IslandMapInteractionService.GetSelected();
            // GetValueOrDefault returns null when the selected island has no description.
            currentDescription = current.HasValue ?
                descriptionControllersDict.GetValueOrDefault(current.Value) :
                null;

            SceneRoot.gameObject.SetActive(true);
            CreateIslandDescriptions();
            ShowUncoveredIslandDescriptions();
        }

        public void ShowEmphasizedIslandDescription(IslandId island)
        {
            // Every other description is hidden. If the island has no description, all of them are
            // hidden and currentDescription becomes null.
            var current = descriptionControllersDict.GetValueOrDefault(island);
            foreach (var description in descriptionControllersList)
            {
                if (description != current)
                {
                    description.Hide();
                }
            }
            if (current != null)
            {
                current.Show(true);
            }
            currentDescription = current;
        }

        public IEnumerator Hide()
        {
            // Only descriptions on unlocked islands get a Hide call; after half a second, all
            // descriptions are disposed.
            foreach (var entry in descriptionControllersDict)
            {
                if (!IslandStateService.IsLocked(entry.Key))
                {
                    entry.Value.Hide();
                }
            }
            return Yield(AwaitConstants.WaitHalfSecond)
              .ContinueWith(() =>
              {
                  DestroyIslandDescriptions();
                  SceneRoot.gameObject.SetActive(false);
              });
        }

        public override void Dispose()
        {
            RemoveUpdateListener();
            // Clears both collections without disposing the controllers; only
            // DestroyIslandDescriptions disposes them.
            ClearDescriptionControllers();
            base.Dispose();
        }

        public void ShowLoadingSpinner()
        {
            // The close button stays hidden after HideLoadingSpinner until AddButtonListener
            // reactivates it on the next Init.
            SceneRoot.CloseButton.gameObject.SetActive(false);
            SceneRoot.LoadingSpinner.SetActive(true);
        }

        public void HideLoadingSpinner()
        {
            SceneRoot.LoadingSpinner.SetActive(false);
        }

        public void DeEmphasizeCurrentDescription()
        {
            // Every other description goes back to Show(false); then the emphasized one is
            // de-emphasized and forgotten.
            foreach (var description in descriptionControllersList)
            {
                if (description != currentDescription)
                {
                    description.Show(false);
                }
            }
            if (currentDescription != null)
            {
                currentDescription.DeEmphasize();
                currentDescription = null;
            }
        }

        private void ShowUncoveredIslandDescriptions()
        {
            foreach (var entry in descriptionControllersDict)
            {
                if (IslandStateService.IsLocked(entry.Key))
                {
                    continue;
                }
                entry.Value.Show(false);
            }
        }

        private void CreateIslandDescriptions()
        {
            // Enum.GetValues lists every IslandId value, and CreateIslandDescription skips any
            // island without a mini-island controller.
            foreach (var island in (IslandId[])Enum.GetValues(typeof(IslandId)))
            {
                CreateIslandDescription(island);
            }
        }

        private void CreateIslandDescription(IslandId island)
        {
            var miniIslandController = MiniIslandControllerService
                .GetViewController(island);
            if (miniIslandController == null) { return; }
            var descriptionPos = miniIslandController.GetDescriptionPosition();
            // Every island except Island_1 gets isLeft set to true.
            var isLeft = island != IslandId.Island_1;
            var descriptionOffset = new IslandMapOffset(island, descriptionPos);
            var descriptionView = Object.Instantiate(
                 SceneRoot.IslandDescriptionPrefab,
                 SceneRoot.IslandDescriptionsParent
            );
            var descriptionController = InjectionService.Inject(
                new IslandDescriptionController(descriptionView, descriptionOffset, isLeft)
            );
            descriptionController.Init();
            AddDescriptionController(island, descriptionController);
        }

        private void AddDescriptionController(
            IslandId island,
            IslandDescriptionController descriptionController
        )
        {
            descriptionControllersList
                 .Add(descriptionController);
            // Dictionary.Add throws on a duplicate island, so the collections must be cleared, as
            // Hide does, before descriptions are created again.
            descriptionControllersDict
                .Add(island, descriptionController);
        }

        private void ClearDescriptionControllers()
        {
            descriptionControllersList.Clear();
            descriptionControllersDict.Clear();
        }

        private void DestroyIslandDescriptions()
        {
            foreach (var controller in descriptionControllersList)
            {
                controller.Dispose();
            }
            ClearDescriptionControllers();
        }

        private void AddUpdateListener()
        {
            if (SceneRoot != null)
            {
                SceneRoot.LateUpdateAction += OnLateUpdate;
            }
        }

        private void RemoveUpdateListener()
        {
            if (SceneRoot != null)
            {
                SceneRoot.LateUpdateAction -= OnLateUpdate;
            }
        }

        private void AddButtonListener()
        {
            SceneRoot.CloseButton.gameObject.SetActive(true);
            // Clearing first stops repeated Init calls from stacking OnCloseButton handlers.
            SceneRoot.CloseButton.RemoveAllButtonListeners();
            SceneRoot.CloseButton.onClick.AddListener(OnCloseButton);
        }

        private void OnLateUpdate()
        {
            foreach (var controller in descriptionControllersList)
            {
                // The normalized zoom is read for each description every frame and passed in for
                // its positioning.
                controller.UpdatePosition(IslandMapZoomController.GetNormalizedZoomValue());
            }
        }

        private void OnCloseButton()
        {
            // Listeners are removed first, so further clicks cannot execute a second close
            // command.
            SceneRoot.CloseButton.RemoveAllButtonListeners();
            var island = IslandStateService.State.CurrentIsland;
            // The target is the current island at the default camera position that
            // MiniIslandControllerService gives for it.
            var target = new IslandPosition(island, MiniIslandControllerService.GetDefaultIslandCameraPosition(island));
            InjectionService.Inject(new CloseIslandMapCommand(target))
                .Execute();
        }
    }
}
