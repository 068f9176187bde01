using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The interface of an adventure scene: the inventory slots, the hint button, the note and
    /// the lines that the graph says (each shows for LineDuration seconds, then its step is done
    /// and the next line follows), and a pickup dragged out of the inventory (a drag of its slot,
    /// or of the touch receiver from its slot) onto the scene or onto another pickup. The
    /// interface's touch receiver lies over the scene: a tap on it is a tap on the scene.
    /// </summary>
    public class AdventureUIController : SceneController<AdventureUIController, AdventureUIRoot>
    {
        public const float LineDuration = 2f;

        private static readonly int ShowTrigger = Animator.StringToHash("show");
        private static readonly int HideTrigger = Animator.StringToHash("hide");
        private static readonly int InvalidTrigger = Animator.StringToHash("invalid");

        private Future<object> lineRoutine;
        private List<SlotView> slotViews = new List<SlotView>();

        /// <summary>
        /// The pickup being dragged out of the inventory, null when none is.
        /// </summary>
        private PickupComponent dragged;

        [Inject]
        public SlotsController SlotsController { private get; set; }

        [Inject]
        public AdventureHintController AdventureHintController { private get; set; }

        [Inject]
        public AdventureSceneController AdventureSceneController { private get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        public bool IsUIVisible { get; private set; }

        /// <summary>
        /// The line on screen, null when none is.
        /// </summary>
        public LineComponent CurrentLine { get; private set; }

        public override IEnumerator Init()
        {
            var slots = SceneRoot.SingleSlots.AsEnumerable();
            if (SceneRoot.CombinableSlotView != null && SceneRoot.CombinableSlotView.Slots != null)
            {
                slots = slots.Concat(SceneRoot.CombinableSlotView.Slots);
            }

            slotViews = slots.ToList();
            SlotsController.Init(slotViews);
            AdventureHintController.Init(SceneRoot.HintButtonView, SceneRoot.HintView, HintCooldown());
            SceneRoot.NotesText.text = string.Empty;
            SceneRoot.DragNotValidIcon.gameObject.SetActive(false);
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(AdventureSceneController.OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnBeginDragAction.AddListener(OnBeginDrag);
            SceneRoot.TouchInteractionReceiver.OnEndDragAction.AddListener(OnEndDrag);
            foreach (var view in slotViews)
            {
                view.OnBeginDragAction.AddListener(OnBeginDrag);
                view.OnEndDragAction.AddListener(OnEndDrag);
            }
            ShowUI();
            return base.Init();
        }

        public override void Dispose()
        {
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(AdventureSceneController.OnPointerClick);
            SceneRoot.TouchInteractionReceiver.OnBeginDragAction.RemoveListener(OnBeginDrag);
            SceneRoot.TouchInteractionReceiver.OnEndDragAction.RemoveListener(OnEndDrag);
            lineRoutine.SafeDispose();
            base.Dispose();
        }

        public void ShowUI()
        {
            SetUIVisible(true);
        }

        public void HideUI()
        {
            SetUIVisible(false);
        }

        /// <summary>
        /// A pickup shown as a note instead of going to the inventory.
        /// </summary>
        public void DisplayNote(string noteText)
        {
            SceneRoot.NotesText.text = LocalisationService.GetText(noteText);
            SceneRoot.NotesAnimator.SetTrigger(ShowTrigger);
        }

        public void HideNoteUI()
        {
            SceneRoot.NotesText.text = string.Empty;
            SceneRoot.NotesAnimator.SetTrigger(HideTrigger);
        }

        /// <summary>
        /// Shows a line in place of the one on screen; once it has been read its step is done and
        /// the line after it shows.
        /// </summary>
        public void DisplayLine(LineComponent line)
        {
            lineRoutine.SafeDispose();
            CurrentLine = line;
            SceneRoot.NotesText.text = LocalisationService.GetText(line.LocalizationKey);
            SceneRoot.NotesAnimator.SetTrigger(ShowTrigger);
            lineRoutine = Coroutines.Coroutines.Start(ReadLine(line));
        }

        /// <summary>
        /// A drag that starts on a slot of a collected pickup (the slot's own drag, or the
        /// receiver's over it) takes that pickup along; gestures stop until it is let go.
        /// </summary>
        private void OnBeginDrag(PointerEventData eventData)
        {
            var slot = SlotAt(eventData.pressPosition);
            dragged = slot != null && slot.IsCollected ? slot.Pickup : null;
            if (dragged != null)
            {
                InjectionService.Inject(new BeginDragCommand()).Execute();
            }
        }

        /// <summary>
        /// The dragged pickup let go on another collected pickup is combined with it, anywhere
        /// else it is used on the scene there.
        /// </summary>
        private void OnEndDrag(PointerEventData eventData)
        {
            var pickup = dragged;
            dragged = null;
            if (pickup == null)
            {
                return;
            }

            var target = SlotAt(eventData.position);
            if (target != null && target.IsCollected && target.Pickup != pickup)
            {
                EndDrag(SlotsController.Combine(pickup, target.Pickup), SlotsController.GetSlotPosition(target.Pickup));
                return;
            }

            EndDrag(AdventureSceneController.UsePickup(pickup, eventData.position), eventData.position);
        }

        /// <summary>
        /// The slot under a screen point, one holding a collected pickup first where slots overlap.
        /// </summary>
        private SlotViewController SlotAt(Vector2 screenPosition)
        {
            return slotViews.Where(slot => slot != null && slot.gameObject.activeInHierarchy
                    && RectTransformUtility.RectangleContainsScreenPoint((RectTransform)slot.transform, screenPosition, CanvasCamera(slot)))
                .Select(slot => SlotsController.GetController(slot))
                .OrderByDescending(slot => slot.IsCollected)
                .FirstOrDefault();
        }

        private static Camera CanvasCamera(Component view)
        {
            var canvas = view.GetComponentInParent<Canvas>();
            return canvas == null || canvas.renderMode == RenderMode.ScreenSpaceOverlay ? null : canvas.worldCamera;
        }

        private void EndDrag(bool accepted, Vector2 position)
        {
            AdventureSceneController.SetGestureControllerActive(true);
            if (accepted)
            {
                return;
            }

            SceneRoot.DragNotValidIcon.position = position;
            SceneRoot.DragNotValidIcon.gameObject.SetActive(true);
            SceneRoot.DragNotValidAnimator.SetTrigger(InvalidTrigger);
        }

        private IEnumerator ReadLine(LineComponent line)
        {
            yield return new WaitForSeconds(LineDuration);
            CurrentLine = null;
            SceneRoot.NotesText.text = string.Empty;
            line.Complete();
            if (line.next != null && CurrentLine == null)
            {
                InjectionService.Inject(new DisplayLineCommand(line.next)).Execute();
            }
        }

        private void SetUIVisible(bool visible)
        {
            IsUIVisible = visible;
            SceneRoot.MainCanvasGroup.alpha = visible ? 1f : 0f;
            SceneRoot.MainCanvasGroup.interactable = visible;
            SceneRoot.MainCanvasGroup.blocksRaycasts = visible;
        }

        private float HintCooldown()
        {
            var hint = ConstantsConfigService.HintConstantsConfig;
            return hint != null ? hint.AdventureCooldown : 0f;
        }
    }
}
