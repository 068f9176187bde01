namespace Alsanor.Adv5.Services
{
    /// <summary>
    /// Task id that material rewards progress.
    /// </summary>
    public static class ChallengeType
    {
        public const int MaterialsCollected = ChallengeTaskId.GetMaterials;
    }
}
