/*
 * Incremental achievement that returns SceneStateService.TotalStars directly as its progress on
 * each GetProgress call.
 */
namespace Alsanor.Adv5.Services
{
	public class StarAchievement : IIncrementalAchievement
	{
		[Inject]
		public SceneStateService SceneStateService { get; private set; }

		public string GetId ()
		{
			return string.Empty;
		}

		public int GetProgress ()
		{
			return SceneStateService.TotalStars;
		}
	}
}
