/*
 * Reports all-or-nothing progress: 0 while the latest chapter number is 1 or lower, and 100 from
 * chapter 2 on.
 */
namespace Alsanor.Adv5.Services
{
	public class ChapterAchievement : IAchievement
	{
		[Inject]
		public SceneStateService SceneStateService { get; private set;}

		public string GetId ()
		{
			return string.Empty;
		}

		public float GetProgress ()
		{
			return SceneStateService.GetLatestChapterNumber () <= 1 ? 0.0f : 100.0f;
		}
	}
}
