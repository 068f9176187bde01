/*
 * Achievement service with Init and a coroutine Authenticate. It updates achievements by type
 * parameter, with separate methods for float- and int-progress kinds, or updates all of them at
 * once.
 */
using System.Collections;

namespace Alsanor.Adv5.Services
{
    public interface IAchievementService
    {
        void Init();

        IEnumerator Authenticate();

        void UpdateAchievement<T>() where T : IAchievement;

        void UpdateIncrementalAchievement<T>() where T : IIncrementalAchievement;

        void UpdateAllAchievements();
    }
}
