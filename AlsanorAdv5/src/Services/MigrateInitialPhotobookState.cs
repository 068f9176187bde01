/*
 * Starts an untouched photobook at photo id "virginia_1" and marks its tutorial unseen; a
 * photobook with a current photo, a completed photo, a puzzle or a collected card is left alone.
 */
using System.Linq;
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateInitialPhotobookState : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            PhotobookState state = gameState.UserState.PhotobookState;
            if(IsStateEmpty(state))
            {
                state.CurrentPhotoId = "virginia_1";
                gameState.UserState.Tutorial.HasSeenPhotobookTutorial = false;
            }
        }

        /// <summary>
        /// CompletedPhotos and Puzzles must be non-null here, since Enumerable.Any throws on a null
        /// source.
        /// </summary>
        private bool IsStateEmpty(PhotobookState state)
        {
            return StringExtension.IsNullOrEmpty(state.CurrentPhotoId)
                && !state.CompletedPhotos.Any()
                && !state.Puzzles.Any()
                && state.CollectedCards == 0;
        }
    }
}
