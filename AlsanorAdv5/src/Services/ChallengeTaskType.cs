namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Task ids that reward controllers progress when they grant their reward.
    /// </summary>
    public static class ChallengeTaskType
    {
        public const int EarnCompasses = ChallengeTaskId.GetCompasses;
        public const int GetCharacterPhotos = ChallengeTaskId.GetCharacterCards;
    }
}
