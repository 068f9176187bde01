/*
 * Scene root for the puzzle screen, typed by PuzzleRoot and PuzzleController in its SceneRoot
 * base. It only holds inspector-assigned references, grouped by header: the canvas, template
 * library and touch input; the start button; the board and preview area with a piece view; the
 * completion reward; and blur settings for the background.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Puzzle
{
    public class PuzzleRoot : SceneRoot<PuzzleRoot, PuzzleController>
    {
        [Header("Default")]
        public Canvas RootCanvas;
        public PuzzleTemplateLibrary TemplateLibrary;
        public TouchInteractionReceiver TouchInteractionReceiver;
        /// <summary>
        /// One entry per starting spot, in the order assigned in the inspector.
        /// </summary>
        public Transform[] StartPositions;
        public Button CloseButton;
        public GameObject CompleteParticles;

        [Header("StartButton")]
        public TextMeshProUGUI StartPuzzleLabel;
        public Button StartPuzzleButton;
        public Canvas StartPuzzleCanvas;

        [Header("Board")]
        public RectTransform PuzzleBoard;
        public RectTransform PuzzlePreviewArea;
        public PuzzlePieceView PuzzlePieceView;

        [Header("Reward")]
        public Image CompletedPhoto;
        public RectTransform PuzzleCompleteEffect;
        public PointerListener PuzzleCompleteListener;

        [Header("Blurred Background")]
        public BlurCameraSnapshotSettings BlurredBackgroundSettings;
    }
}
