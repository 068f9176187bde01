/*
 * An achievement with a string id and float progress; IIncrementalAchievement has the same shape
 * with int progress.
 */
namespace Alsanor.Adv5.Services
{
    public interface IAchievement
    {
        string GetId();

        float GetProgress();
    }
}
