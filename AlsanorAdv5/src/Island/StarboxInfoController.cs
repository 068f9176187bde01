/*
 * Fills and animates an info panel that lists the possible rewards of one box type, with their
 * amounts and odds. The constructor indexes the view's row templates by item type and hides them.
 * Init then writes the localised headings and clones one row for each reward config. Display and
 * Hide slide the panel in or out with DOTween sequences, and each first kills the other's sequence
 * so the two never move the root at once. Dispose destroys the cloned rows and kills both
 * sequences.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Island
{
    public class StarboxInfoController : IDisposable
    {
        private readonly BoxType boxType;
        private readonly StarBoxInfoView view;
        /// <summary>
        /// Maps each item type to its template row. If two templates share a type, the later one in
        /// the array wins.
        /// </summary>
        private readonly Dictionary<StarBoxItemInfoType, StarBoxInfoItemView> itemViewPrefabs;
        private Sequence hideSequence;
        private Sequence displaySequence;

        public StarboxInfoController(BoxType boxType, StarBoxInfoView view)
        {
            this.boxType = boxType;
            this.view = view;
            itemViewPrefabs = new Dictionary<StarBoxItemInfoType, StarBoxInfoItemView>();
            foreach (StarBoxInfoItemView itemView in view.InfoItemViews)
            {
                itemViewPrefabs[itemView.ItemType] = itemView;
                // Templates stay inactive. Dispose destroys only active children of the list, so
                // inactive templates that sit there are not destroyed.
                itemView.gameObject.SetActive(false);
            }
        }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        /// <summary>
        /// Needs LocalisationService injected first, because both the headings and each row's text
        /// read it. Calling Init twice adds a second set of rows.
        /// </summary>
        public void Init(List<StarBoxItemInfoConfig> rewards)
        {
            InitTexts();
            CreateItems(rewards);
            // The description starts fully transparent and only becomes visible through the fade
            // in the display sequence.
            view.DescriptionText.alpha = 0;
            view.ScrollRect.ApplyPlatformSettings();
        }

        private void InitTexts()
        {
            switch (boxType)
            {
                case BoxType.StarBox:
                    view.TitleLabel.text = LocalisationService.GetText("popup.starbox.info.headline_star");
                    view.DescriptionText.text = LocalisationService.GetText("popup.starbox.info.star");
                    break;
                case BoxType.MasteryBox:
                    view.TitleLabel.text = LocalisationService.GetText("popup.starbox.info.headline_mastery");
                    view.DescriptionText.text = LocalisationService.GetText("popup.starbox.info.mastery");
                    break;
                default:
                    // Only StarBox and MasteryBox have texts, and any other box type throws here.
                    throw new ArgumentOutOfRangeException();
            }

            view.SubtitleLabel.text = LocalisationService.GetText("popup.starbox.info.your_chances");
            view.AmountLabel.text = LocalisationService.GetText("popup.starbox.info.amount");
            view.ItemsLabel.text = LocalisationService.GetText("popup.starbox.info.rewards");
            view.OddsLabel.text = LocalisationService.GetText("popup.starbox.info.odds");
        }

        public void Display()
        {
            ScrollToTop();
            CoroutinesExtension.StartAndCatch(DisplaySequence());
            Track();
        }

        public void Hide()
        {
            CoroutinesExtension.StartAndCatch(HideSequence());
        }


        private void ScrollToTop()
        {
            view.ScrollRect.verticalNormalizedPosition = 1;
        }

        private IEnumerator DisplaySequence()
        {
            hideSequence.SafeKill();
            // Reuses a display sequence that is still running instead of stacking a second one.
            // OnComplete clears the field so the next Display builds a fresh sequence.
            if (displaySequence == null)
            {
                displaySequence = DOTween.Sequence();
                displaySequence.Append(view.Root.DOAnchorPosX(view.InPosition, 0.3f).SetEase(Ease.OutSine));
                // SetDelay applies to the whole sequence, so the slide and the fade both wait 0.5
                // s and finish about 0.8 s after Display.
                displaySequence.Join(view.DescriptionText.DOFade(1, 0.3f)).SetDelay(0.5f);
                displaySequence.OnComplete(() => { displaySequence = null; });
            }

            return displaySequence.Await();
        }

        private IEnumerator HideSequence()
        {
            // Stops any running display so the hide tween alone drives the root position and the
            // fade.
            displaySequence.SafeKill();
            if (hideSequence == null)
            {
                hideSequence = DOTween.Sequence();
                hideSequence.Append(view.Root.DOAnchorPosX(view.OutPosition, 0.3f));
                hideSequence.Join(view.DescriptionText.DOFade(0, 0.3f));
                hideSequence.OnComplete(() => { hideSequence = null; });
            }

            return hideSequence.Await();
        }

        private void CreateItems(List<StarBoxItemInfoConfig> rewards)
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                var reward = rewards[i];
                // A reward whose type has no template gets null here. CreateItem logs the missing
                // template and skips that reward.
                var prefab = itemViewPrefabs.GetValueOrDefault(reward.RewardType);
                // Stripes follow the reward index rather than the rows actually created, so
                // rewards 0, 2 and 4 get a background. If reward 1 is skipped, two shaded rows end
                // up next to each other.
                CreateItem(reward, prefab, i % 2 == 0);
            }
        }

        private void CreateItem(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowViewPrefab, bool highlight)
        {
            if (rowViewPrefab == null)
            {
                Debug.LogError($"Could not find prefab for reward info: {reward.Id}");
                return;
            }

            // Clones are parented under the list content, which is the container Dispose clears.
            var rowView = UnityEngine.Object.Instantiate(rowViewPrefab, view.ListContent.transform);
            rowView.BackgroundImage.enabled = highlight;
            rowView.gameObject.SetActive(true);
            SetOdds(reward, rowView);
            SetAmount(reward, rowView);
            SetLocalization(reward, rowView);
        }

        private void SetAmount(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowView)
        {
            rowView.AmountLabel.text = reward.Amount.ToString();
        }

        private void SetOdds(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowView)
        {
            // Shows odds as a ratio, so an Odds value of 50 reads "1:50".
            rowView.RewardOddsLabel.text = $"1:{reward.Odds}";
            rowView.RewardOddsLabel.color = boxType == BoxType.MasteryBox
                ? view.MasteryboxColor
                : view.StarboxColor;
        }

        private void SetLocalization(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowView)
        {
            rowView.RewardNameLabel.text = LocalisationService.GetText(reward.RewardType.ToLocaKey());
            for (var index = 0; index < rowView.MaterialLabels.Length; index++)
            {
                var materialLabel = rowView.MaterialLabels[index];
                // Each material label's authored text serves as a localisation key and is replaced
                // by its translation. This works because every row is a fresh clone of a template
                // that still holds the key.
                string materialLocaKey = materialLabel.text;
                materialLabel.text = LocalisationService.GetText(materialLocaKey);
            }
        }

        public void Dispose()
        {
            // Destroys only the active children, which are the cloned rows, and leaves the
            // inactive templates in place.
            foreach (Transform listItem in view.ListContent.transform)
            {
                if (listItem.gameObject.activeSelf)
                {
                    UnityEngine.Object.Destroy(listItem.gameObject);
                }
            }

            // Both sequences are killed and their fields cleared, so any later Display or Hide
            // builds new ones.
            hideSequence.SafeKill(true);
            hideSequence = null;

            displaySequence.SafeKill(true);
            displaySequence = null;
        }

        [Inject]
        public ITrackingService TrackingService { protected get; set; }

        [Inject]
        public StarBoxStateService StarBoxStateService { protected get; set; }

        private void Track()
        {
            // Reports which info screen was opened, together with the current counts of both box
            // types.
            string action = boxType == BoxType.MasteryBox
                ? TrackingValues.StarBoxInfo.MasteryInfoScreen
                : TrackingValues.StarBoxInfo.StarInfoScreen;
            var trackProperties = new Dictionary<string, object>
            {
                {TrackingKeys.StarBox.IType, TrackingValues.StarBoxInfo.UI},
                {TrackingKeys.StarBox.UserAction, action},
                {TrackingKeys.Purchase.E1, StarBoxStateService.GetAmount(BoxType.StarBox)},
                {TrackingKeys.Purchase.E2, StarBoxStateService.GetAmount(BoxType.MasteryBox)}
            };


            TrackingService.Track(TrackingId.StarBox, trackProperties);
        }
    }
}
