/*
 * Stores, per card size, how many stamp slots each card row shows. Layouts[n-1] describes a card
 * with n items. GetRowItemsCount returns 0 for any size or row outside the table. Reset fills
 * eleven default layouts.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Adv5.ShrubLoyalty
{
    [CreateAssetMenu(fileName = "loyalty_card_config", menuName = "June's Journey/Loyalty Stamp Card Configuration")]
    [System.Serializable]
    public class LoyaltyCardConfig : ScriptableObject
    {
        [SerializeField] public List<LoyaltyCardLayoutConfig> Layouts;

        /// <summary>
        /// A lookup outside the table returns 0. With the defaults, (5, 0) returns 0 and (5, 2)
        /// returns 3.
        /// </summary>
        public int GetRowItemsCount(int itemCount, int rowIndex)
        {
            if (Layouts == null || itemCount < 1 || itemCount > Layouts.Count)
            {
                return 0;
            }
            
            var row = Layouts[itemCount - 1].ItemCountsPerRow;
            if (rowIndex < 0 || rowIndex >= row.Count)
            {
                return 0;
            }

            return row[rowIndex];
        }

        private void Reset()
        {
            SetDefaultValues();
        }

        public void SetDefaultValues()
        {
            Layouts = new List<LoyaltyCardLayoutConfig>();

            // Rows are filled top first, holding 3, 4 and 4 slots. Five items give [3,2,0],
            // reversed to [0,2,3]; eleven give [4,4,3]. So 3+4+4 = 11 is the largest size that
            // fits.
            for (var itemCount = 0; itemCount < 11; itemCount++)
            {
                var itemCountStep = itemCount + 1;
                Layouts.Add(new LoyaltyCardLayoutConfig());

                var itemsFilled = 0;
                for (var row = 0; row < 3; row++)
                {
                    var layoutSpace = row == 0 ? 3 : 4; // Top row can only hold max 3 cards, the others can hold 4
                    var itemsAdded = Mathf.Min(layoutSpace, itemCountStep - itemsFilled);
                    Layouts[itemCount].ItemCountsPerRow.Add(itemsAdded);
                    itemsFilled += itemsAdded;
                }

                // reverse to always get the grid layout in portrait
                Layouts[itemCount].ItemCountsPerRow.Reverse();
            }
        }
    }
    
    [System.Serializable]
    public class LoyaltyCardLayoutConfig
    {
        [SerializeField] public List<int> ItemCountsPerRow;

        public LoyaltyCardLayoutConfig()
        {
            ItemCountsPerRow = new List<int>();
        }
    }
}
