/*
 * Fills one drink history row with the background stripe, drink sprite and name, hearts earned, a
 * time line and the recipients' avatars.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.Cafe
{
    public class DrinkHistoryItemController
    {
        [Inject] public LocalisationService LocalisationService { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }
        [Inject] public InjectionService InjectionService { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }
        
        private readonly DrinkHistoryItemRoot view;

        public DrinkHistoryItemController(DrinkHistoryItemRoot view)
        {
            this.view = view;
        }

        public void Init(DrinkState drink, bool highlight, DrinkLibrary drinkLibrary, System.TimeSpan drinkActiveTime)
        {
            var drinkType = drink.Data.DrinkType;
            var drinkName = LocalisationService.GetDrinkName(drinkType);
            
            view.BackgroundImage.enabled = highlight;
            view.DrinkThumbnailImage.sprite  = drinkLibrary.GetDrinkSprite(drinkType);
            view.DrinkThumbnailImage.preserveAspect = true;
            view.HeartCountTxt.text = drink.Hearts.ToString(); 
            view.DrinkNameTxt.text = drinkName;
            // Expired drinks show the time since sending, taken as expiration minus active time.
            // For example, expiring at 14:00 with a 3 h active time means sent at 11:00, so at
            // 12:30 the span is 1 h 30 m. Active drinks show the time left until expiration.
            view.DrinkDateTxt.text = drink.HasExpired(Scheduler)
                ? $"sent {LocalisationService.GetShortLocalizedTimeSpan(Scheduler.UtcNow - (drink.Data.ExpirationDate - drinkActiveTime))} ago"
                : $"active for {LocalisationService.GetShortLocalizedTimeSpan(drink.Data.ExpirationDate - System.DateTime.UtcNow)}";
            
            var RecipientsController = InjectionService.Inject(new DrinkRecipientsController(view.DrinkRecipientsView));
            // The cast binds Reverse to LINQ's Enumerable.Reverse, which yields a reversed copy
            // and leaves drink.Receivers as stored.
            RecipientsController.Init(((IEnumerable<string>)drink.Receivers).Reverse().ToList());
        }
        
    }
}
