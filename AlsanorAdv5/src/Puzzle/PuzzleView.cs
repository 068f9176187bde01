/*
 * Holds inspector-assigned references for the puzzle screen. These cover the canvas and close
 * button, the board and preview area with a piece view, and the completion photo, effect and
 * reward claim controls. They also include a blurred background image with its snapshot settings.
 * The class has no logic of its own, so other code reads these fields.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Puzzle
{
    public class PuzzleView : MonoBehaviour
    {
        [Header("Default")]
        public Canvas Canvas;
        public PuzzleTemplateLibrary TemplateLibrary;
        public TouchInteractionReceiver TouchInteractionReceiver;
        public Transform[] StartPositions;
        public Button CloseButton;

        [Header("Board")]
        public RectTransform PuzzleBoard;
        public RectTransform PuzzlePreviewArea;
        public PuzzlePieceView PuzzlePieceView;

        [Header("Reward")]
        public Image CompletedPhoto;
        public RectTransform PuzzleCompleteEffect;
        public PointerListener PuzzleCompleteListener;
        public Canvas RewardViewCanvas;
        public Button ClaimRewardButton;
        public TextMeshProUGUI ClaimRewardButtonText;

        [Header("Blurred Background")]
        public RawImage BlurredBackground;
        public BlurCameraSnapshotSettings BlurredBackgroundSettings;
    }
}
