/*
 * Lays out and stamps one loyalty card view. Init clamps the size to 1..11, enables and numbers
 * slots per the config layout, and writes the reward amount. ShowStamps then fires stamp
 * animations. Both walk rows and items from last to first, so numbering and stamping follow the
 * same order.
 */
using Alsanor.Adv5.Services;
using UnityEngine;

namespace Alsanor.Adv5.ShrubLoyalty
{
    public class LoyaltyCardController
    {
        /// <summary>
        /// Bounds match the eleven default layouts in LoyaltyCardConfig.
        /// </summary>
        private const int MinItems = 1;
        private const int MaxItems = 11;

        private static readonly int StampImmediateTrigger = Animator.StringToHash("stamp_immediate");
        private static readonly int StampTrigger = Animator.StringToHash("stamp");

        private readonly LoyaltyCardView view;
        private int itemsCount;
        private RewardConfig rewardConfig;

        public LoyaltyCardController(LoyaltyCardView view)
        {
            this.view = view;
        }

        public void Init(int itemsCount, RewardConfig rewardConfig)
        {
            this.itemsCount = Mathf.Clamp(itemsCount, MinItems, MaxItems);
            this.rewardConfig = rewardConfig;

            EnableItemViews();
            SetRewardView(this.rewardConfig);
        }

        /// <summary>
        /// Counts down from itemsCount over active slots, skipping the highest numbers until the
        /// count reaches stampCount. With 5 items and 3 stamps, slots 5 and 4 get no trigger, slot
        /// 3 gets stamp (when animateLast), and slots 2 and 1 get stamp_immediate. Slots inactive
        /// in the hierarchy, including all slots of a hidden card, are skipped.
        /// </summary>
        public void ShowStamps(int stampCount, bool animateLast)
        {
            stampCount = Mathf.Clamp(stampCount, 0, itemsCount);

            var itemCount = itemsCount;
            
            for (var rowIndex = view.Rows.Length - 1; rowIndex >= 0; rowIndex--)
            {
                var row = view.Rows[rowIndex];

                for (var itemIndex = row.Items.Length - 1; itemIndex >= 0; itemIndex--)
                {
                    var item = row.Items[itemIndex];

                    // Because the items are shown in ascending order, but we are counting items down from the
                    // required stamps step be step we must iterate over the item list in descending order so the
                    // counting order is correct.
                    if (!item.gameObject.activeInHierarchy)
                    {
                        continue;
                    }

                    if (itemCount > stampCount)
                    {
                        itemCount--;
                    }
                    else
                    {
                        if (itemCount == stampCount && animateLast != false)
                        {
                            if (item.StampAnimator != null)
                            {
                                item.StampAnimator.SetTrigger(StampTrigger);    
                            }
                        }
                        else
                        {
                            if (item.StampAnimator != null)
                            {
                                item.StampAnimator.SetTrigger(StampImmediateTrigger);
                            }
                        }

                        itemCount--;
                    }
                }
            }
        }

        /// <summary>
        /// Within each row, the last itemsPerRowCount slots are enabled, and rows with a count of 0
        /// are hidden. With 5 items and layout [0,2,3], the last row's slots get 5, 4 and 3, the
        /// middle row's get 2 and 1, and the top row is hidden.
        /// </summary>
        private void EnableItemViews()
        {
            var numItemsEnabled = 0;

            // Loop over all rows
            for (var rowIndex = view.Rows.Length - 1; rowIndex >= 0; rowIndex--)
            {
                var itemsPerRowCount = view.Config.GetRowItemsCount(itemsCount, rowIndex);
                var numItemsEnabledInRow = 0;

                var row = view.Rows[rowIndex];
                view.Rows[rowIndex].gameObject.SetActive(itemsPerRowCount > 0);

                // Loop over all items
                for (var itemIndex = row.Items.Length - 1; itemIndex >= 0; itemIndex--)
                {
                    var item = row.Items[itemIndex];
                    var enableItem = numItemsEnabledInRow < itemsPerRowCount;
                   
                    SetItemActiveState(item, enableItem, numItemsEnabled);
                    if (enableItem)
                    {
                        numItemsEnabled++;
                        numItemsEnabledInRow++;
                    }
                }
            }
        }

        private void SetRewardView(RewardConfig rewardConfig)
        {
            view.RewardItemView.RewardAmountText.text = rewardConfig.Amount.ToString();
        }

        private void SetItemActiveState(LoyaltyCardItemView item, bool enableItem, int numItemsEnabled)
        {
            item.gameObject.SetActive(enableItem);
            if (enableItem)
            {
                // The first slot enabled gets itemsCount, and each later one gets one less, ending
                // at 1.
                var itemNumber = itemsCount - numItemsEnabled;
                if (item.ItemNumberText != null)
                {
                    item.ItemNumberText.text = itemNumber.ToString();
                }
            }
        }
    }
}
