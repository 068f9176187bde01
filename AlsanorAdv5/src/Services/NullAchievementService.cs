/*
 * No-op achievement service: every update call does nothing, and Authenticate returns the
 * Coroutines.Empty() enumerator so callers can still yield on it.
 */
using System.Collections;

namespace Alsanor.Adv5.Services
{
	public class NullAchievementService : IAchievementService
	{
		public void Init()
		{
		}

		public IEnumerator Authenticate()
		{
			return Alsanor.Coroutines.Coroutines.Empty();
		}

		public void UpdateAchievement<T>() where T : IAchievement
		{
		}

		public void UpdateIncrementalAchievement<T>() where T : IIncrementalAchievement
		{
		}

		public void UpdateAllAchievements() 
		{
		}
	}
}
