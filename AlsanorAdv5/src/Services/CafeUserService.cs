/*
 * Builds profile lists and single cafe users for the social side of the game. Every lookup goes
 * through LoadProfiles, which drops the signed-in user's own id and any profile without an SBS
 * user id. GetCafeUserProfiles picks its source from the player's club: the club's members when
 * there is a club, otherwise peer-group friends who have no club. GetCafeUser loads one profile
 * and attaches its state to a CafeUser made by the factory.
 */
using System.Collections.Generic;
using System.Linq;
using Alsanor.Adv5.Core;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public class CafeUserService
    {
        [Inject]
        public PeerGroupService PeerGroupService { private get; set; }

        [Inject]
        public ProfileStateService ProfileStateService { private get; set; }

        [Inject]
        public ClubsService ClubsService{ private get; set; }

        [Inject]
        public SocialUserFactory SocialUserFactory{ private get; set; }

        public IEnumerator<OptionalResult<CafeUser>> GetCafeUser(string sbsId)
        {
            return LoadProfiles(new[] {sbsId})
                .ContinueWith<ProfileStatesResponse.Profile[], OptionalResult<CafeUser>>(profiles =>
                {
                    // The lookup yields None unless exactly one non-null profile came back;
                    // passing the signed-in user's own id gives an empty array here, because
                    // LoadProfiles filters it out.
                    if (profiles.Length != 1 || profiles[0] == null)
                    {
                        return Alsanor.Coroutines.Coroutines.Yield(OptionalResult<CafeUser>.None);
                    }

                    return SocialUserFactory.CreateCafeUser(sbsId).ContinueWith<CafeUser, OptionalResult<CafeUser>>(cafeUser =>
                    {
                            // The new user takes its profile state from the loaded profile before
                            // it is wrapped as Some.
                            cafeUser.SetProfileState(profiles[0].ProfileState);
                            return OptionalResult.Some(cafeUser);
                        }
                        );
                });
        }

        public IEnumerator<ProfileStatesResponse.Profile[]> GetCafeUserProfiles()
        {
            return ClubsService.GetPlayersClub().ContinueWith(clubDetail =>
            {
                return clubDetail.HasNothing
                           ? GetPeerGroupUserProfiles(false)
                           : LoadProfiles(clubDetail.Value.MemberIds);
            });
        }

        private IEnumerator<ProfileStatesResponse.Profile[]> GetPeerGroupUserProfiles(bool withClubMembers = false)
        {
            return PeerGroupService.LoadFriends().ContinueWith(peerGroupUsers =>
            {
                return LoadProfiles(peerGroupUsers.Select(u => u.GetSbsUserId())).ContinueWith(peerGroupProfiles =>
                {
                    if (!withClubMembers)
                    {
                        // Keeps only friends whose profile has a null or empty club name, so club
                        // members are left out.
                        return peerGroupProfiles.Where(p => p.ProfileState.PlayerProfileState.ClubName.IsNullOrEmpty()).ToArray();
                    }
                    return peerGroupProfiles;
                });
            });
        }

        private IEnumerator<ProfileStatesResponse.Profile[]> LoadProfiles(IEnumerable<string> sbsIds)
        {
            // Removes the current user's id so no list contains the player; for example ids [a,
            // me, b] become [a, b].
            var ids = sbsIds.Where(id => id != Alsanor.Services.SBS.Authentication.GetUserContext().user_id).ToArray();
            return ProfileStateService.LoadProfiles(null, ids)
                .ContinueWith(profiles => profiles.Where(p => !p.SbsUserId.IsNullOrEmpty()).ToArray());
        }
    }
}
