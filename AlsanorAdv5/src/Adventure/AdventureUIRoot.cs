/*
 * Holds inspector-assigned references for the adventure UI: hint and pause buttons, hint view,
 * touch receiver, main canvas group, inventory slot views, and the animators and text for notes,
 * invalid drags and slot hints. The SceneRoot generic base pairs it with AdventureUIController.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.IslandUI;
using Alsanor.Adv5.Island;
using Alsanor.Adv5.PennyHunt;

namespace Alsanor.Adv5.Adventure
{
    public class AdventureUIRoot : SceneRoot<AdventureUIRoot, AdventureUIController>
    {
        public HintButtonView HintButtonView;
        public Button PauseButton;
        public HintView HintView;
        public TouchInteractionReceiver TouchInteractionReceiver;
        public CanvasGroup MainCanvasGroup;

        public List<SlotView> SingleSlots;
        public CombinableSlotsView CombinableSlotView;

        public Animator NotesAnimator;
        public TMPro.TextMeshProUGUI NotesText;

        public RectTransform DragNotValidIcon;
        public Animator DragNotValidAnimator;

        public Animator SlotHintAnimator;
        public TMPro.TextMeshProUGUI SlotHintText;

        public FullscreenButtonView FullscreenButtonView;
    }
}
