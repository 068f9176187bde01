/*
 * A player as social features see it: social and SbsUserId ids, name and avatar colour, and a
 * picture loaded through an iterator whose cache can be cleared. It also gives the June level,
 * client version, high score per chapter id and scene number, profile and report flags, and a club
 * name that may be absent.
 */
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Coroutines;

namespace Alsanor.Adv5.Services
{
    public interface ISocialUser
    {
        string GetSocialId();

        string GetSbsUserId();

        string GetName();

        Color GetAvatarColor();

        void ClearPictureCache();

        IEnumerator<SocialUserSprite> GetPicture();

        int GetJuneLevel();

        Alsanor.Core.Utilities.SemVersion GetClientVersion();

        long GetHighScore(string chapterId, int sceneNumber);

        bool CanViewProfile();

        bool HasBeenReported();

        OptionalResult<string> GetClubName();
    }
}
