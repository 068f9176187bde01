using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Adv5.Services;
using Alsanor.Coroutines;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Alsanor.Adv5.Puzzle
{
    /// <summary>
    /// The photo puzzle: the photo's template (the library's template with the photo's piece
    /// count) gives the pieces and their places on the board. The start button scatters the
    /// pieces over the start positions; a piece dragged (the pointer's screen points taken onto
    /// the board through the puzzle canvas's camera) and dropped near its place snaps there and
    /// stays. Once every piece is in place the photo is completed in the photobook and the
    /// completed photo shows; a tap on it (or the close button) closes the puzzle.
    /// </summary>
    public class PuzzleController : SceneController<PuzzleController, PuzzleRoot>
    {
        /// <summary>
        /// How near its place (in board units) a dropped piece snaps.
        /// </summary>
        public const float SnapDistance = 40f;

        [Inject] public PhotoConfigService PhotoConfigService { private get; set; }
        [Inject] public PhotobookStateService PhotobookStateService { private get; set; }
        [Inject] public IGameStateService GameStateService { private get; set; }

        private readonly Dictionary<PuzzlePiece, PuzzlePieceView> pieces = new Dictionary<PuzzlePiece, PuzzlePieceView>();
        private readonly HashSet<PuzzlePiece> placedPieces = new HashSet<PuzzlePiece>();
        private PuzzlePiece draggedPiece;
        private Vector2 grabOffset;
        private string photoId;

        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Shows the start screen of the photo's puzzle.
        /// </summary>
        public IEnumerator Init(string photoId)
        {
            this.photoId = photoId;
            return base.Init().ContinueWith(() =>
            {
                SceneRoot.StartPuzzleCanvas.gameObject.SetActive(true);
                SceneRoot.CompleteParticles.SetActive(false);
                SceneRoot.CompletedPhoto.gameObject.SetActive(false);
                SceneRoot.StartPuzzleButton.onClick.AddListener(StartPuzzle);
                SceneRoot.CloseButton.onClick.AddListener(Close);
                SceneRoot.PuzzleCompleteListener.onClick.AddListener(OnCompletedPhotoTapped);
                SceneRoot.TouchInteractionReceiver.OnBeginDragAction.AddListener(OnBeginDrag);
                SceneRoot.TouchInteractionReceiver.OnDragAction.AddListener(OnDrag);
                SceneRoot.TouchInteractionReceiver.OnEndDragAction.AddListener(OnEndDrag);
            });
        }

        /// <summary>
        /// The world position a piece belongs at: its place on the board.
        /// </summary>
        public Vector3 GetPlace(PuzzlePiece piece)
        {
            return SceneRoot.PuzzleBoard.TransformPoint(piece.Position);
        }

        public IEnumerable<PuzzlePiece> Pieces
        {
            get { return pieces.Keys; }
        }

        private void StartPuzzle()
        {
            SceneRoot.StartPuzzleCanvas.gameObject.SetActive(false);
            var template = GetTemplate();
            var index = 0;
            foreach (var piece in template.Pieces)
            {
                var view = Instantiate(SceneRoot.PuzzlePieceView, SceneRoot.PuzzleBoard);
                view.name = "PuzzlePiece_" + piece.Id;
                view.Filter.mesh = piece.CreateMesh();
                view.gameObject.SetActive(true);
                var start = SceneRoot.StartPositions.Length > 0
                    ? SceneRoot.StartPositions[index % SceneRoot.StartPositions.Length].position
                    : SceneRoot.PuzzlePreviewArea.position;
                view.transform.position = start;
                pieces[piece] = view;
                index++;
            }

            SceneRoot.PuzzlePieceView.gameObject.SetActive(false);
        }

        private PuzzleTemplate GetTemplate()
        {
            var pieceCount = PhotoConfigService.GetConfig(photoId).PuzzlePieces;
            return SceneRoot.TemplateLibrary.Templates.First(template => template.PieceCount == pieceCount);
        }

        /// <summary>
        /// Takes the loose piece nearest to where the pointer went down, held where it took it.
        /// </summary>
        private void OnBeginDrag(PointerEventData eventData)
        {
            var pointer = ToBoard(eventData.pressPosition);
            draggedPiece = pieces.Keys
                .Where(piece => !placedPieces.Contains(piece))
                .OrderBy(piece => Vector2.Distance(pieces[piece].transform.localPosition, pointer))
                .FirstOrDefault();
            if (draggedPiece != null)
            {
                grabOffset = (Vector2)pieces[draggedPiece].transform.localPosition - pointer;
            }
        }

        private void OnDrag(PointerEventData eventData)
        {
            if (draggedPiece != null)
            {
                pieces[draggedPiece].transform.localPosition = ToBoard(eventData.position) + grabOffset;
            }
        }

        private void OnEndDrag(PointerEventData eventData)
        {
            if (draggedPiece == null)
            {
                return;
            }

            var view = pieces[draggedPiece];
            if (Vector2.Distance(view.transform.localPosition, draggedPiece.Position) <= SnapDistance)
            {
                view.transform.localPosition = draggedPiece.Position;
                view.Collider.enabled = false;
                placedPieces.Add(draggedPiece);
            }

            draggedPiece = null;
            if (placedPieces.Count == pieces.Count)
            {
                Complete();
            }
        }

        /// <summary>
        /// The screen point on the board, in the board's units, as the puzzle's canvas camera shows it.
        /// </summary>
        private Vector2 ToBoard(Vector2 screenPoint)
        {
            Vector2 local;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(SceneRoot.PuzzleBoard, screenPoint, SceneRoot.Canvas.worldCamera, out local);
            return local;
        }

        private void Complete()
        {
            IsCompleted = true;
            GameStateService.Save(() => PhotobookStateService.CompletePuzzle(photoId));
            SceneRoot.CompleteParticles.SetActive(true);
            SceneRoot.CompletedPhoto.gameObject.SetActive(true);
        }

        private void OnCompletedPhotoTapped(PointerEventData eventData)
        {
            Close();
        }

        private void Close()
        {
            Dispose();
        }

        protected override void RemoveListeners()
        {
            SceneRoot.StartPuzzleButton.onClick.RemoveListener(StartPuzzle);
            SceneRoot.CloseButton.onClick.RemoveListener(Close);
            SceneRoot.PuzzleCompleteListener.onClick.RemoveListener(OnCompletedPhotoTapped);
            SceneRoot.TouchInteractionReceiver.OnBeginDragAction.RemoveListener(OnBeginDrag);
            SceneRoot.TouchInteractionReceiver.OnDragAction.RemoveListener(OnDrag);
            SceneRoot.TouchInteractionReceiver.OnEndDragAction.RemoveListener(OnEndDrag);
            base.RemoveListeners();
        }

        public override void Dispose()
        {
            RemoveListeners();
            base.Dispose();
        }
    }
}
