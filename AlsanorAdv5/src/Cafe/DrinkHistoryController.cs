/*
 * Builds and runs the drink history popup. Init hides the template rows, localises the labels and
 * fills the scroll list from the player's gifted drinks. It then returns a chain that runs the
 * base Init, blurs every camera, displays the popup from the origin rect, and only after that
 * hooks up the close button. Rows are clones of two templates placed around a separator: active
 * drinks above it, expired drinks below. Closing unblurs, destroys every cloned row and hides the
 * popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Cafe {
    public class DrinkHistoryController : PopupSceneController<DrinkHistoryController, DrinkHistoryRoot>
    {
        [Inject] public BarStateService BarStateService { get; set; }
        [Inject] public BarController BarController { get; set; }
        [Inject] public BlurController BlurController { private get; set; }
        [Inject] public CafeConfigService CafeConfigService { private get; set; }

        public IEnumerator Init(RectTransform origin)
        {
            // hide the prefabs for new drinks
            SceneRoot.HistoryDrinkPrefab.SetActive(false);
            SceneRoot.CurrentDrinkPrefab.SetActive(false);
            SceneRoot.SeparatorPrefab.SetActive(false);
            SceneRoot.NoHistoryTxt.gameObject.SetActive(false);

            InitLocalisation();
            
            InitList();

            return
                Init()
                .ContinueWith(() => { BlurController.Blur(BlurCamera.All, GetType()); })
                .ContinueWith(() => Display(origin))
                .ContinueWith(() => {
                    AddListeners(SceneRoot.CloseButton);
                });
        }

        private void InitLocalisation()
        {
            SceneRoot.TitleTxt.text = LocalisationService.GetText("cafe.drink_history.title");
            SceneRoot.NoHistoryTxt.text = LocalisationService.GetText("cafe.drink_history.no_history");
            SceneRoot.ScrollTitleDrink.text = LocalisationService.GetText("cafe.drink_history.scroll_title_drink");
            SceneRoot.ScrollTitleUser.text = LocalisationService.GetText("cafe.drink_history.scroll_title_user");
            SceneRoot.ScrollTitleHearts.text = LocalisationService.GetText("cafe.drink_history.scroll_title_hearts");
            SceneRoot.NoActiveDrinksHintTxt.text = LocalisationService.GetText("cafe.drink_history.give_drinks_hint");
        }

        private void InitList()
        {
            // Sorted by expiration date, earliest first, so rows are created in that order.
            var giftedDrinks =  BarStateService.GetGiftedDrinks(true)
                .OrderBy(drink => drink.Data.ExpirationDate)
                .ToList();
            
            var activeDrink = giftedDrinks.Count(drink => !drink.HasExpired(Scheduler));
            // The hint for giving drinks shows only when no drink is still active.
            SceneRoot.NoActiveDrinksHintTxt.gameObject.SetActive(activeDrink == 0);
            // The no-history text shows when no drink has expired, which includes an empty list (0
            // equals 0).
            SceneRoot.NoHistoryTxt.gameObject.SetActive(giftedDrinks.Count == activeDrink);
            
            // show separator
            // current drinks are positioned above this prefab, history drinks below
            SceneRoot.SeparatorPrefab.SetActive(true);

            var drinkLibrary = BarController.SceneRoot.DrinkLibrary;
            var drinkActiveTime = CafeConfigService.GetDrinkActiveTime();

            // The background highlight alternates in creation order across both sections, starting
            // highlighted.
            var isItemHighlighted = true;
            foreach (var drink in giftedDrinks)
            {
                DrinkHistoryItemController controller;
                if (drink.HasExpired(Scheduler)) {
                    controller = CreatePastItem();
                }
                else {
                    controller = CreateCurrentItem();
                }

                controller.Init(drink, isItemHighlighted, drinkLibrary, drinkActiveTime);
                isItemHighlighted = !isItemHighlighted;
            }
        }

        private void ClearList()
        {
            // Only clones are destroyed; the templates, separator and both texts remain for the
            // next open. Unity defers Destroy to the end of the frame, so the children being
            // iterated stay in place during the loop.
            foreach (Transform child in SceneRoot.ScrollListContent)
            {
                if (SceneRoot.HistoryDrinkPrefab != child.gameObject
                    && SceneRoot.CurrentDrinkPrefab != child.gameObject 
                    && SceneRoot.SeparatorPrefab != child.gameObject
                    && SceneRoot.NoHistoryTxt.gameObject != child.gameObject
                    && SceneRoot.NoActiveDrinksHintTxt.gameObject != child.gameObject)
                {
                    UnityEngine.Object.Destroy(child.gameObject);
                }
            }
        }

        private DrinkHistoryItemController CreatePastItem()
        {
            // Instantiating under ScrollListContent makes the clone its last child before it is
            // repositioned.
            var view = GameObject.Instantiate(SceneRoot.HistoryDrinkPrefab, SceneRoot.ScrollListContent).GetComponent<DrinkHistoryItemRoot>();
            view.gameObject.SetActive(true);

            SetSiblingIndexRelativeToSeparator(view.transform, 1);

            var controller = InjectionService.Inject(new DrinkHistoryItemController(view));
            return controller;
        }

        private DrinkHistoryItemController CreateCurrentItem()
        {
            var view = GameObject.Instantiate(SceneRoot.CurrentDrinkPrefab, SceneRoot.ScrollListContent).GetComponent<DrinkHistoryItemRoot>();
            view.gameObject.SetActive(true);
            
            SetSiblingIndexRelativeToSeparator(view.transform, -1);

            var controller = InjectionService.Inject(new DrinkHistoryItemController(view));
            return controller;
        }

        private void SetSiblingIndexRelativeToSeparator(Transform transform, int relativeIndex)
        {
            var separatorTransform = SceneRoot.SeparatorPrefab.transform;
            // Moves the new child to the separator's index plus relativeIndex. With +1 the clone
            // lands directly below the separator, so each later past row pushes earlier ones down;
            // rows created A then B read B, A.
            transform.SetSiblingIndex(separatorTransform.GetSiblingIndex() + relativeIndex);
        }

        protected override void OnCloseAction()
        {
            BlurController.Unblur();
            // Clearing here means the next Init builds the list from scratch instead of adding to
            // old rows.
            ClearList();
            Hide();
        }

    }
}
