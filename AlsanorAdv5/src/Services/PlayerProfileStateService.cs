/*
 * Applies profile actions to the PlayerProfileState passed to Init: reports against the local
 * player that can block it, renaming, blocking other users, avatar and picture choices, and the
 * free-name-change check. Limits come from ConstantsConfigService and times from the scheduler.
 * Reports against the local player are counted in a list held by the service itself, not in the
 * state, so they are not part of what the state serializes. The static extensions turn the chosen
 * avatar id into asset bundle names.
 */
namespace Alsanor.Adv5.Services
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Core;
    using Newtonsoft.Json;
    using NLog;

    public static class PlayerProfileStateExtensions
    {
        public static string AssetBundleName(this PlayerProfileState state)
        {
            return string.Format(AssetBundleConstants.PlayerAvatarBundlePathFormat,
                state.AvatarId);
        }
        public static string AssetName(this PlayerProfileState state)
        {
            return string.Format(AssetBundleConstants.PlayerAvatarBundleFormat,
                state.AvatarId);
        }
    }

    [SuppressMessage("ReSharper", "ClassNeverInstantiated.Global")]
    public class PlayerProfileStateService
    {
        private readonly Log Log = Log.Logger<PlayerProfileStateService>();
        private readonly List<string> usersThatReportedUs = new List<string>();

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public ConstantsConfigService ConstantsConfigService { private get; set; }

        public PlayerProfileState State { get; private set; }


        public void Init(PlayerProfileState state)
        {
            State = state;
        }

        /// <summary>
        /// Counts each distinct reporter once. When the count reaches ReportsBeforeBlocking, the
        /// count resets, the name falls back to APGName, and the player is blocked. With a limit of
        /// 3, reports from A, A and B leave the count at 2, and a report from C then blocks.
        /// </summary>
        public void ReportLocalUser(string remoteUserId)
        {
            if (State.IsBlocked)
            {
                Log.Info("Reporting - we were reported... but already blocked!");
                return;
            }

            if (!usersThatReportedUs.Contains(remoteUserId))
            {
                Log.Info("Reporting - we were reported by " + remoteUserId);
                usersThatReportedUs.Add(remoteUserId);
            }

            if (usersThatReportedUs.Count < ConstantsConfigService.PlayerProfileConstantsConfig.ReportsBeforeBlocking)
            {
                Log.Info("Reporting - reported {0} times", usersThatReportedUs.Count);
                return;
            }

            Log.Info("Reporting - we just got blocked! report counts : " + usersThatReportedUs.Count);
            usersThatReportedUs.Clear();
            State.LastNameChange = Scheduler.UtcNow;
            State.JuneName = State.APGName;
            State.IsBlocked = true;
        }

        /// <summary>
        /// Renaming lifts a block and clears pending reports. Each call uses up one name change,
        /// whether or not it is free.
        /// </summary>
        public void ChangeName(string newName)
        {
            usersThatReportedUs.Clear();
            State.NameChangesUsed += 1;
            State.JuneName = newName;
            State.IsBlocked = false;
            State.LastNameChange = Scheduler.UtcNow;
        }

        public void UpdateClubName(string newName)
        {
            State.ClubName = newName;
        }

        /// <summary>
        /// A user already in the list is not added twice. Going over BlockedUsersMax drops the
        /// entry at index 0, keeping the count at that limit.
        /// </summary>
        public void ReportRemoteUser(string remoteUserId)
        {
            if (State.BlockedUsers.Contains(remoteUserId))
            {
                return;
            }

            State.BlockedUsers.Add(remoteUserId);
            if (State.BlockedUsers.Count > ConstantsConfigService.PlayerProfileConstantsConfig.BlockedUsersMax)
            {
                State.BlockedUsers.RemoveAt(0);
            }
        }

        public void UnReportRemoteUser(string remoteUserId)
        {
            State.BlockedUsers.Remove(remoteUserId);
        }

        public bool IsRemoteUserReported(string remoteUserId)
        {
            return State.BlockedUsers.Contains(remoteUserId);
        }

        public int GetReportLocalUserCount()
        {
            return usersThatReportedUs.Count;
        }

        public void SelectAvatar(int avatarId)
        {
            State.AvatarId = avatarId;
        }

        public void ToggleUseFacebookImage(bool useFacebookImage)
        {
            State.UseFacebookImage = useFacebookImage;
        }

        public bool IsLocalUserBlocked()
        {
            return State.IsBlocked;
        }

        public bool HasFreeNameChange()
        {
            return State.NameChangesUsed < ConstantsConfigService.PlayerProfileConstantsConfig.FreeNameChanges;
        }
    }
}
