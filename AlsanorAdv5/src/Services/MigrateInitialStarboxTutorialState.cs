/*
 * Marks the starbox tutorial unseen for players who are either in the seasonal with id "tutorial"
 * or have a non-empty current tutorial step; all other players keep their flag.
 */
using Alsanor.Adv5.Core;

namespace Alsanor.Adv5.Services
{
    public class MigrateInitialStarboxTutorialState : IMigration 
    {
        public void Migrate(GameState gameState)
        {
            SeasonalState seasonalState = gameState.UserState.SeasonalState;
            TutorialState tutorialState = gameState.UserState.Tutorial;

            if(IsValidStateForTutorial(seasonalState, tutorialState))
            {
                gameState.UserState.Tutorial.HasSeenStarboxTutorial = false;
            }
        }

        /// <summary>
        /// Either condition alone is enough, and the seasonal id check is an exact, case-sensitive
        /// string match.
        /// </summary>
        private bool IsValidStateForTutorial(SeasonalState seasonalState, TutorialState tutorialState)
        {
            return seasonalState.Id == "tutorial" || !StringExtension.IsNullOrEmpty(tutorialState.CurrentStep);
        }
    }
}
