using System.Collections;
using System.Linq;
using UnityEngine;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Adventure
{
    /// <summary>
    /// The interface of an adventure scene: the inventory slots, the hint button, the note and
    /// the lines that the graph says (each shows for LineDuration seconds, then its step is done
    /// and the next line follows), and a pickup dragged out of the inventory onto the scene or
    /// onto another pickup. The interface's touch receiver lies over the scene: a tap on it is a
    /// tap on the scene.
    /// </summary>
    public class AdventureUIController : SceneController<AdventureUIController, AdventureUIRoot>
    {
        public const float LineDuration = 2f;

        private static readonly int ShowTrigger = Animator.StringToHash("show");
        private static readonly int HideTrigger = Animator.StringToHash("hide");
        private static readonly int InvalidTrigger = Animator.StringToHash("invalid");

        private Future<object> lineRoutine;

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

            SlotsController.Init(slots);
            AdventureHintController.Init(SceneRoot.HintButtonView, SceneRoot.HintView, HintCooldown());
            SceneRoot.NotesText.text = string.Empty;
            SceneRoot.DragNotValidIcon.gameObject.SetActive(false);
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.AddListener(AdventureSceneController.OnPointerClick);
            ShowUI();
            return base.Init();
        }

        public override void Dispose()
        {
            SceneRoot.TouchInteractionReceiver.OnPointerClickAction.RemoveListener(AdventureSceneController.OnPointerClick);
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
        /// A pickup dragged out of the inventory and dropped at a screen position of the scene;
        /// when nothing there takes it, the drag is shown as not valid.
        /// </summary>
        public bool DropPickup(PickupComponent pickup, Vector2 screenPosition)
        {
            InjectionService.Inject(new BeginDragCommand()).Execute();
            var used = SlotsController.GetCollectedPickups().Contains(pickup) && AdventureSceneController.UsePickup(pickup, screenPosition);
            EndDrag(used, screenPosition);
            return used;
        }

        /// <summary>
        /// A pickup dropped on another one of the inventory: two that combine give their result.
        /// </summary>
        public bool DropPickupOnPickup(PickupComponent pickup, PickupComponent target)
        {
            InjectionService.Inject(new BeginDragCommand()).Execute();
            var combined = SlotsController.Combine(pickup, target);
            EndDrag(combined, SlotsController.GetSlotPosition(target));
            return combined;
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
