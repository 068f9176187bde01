/*
 * Inspector-set data for floating text: each item pairs a TextMeshPro label with a
 * UIFollowWorldPosition component, and the view holds the item prefab plus one color per named
 * kind and a seasonal fallback.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Island
{
    public class FloatingTextItem: MonoBehaviour
    {
        public TextMeshProUGUI Text;
        public UIFollowWorldPosition FollowWorldPosition;
    }
    
    public class FloatingTextView : MonoBehaviour
    {
        public FloatingTextItem TextPrefab;

        [Header("Color definition:")]
        public Color CoinColor;
        public Color DiamondColor;
        public Color EnergyColor;
        public Color FlowerColor;
        public Color CompassColor;
        public Color SeasonalFallbackColor;
    }
}
