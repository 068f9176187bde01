/*
 * View component for a standard tip shop card, holding the item image, a loading spinner, a
 * subtitle, and the locked-state subtitle and button text that DefaultTipShopCardController fills
 * in.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Alsanor.Adv5;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Adv5.Shared;

namespace Alsanor.Adv5.Cafe
{
    public class DefaultTipShopCard : TipShopCard
    {
        public Image ItemImage;
        public LoadingProgressView LoadingSpinner;

        public TextMeshProUGUI Subtitle;

        // part for locked items
        public TextMeshProUGUI LockedSubtitle;
        public TextMeshProUGUI LockedButtonText;
    }
}
