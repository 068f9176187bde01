/*
 * Incremental achievement whose progress is the photobook service's CompletedPhotos count, read
 * fresh on each GetProgress call.
 */
namespace Alsanor.Adv5.Services
{
	public class PhotoAchievement : IIncrementalAchievement
	{
		[Inject]
		public PhotobookStateService PhotobookStateService { get; private set; }
	
		public string GetId()
		{
			return string.Empty;
		}

		public int GetProgress ()
		{
			return PhotobookStateService.CompletedPhotos;
		}
	}
}
