/*
 * Holds the scene references that the sale popup controller drives. Cards are matched by index to
 * the package's offers, so their count must equal the offer count.
 */
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using TMPro;

namespace Alsanor.Adv5.LifeCycleSales
{
    public class LifeCycleSalesPopupRoot : PopupSceneRoot<LifeCycleSalesPopupRoot, LifeCycleSalesPopupController>
    {
        public Animator PopupAnimator;
        public LifeCycleOfferCardView[] Cards;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI StoreUnavailableText;
        public TextMeshProUGUI TimeLeftText;
        public TextMeshProUGUI TimeLeftGlowText;
        public TextMeshProUGUI SpinnerText;
        public GameObject Spinner;
        public Transform CardContainer;
        public Button CloseButton;
    }
}
