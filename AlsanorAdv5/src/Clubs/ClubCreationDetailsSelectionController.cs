/*
 * Shows a single-choice list popup and hands the chosen index back to the caller. InitAndAwait
 * clones one row view per value and highlights the initial row. It then scrolls to that row,
 * displays the popup, wires listeners and waits on a WaitForCompletion. Confirm completes the wait
 * with the current selection, and close completes it with the starting index. When the wait
 * completes, the popup hides and destroys its cloned rows before returning the index, so each call
 * builds a fresh list.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Clubs
{
    public class ClubCreationDetailsSelectionController : PopupSceneController<ClubCreationDetailsSelectionController, ClubCreationDetailsSelectionRoot>
    {
        /// <summary>
        /// Returned when the popup is closed, so closing discards any taps.
        /// </summary>
        int initialIndex;
        /// <summary>
        /// Updated on every row tap and returned only by Confirm.
        /// </summary>
        int selectedIndex;
        /// <summary>
        /// Created anew on each InitAndAwait and completed by either Confirm or close.
        /// </summary>
        WaitForCompletion<int> waitForCompletion;
        List<ClubCreationDetailsSelectionView> selectionViews;

        public ClubCreationDetailsSelectionController()
        {

        }

        public IEnumerator<int> InitAndAwait(string descriptionText, string[] values, int initialSelected)
        {
            // initialSelected must be a valid index into values, because FocusOnSelectedValue
            // indexes selectionViews with it.
            initialIndex = initialSelected;
            selectedIndex = initialSelected;
            waitForCompletion = new WaitForCompletion<int>();

            InitScrollRect();
            InitText(descriptionText);
            // InitViews reads initialIndex, so the two fields must be set first.
            InitViews(values);

            return Display()
                .ContinueWith(() => AddListeners())
                .ContinueWith(() => waitForCompletion.Await())
                .ContinueWith(result =>
                {
                    // Runs only after a result arrives, so the rows stay alive while the popup is
                    // open.
                    Hide();
                    CleanupDetailViews();

                    return result;
                });
        }

        protected override void OnCloseAction()
        {
            // For example, if the list opened on index 2 and the user tapped 4, closing still
            // returns 2.
            waitForCompletion.Complete(initialIndex);
        }

        protected override void AddListeners()
        {
            SceneRoot.CloseButton.onClick.AddListener(OnBackButton);
            SceneRoot.ConfirmButton.onClick.AddListener(OnConfirmClick);
            
            base.AddListeners();
        }

        void InitScrollRect()
        {
            SceneRoot.ScrollRect.ApplyPlatformSettings();
        }

        void InitText(string descriptionText)
        {
            SceneRoot.ConfirmButton.text =  LocalisationService.GetText("popup.settings.confirm");
            SceneRoot.Description.text = descriptionText;
        }

        void InitViews(string[] values)
        {
            // The prototype is deactivated so that only the clones act as rows.
            SceneRoot.ViewPrefab.gameObject.SetActive(false);

            selectionViews = new List<ClubCreationDetailsSelectionView>();

            for (int i = 0; i < values.Length; i++)
            {
                // A per-iteration copy, so each click listener captures its own index and not the
                // final loop value.
                int changedIndex = i;
                string viewText = values[i];
                ClubCreationDetailsSelectionView selectionView = SceneRoot.ViewPrefab.Clone(SceneRoot.ScrollRect.content);
                selectionView.Text.text = viewText;
                selectionView.Button.onClick.AddListener(() => OnChangeValue(selectionView, changedIndex));
                // Only the row whose index equals initialIndex starts highlighted.
                ChangeViewSelection(selectionView, changedIndex == initialIndex);

                selectionViews.Add(selectionView);
            }

            FocusOnSelectedValue(initialIndex);
        }

        void CleanupDetailViews()
        {
            foreach (ClubCreationDetailsSelectionView view in selectionViews)
            {
                // Rows already destroyed compare equal to null under Unity and are skipped.
                if (view != null)
                {
                    view.Button.onClick.RemoveAllListeners();
                    Object.Destroy(view.gameObject);
                }
            }
        }

        void OnChangeValue(ClubCreationDetailsSelectionView viewClicked, int index)
        {
            selectedIndex = index;
            // Views are compared by reference, so exactly the tapped row becomes highlighted.
            selectionViews.ForEach(view => ChangeViewSelection(view, view == viewClicked));
        }

        void OnConfirmClick()
        {
            waitForCompletion.Complete(selectedIndex);
        }

        void ChangeViewSelection(ClubCreationDetailsSelectionView view, bool isSelected)
        {
            view.Text.color = isSelected ? SceneRoot.SelectedLanguageColor : SceneRoot.DefaultLanguageColor;
            view.Icon.enabled = isSelected;
        }

        void FocusOnSelectedValue(int selectedViewIndex) 
        {
            // Forces the layout to be rebuilt so the positions and sizes read below are current.
            Canvas.ForceUpdateCanvases(); 
            RectTransform listRoot = SceneRoot.ScrollRect.content;
            Vector3 changedPosition = listRoot.localPosition;
            // Half the overflow of the content over the viewport: content 1000 high in a 400
            // viewport gives 300.
            float constraint = (listRoot.sizeDelta.y - SceneRoot.ScrollRect.GetComponent<RectTransform>().sizeDelta.y) / 2f;

            // Moves the content so the selected row's local y is cancelled out, then limits the
            // result to plus or minus constraint, for example to [-300, 300].
            changedPosition.y = Mathf.Clamp(-selectionViews[selectedViewIndex].transform.localPosition.y, -constraint, constraint);
            SceneRoot.ScrollRect.content.localPosition = changedPosition;
        }
    }
}
