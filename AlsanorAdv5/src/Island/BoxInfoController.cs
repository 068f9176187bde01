/*
 * Builds the reward list for a star box or mastery box info popup from a list of reward configs.
 * The constructor indexes the view's template rows by item type and hides them. Init, which needs
 * the injected localisation service, sets the header texts and clones one row per reward into the
 * list content. Display scrolls to the top and sends a tracking event, and Dispose destroys the
 * active clones.
 */
namespace Alsanor.Adv5.Island
{
    using System;
    using System.Collections.Generic;
    using Core;
    using Services;
    using Store;
    using UnityEngine;
    using UnityEngine.UI;

    // ReSharper disable once InconsistentNaming
    public class BoxInfoController : IDisposable
    {
        readonly BoxType boxType;

        /// <summary>
        /// Template rows keyed by reward type; if the view's array repeats a type, the last
        /// template wins.
        /// </summary>
        readonly Dictionary<StarBoxItemInfoType, StarBoxInfoItemView> itemViewPrefabs;
        readonly BoxInfoView view;
        readonly Color oddsColor;

        public BoxInfoController(BoxType boxType, BoxInfoView view, Color oddsColor)
        {
            this.boxType = boxType;
            this.view = view;
            this.oddsColor = oddsColor;

            itemViewPrefabs = new Dictionary<StarBoxItemInfoType, StarBoxInfoItemView>();

            foreach (StarBoxInfoItemView infoView in view.InfoItemViews)
            {
                itemViewPrefabs[infoView.ItemType] = infoView;
                // Templates stay hidden so only clones show, and Dispose relies on this because it
                // destroys only active children.
                infoView.gameObject.SetActive(false);
            }
        }

        [Inject] public LocalisationService LocalisationService { private get; set; }

        /// <summary>
        /// Call once, after injection, because rows are added each time without clearing earlier
        /// ones.
        /// </summary>
        public void Init(List<StarBoxItemInfoConfig> rewards)
        {
            InitTexts();
            CreateItems(rewards);

            view.ScrollRect.ApplyPlatformSettings();
        }

        void InitTexts()
        {
            switch (boxType)
            {
                case BoxType.StarBox:
                    view.TitleLabel.text = LocalisationService.GetText("popup.starbox.info.headline_star");
                    break;

                case BoxType.MasteryBox:
                    view.TitleLabel.text = LocalisationService.GetText("popup.starbox.info.headline_mastery");
                    break;

                default:
                    // Only the two box types have a headline; any other type throws before any row
                    // is built.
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
            Track();
        }

        void ScrollToTop()
        {
            view.ScrollRect.verticalNormalizedPosition = 1f; // normalized position 1 is scroll top
        }

        void CreateItems(List<StarBoxItemInfoConfig> rewards)
        {
            for (int i = 0; i < rewards.Count; i++)
            {
                StarBoxItemInfoConfig reward = rewards[i];
                StarBoxInfoItemView rowViewPrefab = itemViewPrefabs.GetValueOrDefault(reward.RewardType);
                // Even indexes get a background, so with five rewards rows 0, 2 and 4 are shaded;
                // a reward skipped for a missing template still uses up its index.
                bool highlight = i % 2 == 0;
                CreateItem(reward, rowViewPrefab, highlight);
            }
        }

        void CreateItem(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowViewPrefab, bool highlight)
        {
            // GetValueOrDefault yields null for a reward type with no template, so the reward is
            // logged and left out rather than stopping the list.
            if (rowViewPrefab == null)
            {
                Debug.LogError($"Could not find prefab for reward info: {reward.Id}");
                return;
            }

            StarBoxInfoItemView itemView = UnityEngine.Object.Instantiate(rowViewPrefab, view.ListContent.transform);
            itemView.BackgroundImage.enabled = highlight;
            itemView.gameObject.SetActive(true);

            SetOdds(reward, itemView);
            SetAmount(reward, itemView);
            SetLocalization(reward, itemView);
        }

        void SetAmount(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowView)
        {
            rowView.AmountLabel.text = reward.Amount.ToString();
        }

        void SetOdds(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowView)
        {
            // Odds show as a ratio, so Odds 50 becomes "1:50".
            rowView.RewardOddsLabel.text = $"1:{reward.Odds}";
            rowView.RewardOddsLabel.color = oddsColor;
        }

        void SetLocalization(StarBoxItemInfoConfig reward, StarBoxInfoItemView rowView)
        {
            rowView.RewardNameLabel.text = LocalisationService.GetText(reward.RewardType.ToLocaKey());

            // localize item labels
            for (int j = 0; j < rowView.MaterialLabels.Length; j++)
            {
                string value = rowView.MaterialLabels[j].text;
                rowView.MaterialLabels[j].text = LocalisationService.GetText(value);
            }
        }

        public void Dispose()
        {
            // destroy instantiated clones
            foreach (Transform child in view.ListContent.transform)
            {
                // Inactive children, such as the hidden templates, are left in place.
                if (child.gameObject.activeSelf)
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
        }

        [Inject] public ITrackingService TrackingService { protected get; set; }

        [Inject] public StarBoxStateService StarBoxStateService { protected get; set; }

        void Track()
        {
            // Any box type other than MasteryBox is reported as the star screen.
            string user_action = boxType != BoxType.MasteryBox
                ? "star_info_screen"
                : "mastery_info_screen";

            // e1 and e2 carry the player's current star box and mastery box amounts from the state
            // service, whichever box is shown.
            var payload = new Dictionary<string, object>
                {
                    { "itype", "ui" },
                    { "user_action", user_action },
                    { "e1", StarBoxStateService.GetAmount(BoxType.StarBox) },
                    { "e2", StarBoxStateService.GetAmount(BoxType.MasteryBox) }
                };

            TrackingService.Track("star_box", payload);
        }
    }
}
