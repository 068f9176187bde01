/*
 * Fills in missing player profile data in a fixed order: an APG name generated from the
 * authenticated user id when it is empty, a June name copied from the APG name when it is empty,
 * avatar ids 1 to 10 added to the unlocked list, and the last name change time set to now while it
 * still holds DateTime.MinValue. The APG name has to be set before the June name, since the June
 * name copies it.
 */
using System;
using Alsanor.Adv5.Core;
using static Alsanor.Services.SBS;

namespace Alsanor.Adv5.Services
{
    public class MigratePlayerProfile : IMigration
    {
        /// <summary>
        /// Static, but assigned in the instance constructor, so it stays null until an instance has
        /// been created.
        /// </summary>
        public static int[] UnlockedAvatarIds { get; private set; }

        [Inject] public SocialUserFactory SocialUserFactory { private get; set; }
        [Inject] public IScheduler Scheduler { private get; set; }

        public MigratePlayerProfile()
        {
            UnlockedAvatarIds = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
        }

        public void Migrate(GameState gameState)
        {
            PlayerProfileState profileState = gameState.UserState.PlayerProfileState;
            DefineApgName(profileState);
            SetInitialJuneName(profileState);
            AddUnlockedAvatarIds(profileState);
            SetInitialNameChangeTimeStamp(profileState);
        }

        private void DefineApgName(PlayerProfileState state)
        {
            if (string.IsNullOrEmpty(state.APGName))
            {
                state.APGName = this.SocialUserFactory.GenerateAPGName(Alsanor.Services.SBS.Authentication.GetUserContext().user_id);
            }
        }

        private void SetInitialJuneName(PlayerProfileState state)
        {
            if (string.IsNullOrEmpty(state.JuneName))
            {
                state.JuneName = state.APGName;
            }
        }

        /// <summary>
        /// The Contains check adds each id at most once, so ids already present are not added
        /// again.
        /// </summary>
        private void AddUnlockedAvatarIds(PlayerProfileState state)
        {
            foreach (int unlockedAvatarId in UnlockedAvatarIds)
            {
                if (!state.UnlockedAvatars.Contains(unlockedAvatarId))
                {
                    state.UnlockedAvatars.Add(unlockedAvatarId);
                }
            }
        }

        private void SetInitialNameChangeTimeStamp(PlayerProfileState state)
        {
            if (state.LastNameChange == DateTime.MinValue)
            {
                state.LastNameChange = Scheduler.UtcNow;
            }
        }
    }
}
