/*
 * Controls a drink the player received. Tapping it consumes the drink. As its timer nears expiry,
 * the timer text fades to the alert colour and an alert animation repeats. Init runs the base
 * setup, builds the sender info controller, and resets the timer colour and alert state so a
 * reused view starts clean.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe {
    public class ReceivedDrinkViewController : DrinkViewController{

        private DrinkUserInfoController userInfoController;
        private ReceivedDrinkView view => cmv as ReceivedDrinkView;
        public RectTransform RectTransform
        {
            get { return view.DrinkRectTransform; }
        }

        /// <summary>
        /// Seconds left when the alert last played; 0 means it has not played since Init.
        /// </summary>
        private double lastAlert;

        private readonly int AlertDrinkTrigger = Animator.StringToHash("alert");
        
        public override void Init(DrinkView view, DrinkState drinkState)
        {
            base.Init(view, drinkState);

            InitAvatarController();

            this.view.TimerTxt.color = this.view.NormalTextColor;
            lastAlert = 0;
        }
        
        private void InitAvatarController()
        {
            userInfoController = InjectionService.Inject(new DrinkUserInfoController(view.DrinkUserInfoView, DrinkState));
            userInfoController.Init();
        }

        protected override void AddListeners()
        {
            view.DrinkButton.onClick.AddListener(ConsumeDrink);
        }

        public void ConsumeDrink()
        {
            // Listeners are removed first so a second tap cannot consume the same drink again.
            view.DrinkButton.onClick.RemoveAllListeners();

            var dooberOrigin = view.DooberOrigin.position;
            
            drinkViewState = DrinkViewState.Consuming;

            var command = InjectionService.Inject(new ConsumeDrinkCommand(DrinkState, dooberOrigin));
            command.Execute();
            ShowDrinkOutAnimation(ChugDrinkTrigger);
        }        

        protected override void UpdateTimeLeft(System.TimeSpan timeleft)
        {
            base.UpdateTimeLeft(timeleft);
            if (timeleft.TotalMinutes <= CafeConstants.StartDrinkExpireAlertMinutes)
            {
                // The fade starts only while the colour still equals the normal colour, so later
                // updates do not restart it; once the tween changes the colour, the check fails.
                if (view.TimerTxt.color == view.NormalTextColor)
                {
                    view.TimerTxt.DOColor(view.AlertTextColor, 0.5f);
                }

                // Alerts stop in the last 10 seconds and repeat at most once per 10 seconds of
                // countdown; for example, played at 120 s left, skipped at 115 s, played again at
                // 110 s.
                if (timeleft.TotalSeconds > 10 && ShouldPlayAlertAnimation(timeleft))
                {
                    lastAlert = timeleft.TotalSeconds;
                    view.Animator.SetTrigger(AlertDrinkTrigger);
                }
            }
        }

        private bool ShouldPlayAlertAnimation(System.TimeSpan timeleft)
        {
            return lastAlert == 0 || lastAlert - timeleft.TotalSeconds >= 10;
        }
    }
}
