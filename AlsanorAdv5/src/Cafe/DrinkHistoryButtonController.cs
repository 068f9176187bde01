/*
 * Runs the cafe button pair that shows the received-hearts tooltip and opens the drink history.
 * After injection, Init fills the texts and AddListener wires the two buttons. RemoveListener
 * clears every click handler on both buttons. Update re-reads the total of received hearts and
 * animates the counter toward it; the hearts click and ReceivedTip both call it after their own
 * work.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkHistoryButtonController
    {

        [Inject] public BarStateService BarStateService { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public PopupLoader PopupLoader { private get; set; }
        [Inject] public LocalisationService LocalisationService { private get; set; }

        private const string HeartCountFormat = "+{0}";
        private readonly DrinkHistoryButtonView view;
        /// <summary>
        /// Value currently shown in the tooltip; it lags behind the real total while the count
        /// tween runs.
        /// </summary>
        private int heartCount = 0;

        private readonly int HideBool = Animator.StringToHash("hidden");
        private readonly int ShowTooltipBool = Animator.StringToHash("showTooltip");
        private readonly int UpdateTooltipTrigger = Animator.StringToHash("updateTooltip");
        
        public DrinkHistoryButtonController(DrinkHistoryButtonView view)
        {
            this.view = view;
        }

        public void Init()
        {
            InitLocalisation();
        }

        private void InitLocalisation()
        {
            view.CardText1.text = LocalisationService.GetText("cafe.tips.cardtext1");
            view.CardText2.text = LocalisationService.GetText("cafe.tips.cardtext2");
            view.CardText3.text = LocalisationService.GetText("cafe.tips.cardtext3");
            view.HeartsTooltipView.HeartsCountText.text = string.Format( HeartCountFormat, 0);
        }

        public void AddListener()
        {
            view.HeartsButton.onClick.AddListener(OnHeartsButtonClick);
            view.DrinkHistoryButton.onClick.AddListener(OnDrinksHistoryButtonClick);
        }

        public void RemoveListener()
        {
            view.HeartsButton.onClick.RemoveAllListeners();
            view.DrinkHistoryButton.onClick.RemoveAllListeners();
        }

        public void Update()
        {
            var newHeartCount = BarStateService.GetTotalReceivedHeartsCount();

            // Tweens heartCount from its shown value to the new total over 0.75 s. The float is
            // truncated to int, so going from 2 to 7 shows 2, 3, 4, 5, 6 and finally 7. The text
            // is rebuilt on each tween update.
            DOTween.To(x =>
            {
                heartCount = (int)x;

            }, heartCount, newHeartCount, 0.75f).OnUpdate(() =>
            {
                view.HeartsTooltipView.HeartsCountText.text = string.Format( HeartCountFormat, heartCount);
            });
            // The tooltip stays visible only while the total is above zero.
            view.Animator.SetBool(ShowTooltipBool, newHeartCount > 0);
        }

        public void Display(bool value)
        {
            view.Animator.SetBool(HideBool, !value);
        }
        
        private void OnHeartsButtonClick()
        {
            // Doobers start at the world position of the count text.
            var command = InjectionService.Inject(new CollectHeartsCommand(view.HeartsTooltipView.HeartsCountText.transform.position));
            command.Execute();
            Update();
        }

        private void OnDrinksHistoryButtonClick()
        {
            var parentTransform = view.transform as RectTransform;
            PopupLoader
                .Load<DrinkHistoryRoot, DrinkHistoryController>(true, controller => controller.Init(parentTransform))
                .StartAndCatch();
        }

        public void ReceivedTip()
        {
            // The tooltip update animation is triggered before the count is refreshed.
            view.Animator.SetTrigger(UpdateTooltipTrigger);
            Update();
        }
    }
}
