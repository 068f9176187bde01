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
    /// pieces over the start positions; a piece dragged and dropped near its place snaps there and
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
        /// The board position a piece belongs at.
        /// </summary>
        public Vector3 GetPlace(PuzzlePiece piece)
        {
            return SceneRoot.PuzzleBoard.position + (Vector3)piece.Position;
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
        /// Takes the loose piece nearest to the pointer.
        /// </summary>
        private void OnBeginDrag(PointerEventData eventData)
        {
            draggedPiece = pieces.Keys
                .Where(piece => !placedPieces.Contains(piece))
                .OrderBy(piece => Vector2.Distance(pieces[piece].transform.position, eventData.position))
                .FirstOrDefault();
        }

        private void OnDrag(PointerEventData eventData)
        {
            if (draggedPiece != null)
            {
                pieces[draggedPiece].transform.position += (Vector3)eventData.delta;
            }
        }

        private void OnEndDrag(PointerEventData eventData)
        {
            if (draggedPiece == null)
            {
                return;
            }

            var view = pieces[draggedPiece];
            var place = GetPlace(draggedPiece);
            if (Vector2.Distance(view.transform.position, place) <= SnapDistance)
            {
                view.transform.position = place;
                view.Collider.enabled = false;
                placedPieces.Add(draggedPiece);
            }

            draggedPiece = null;
            if (placedPieces.Count == pieces.Count)
            {
                Complete();
            }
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
