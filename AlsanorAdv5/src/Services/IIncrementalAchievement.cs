/*
 * Achievement with int progress, the kind accepted by UpdateIncrementalAchievement in
 * IAchievementService.
 */
namespace Alsanor.Adv5.Services
{
    public interface IIncrementalAchievement
    {
        string GetId();

        int GetProgress();
    }
}
