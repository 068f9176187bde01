using System.Collections.Generic;
using System.Linq;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The photobook over the saved PhotobookState: character cards drop for the current photo;
    /// when its cards are complete the photo becomes a puzzle and the next photo starts; a solved
    /// puzzle becomes a completed photo.
    /// </summary>
    public class PhotobookStateService
    {
        [Inject] public PhotoConfigService PhotoConfigService { private get; set; }

        public PhotobookState State { get; protected set; }

        public void Init(PhotobookState state)
        {
            State = state;
        }

        public int CompletedPhotos
        {
            get { return State.CompletedPhotos.Count; }
        }

        public int UnfinishedPuzzles
        {
            get { return State.Puzzles.Count; }
        }

        /// <summary>
        /// Open once the player has a photo to collect for, a puzzle or a completed photo.
        /// </summary>
        public bool IsPhotobookAccessable()
        {
            return !string.IsNullOrEmpty(State.CurrentPhotoId) || State.Puzzles.Count > 0 || State.CompletedPhotos.Count > 0;
        }

        public OptionalResult<PhotoConfig> GetCurrentPhoto()
        {
            return string.IsNullOrEmpty(State.CurrentPhotoId)
                ? OptionalResult<PhotoConfig>.None
                : OptionalResult.Create(PhotoConfigService.GetConfig(State.CurrentPhotoId));
        }

        /// <summary>
        /// Cards that can still drop for the current photo; 0 without one.
        /// </summary>
        public virtual int GetMaximumDroppingCards()
        {
            var photo = GetCurrentPhoto().ValueOrDefault;
            return photo == null ? 0 : System.Math.Max(0, photo.CardsRequired - State.CollectedCards);
        }

        /// <summary>
        /// Adds a card of the given photo. Cards of another photo than the current one are
        /// ignored. The card that completes the photo turns it into a puzzle and starts the next
        /// photo.
        /// </summary>
        public void IncreaseCards(PhotoConfig photo)
        {
            if (photo == null) return;
            if (string.IsNullOrEmpty(State.CurrentPhotoId))
            {
                State.CurrentPhotoId = photo.PhotoId;
            }

            if (photo.PhotoId != State.CurrentPhotoId) return;

            State.CollectedCards++;
            if (State.CollectedCards >= photo.CardsRequired)
            {
                State.Puzzles.Add(photo.PhotoId);
                State.CollectedCards = 0;
                State.CurrentPhotoId = GetNextPhotoId(photo);
            }
        }

        /// <summary>
        /// A puzzle was solved: its photo is completed.
        /// </summary>
        public void CompletePuzzle(string photoId)
        {
            if (State.Puzzles.Remove(photoId) && !State.CompletedPhotos.Contains(photoId))
            {
                State.CompletedPhotos.Add(photoId);
            }
        }

        public bool IsPhotoCompleted(string photoId)
        {
            return State.CompletedPhotos.Contains(photoId);
        }

        /// <summary>
        /// The next photo of the same character, else the first photo not yet collected.
        /// </summary>
        private string GetNextPhotoId(PhotoConfig finished)
        {
            var candidates = PhotoConfigService.GetConfigsByCharacterId(finished.CharacterId)
                .Concat(PhotoConfigService.FirstPhotos ?? Enumerable.Empty<PhotoConfig>())
                .Concat(PhotoConfigService.OtherPhotos ?? Enumerable.Empty<PhotoConfig>());

            var next = candidates.FirstOrDefault(config => config.PhotoId != finished.PhotoId &&
                                                           !State.Puzzles.Contains(config.PhotoId) &&
                                                           !State.CompletedPhotos.Contains(config.PhotoId));
            return next == null ? null : next.PhotoId;
        }
    }
}
