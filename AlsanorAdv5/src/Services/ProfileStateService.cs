using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;
using Alsanor.Services;
using Alsanor.Services.KeyValueStore;
using Newtonsoft.Json;
using UnityEngine;

namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// The players' public profiles (stars, level, accomplishments, player profile) in their SBS
    /// key-value bucket "profil": the player's own is written with each save of the game state,
    /// for the others to read; the others' are loaded in the shape of the server's profile
    /// response.
    /// </summary>
    public class ProfileStateService
    {
        public const string Bucket = "profil";
        public const int FormatVersion = 1;

        private readonly NLog.Log Log = NLog.Log.Logger<ProfileStateService>();

        [Inject]
        public SceneStateService SceneStateService { private get; set; }

        [Inject]
        public FlowerStateService FlowerStateService { private get; set; }

        [Inject]
        public LocalisationService LocalisationService { private get; set; }

        [Inject]
        public ClientConfigService ClientConfigService { private get; set; }

        /// <summary>
        /// Writes the signed-in player's profile from the saved game state, stamped with its
        /// times; false when no one is signed in or the write fails.
        /// </summary>
        public IEnumerator<bool> SaveProfile(GameState gameState)
        {
            if (SBS.Authentication == null || string.IsNullOrEmpty(SBS.Authentication.GetUserContext().user_id))
            {
                return Alsanor.Coroutines.Coroutines.Yield(false);
            }

            var profile = new ProfileState
            {
                LastModified = gameState.MetaState.LastModified,
                UserCreated = gameState.MetaState.UserCreated,
                Stars = SceneStateService.TotalStars,
                JuneLevel = FlowerStateService.GetJuneLevel(),
                Language = LocalisationService.CurrentLanguage.ToIsoCode(),
                Version = ClientConfigService.LocalVersion.ToString(),
                AccomplishmentsState = gameState.UserState.AccomplishmentsState,
                PlayerProfileState = gameState.UserState.PlayerProfileState
            };
            return SBS.KeyValueStore.WriteJsonToBucket(Bucket, JsonUtility.ToJson(profile), FormatVersion, (mine, server) => mine)
                .ContinueWith(result => result.Success)
                .Catch(exception =>
                {
                    Log.Warn("Could not write the player's profile: {0}", exception.Message);
                    return false;
                });
        }

        /// <summary>
        /// One profile per SBS user id that has one; ids without a profile, or whose read fails,
        /// are left out. Facebook ids are matched to players by the server, which the key-value
        /// store does not do, so only SBS ids are read.
        /// </summary>
        public IEnumerator<ProfileStatesResponse.Profile[]> LoadProfiles(string[] facebookIds, string[] sbsUserIds)
        {
            if (facebookIds != null && facebookIds.Length > 0)
            {
                Log.Warn("Profiles are loaded by SBS user id only; {0} Facebook ids ignored", facebookIds.Length);
            }

            var ids = (sbsUserIds ?? new string[0]).Where(id => !string.IsNullOrEmpty(id)).Distinct().ToArray();
            var entries = new Dictionary<string, string>();

            return Alsanor.Coroutines.Coroutines.StartAllAndAwait(ids, id =>
                    SBS.KeyValueStore.ReadFromBucket(Bucket, id)
                        .Catch(exception =>
                        {
                            Log.Warn("Could not read profile of {0}: {1}", id, exception.Message);
                            return new SbsReadResult();
                        })
                        .ContinueWith(result =>
                        {
                            if (!result.IsEmpty())
                            {
                                entries[id] = result.Data.Data;
                            }
                        }))
                .ContinueWith(() => ToProfiles(ids.Where(entries.ContainsKey).Select(id => ToEntry(id, entries[id]))));
        }

        private static string ToEntry(string sbsUserId, string profileJson)
        {
            return "{\"user_id\":" + JsonConvert.ToString(sbsUserId) + ",\"fb_id\":\"\",\"profil\":{\"data\":" + profileJson + "}}";
        }

        private static ProfileStatesResponse.Profile[] ToProfiles(IEnumerable<string> entries)
        {
            var response = JsonUtility.FromJson<ProfileStatesResponse>("{\"profile\":[" + string.Join(",", entries) + "]}");
            return response == null || response.Profiles == null ? new ProfileStatesResponse.Profile[0] : response.Profiles;
        }
    }
}
