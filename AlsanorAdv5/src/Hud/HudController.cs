using System;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using DG.Tweening;
using UnityEngine;

namespace Alsanor.Adv5.Hud
{
    /// <summary>
    /// Shows one HUD group at a time (the resource bar of the island, of a popup, ...) and keeps
    /// its counters current. Display switches the group and remembers the one before for
    /// DisplayPrevious; Hide takes the HUD off screen but keeps the group, so Display() brings it
    /// back. The controllers behind the counters live as long as the HUD and are handed the views
    /// of the group shown; every second they check their state for changes.
    /// </summary>
    public class HudController : SceneController<HudController, HudRoot>
    {
        private const float SlideDuration = 0.25f;

        /// <summary>
        /// How far a group slides up out of the screen when it hides.
        /// </summary>
        private const float SlideDistance = 400f;

        [Inject]
        public HudViewControllerService HudViewControllerService { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        private readonly Dictionary<ResourceType, HudViewController> viewControllers = new Dictionary<ResourceType, HudViewController>();
        private readonly Dictionary<HudGroup, Vector2> shownPositions = new Dictionary<HudGroup, Vector2>();

        private HudGroupType displayedType = HudGroupType.None;
        private HudGroupType previousType = HudGroupType.None;
        private bool isHidden;
        private Sequence transition;
        private IDisposable refreshSchedule;

        /// <summary>
        /// The group on screen, None while the HUD is hidden or shows no group.
        /// </summary>
        public HudGroupType CurrentHudType()
        {
            return isHidden ? HudGroupType.None : displayedType;
        }

        public override IEnumerator Init()
        {
            foreach (var group in Groups)
            {
                if (group != null && group.RectTransform != null)
                {
                    shownPositions[group] = group.RectTransform.anchoredPosition;
                }
            }

            // The group left active in the scene is the one shown at first.
            var activeGroup = Array.Find(Groups, group => group != null && group.gameObject.activeSelf);
            displayedType = activeGroup != null ? activeGroup.Type : HudGroupType.None;
            ShowOnly(displayedType);

            CreateViewControllers();
            RegisterViewControllers(displayedType);
            refreshSchedule = Scheduler.ScheduleSecond("hud_refresh_" + SceneRoot.GetInstanceID(), RefreshViewControllers);

            return base.Init();
        }

        /// <summary>
        /// Shows the group of type (None: no group); without a type, shows again the group that
        /// was shown before Hide. The routine ends when the group has slid in.
        /// </summary>
        public Future<object> Display(HudGroupType type = HudGroupType.Undefined)
        {
            if (type == HudGroupType.Undefined)
            {
                type = displayedType;
            }

            var wasVisible = !isHidden && type == displayedType;
            if (type != displayedType)
            {
                previousType = displayedType;
                displayedType = type;
            }

            isHidden = false;
            if (wasVisible)
            {
                return Coroutines.Coroutines.Start(Coroutines.Coroutines.Empty());
            }

            KillTransition();
            ShowOnly(type);
            RegisterViewControllers(type);

            var group = FindGroup(type);
            if (group == null || group.RectTransform == null)
            {
                return Coroutines.Coroutines.Start(Coroutines.Coroutines.Empty());
            }

            var shown = ShownPosition(group);
            group.RectTransform.anchoredPosition = shown + new Vector2(0f, SlideDistance);
            transition = DOTween.Sequence().Append(group.RectTransform.DOAnchorPos(shown, SlideDuration));
            return Coroutines.Coroutines.Start(transition.Await());
        }

        /// <summary>
        /// Shows the group that was shown before the last switch.
        /// </summary>
        public Future<object> DisplayPrevious()
        {
            return Display(previousType);
        }

        /// <summary>
        /// Takes the HUD off screen, sliding it up when animated; the group stays remembered for
        /// Display().
        /// </summary>
        public Future<object> Hide(bool animated = true)
        {
            isHidden = true;
            KillTransition();

            var group = FindGroup(displayedType);
            if (!animated || group == null || !group.gameObject.activeSelf || group.RectTransform == null)
            {
                ShowOnly(HudGroupType.None);
                return Coroutines.Coroutines.Start(Coroutines.Coroutines.Empty());
            }

            transition = DOTween.Sequence()
                .Append(group.RectTransform.DOAnchorPos(ShownPosition(group) + new Vector2(0f, SlideDistance), SlideDuration))
                .OnComplete(() => ShowOnly(HudGroupType.None));
            return Coroutines.Coroutines.Start(transition.Await());
        }

        public override void Dispose()
        {
            if (refreshSchedule != null)
            {
                refreshSchedule.Dispose();
                refreshSchedule = null;
            }

            KillTransition();
            foreach (var pair in viewControllers)
            {
                HudViewControllerService.UnregisterController(pair.Key, pair.Value);
                pair.Value.Dispose();
            }

            viewControllers.Clear();
            base.Dispose();
        }

        private HudGroup[] Groups
        {
            get { return SceneRoot.Groups ?? new HudGroup[0]; }
        }

        private HudGroup FindGroup(HudGroupType type)
        {
            return Array.Find(Groups, group => group != null && group.Type == type);
        }

        /// <summary>
        /// Activates the group of type and deactivates the others; a group that was sliding is put
        /// back where it is shown.
        /// </summary>
        private void ShowOnly(HudGroupType type)
        {
            foreach (var group in Groups)
            {
                if (group == null)
                {
                    continue;
                }

                if (group.RectTransform != null && shownPositions.ContainsKey(group))
                {
                    group.RectTransform.anchoredPosition = shownPositions[group];
                }

                group.gameObject.SetActive(group.Type == type);
            }
        }

        /// <summary>
        /// Where the group sits while shown (its place in the scene).
        /// </summary>
        private Vector2 ShownPosition(HudGroup group)
        {
            Vector2 position;
            if (!shownPositions.TryGetValue(group, out position))
            {
                position = group.RectTransform.anchoredPosition;
                shownPositions[group] = position;
            }

            return position;
        }

        private void KillTransition()
        {
            if (transition != null)
            {
                transition.Kill(false);
                transition = null;
            }
        }

        private void CreateViewControllers()
        {
            AddViewController(ResourceType.Coin, new CurrencyHudViewController(CurrencyType.Coins));
            AddViewController(ResourceType.Diamond, new CurrencyHudViewController(CurrencyType.Diamonds));
            AddViewController(ResourceType.Energy, new EnergyHudViewController());
            AddViewController(ResourceType.Stars, new StarsHudViewController());
            AddViewController(ResourceType.Flower, new FlowersHudViewController());
            AddViewController(ResourceType.Masterybox, new MasteryboxHudViewController());
            AddViewController(ResourceType.Heart, new HeartsHudViewController());
        }

        /// <summary>
        /// Only resources that some group shows get a controller.
        /// </summary>
        private void AddViewController(ResourceType resourceType, HudViewController controller)
        {
            if (Array.Exists(Groups, group => group != null && ViewOf(group, resourceType) != null))
            {
                viewControllers[resourceType] = InjectionService.Inject(controller);
                controller.Init();
            }
        }

        /// <summary>
        /// Hands each controller its view in the group of type; a resource that group lacks keeps
        /// the view it had (at first the one of the first group showing it).
        /// </summary>
        private void RegisterViewControllers(HudGroupType type)
        {
            var shownGroup = FindGroup(type);
            foreach (var pair in viewControllers)
            {
                var group = shownGroup != null && ViewOf(shownGroup, pair.Key) != null
                    ? shownGroup
                    : Array.Find(Groups, candidate => candidate != null && ViewOf(candidate, pair.Key) != null);
                var view = ViewOf(group, pair.Key);
                var isRegistered = HudViewControllerService.HasController(pair.Key) &&
                                   HudViewControllerService.GetController(pair.Key) == pair.Value;
                if (group == shownGroup || !isRegistered)
                {
                    HudViewControllerService.RegisterController(pair.Key, pair.Value, view, group.Type);
                }
            }
        }

        private void RefreshViewControllers()
        {
            foreach (var controller in viewControllers.Values)
            {
                var amountController = controller as AmountHudViewController;
                if (amountController != null)
                {
                    amountController.Refresh();
                }
            }
        }

        private static ResourceHudView ViewOf(HudGroup group, ResourceType resourceType)
        {
            switch (resourceType)
            {
                case ResourceType.Coin:
                    return group.CoinsHud;
                case ResourceType.Diamond:
                    return group.DiamondsHud;
                case ResourceType.Energy:
                    return group.EnergyHud;
                case ResourceType.Stars:
                    return group.StarsHud;
                case ResourceType.Flower:
                    return group.FlowersHud;
                case ResourceType.Masterybox:
                    return group.MasteryboxHud;
                case ResourceType.Heart:
                    return group.HeartsHud;
                default:
                    return null;
            }
        }
    }
}
