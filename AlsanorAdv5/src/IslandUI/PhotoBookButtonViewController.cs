/*
 * Drives the photobook button, which is enabled only while the photobook is accessible and opens
 * the photobook from the button's transform on click. Its badge shows 1 until the photobook
 * tutorial has been seen, then the number of unfinished puzzles. Init refreshes once right away.
 */
using Alsanor.Adv5.Island;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.IslandUI
{
	public class PhotoBookButtonViewController : NotificationIslandButtonController
	{
		[Inject]
		public PhotobookStateService PhotoBookStateService{	private get; set;	}
		[Inject]
		public TutorialStateService TutorialStateService{ 	private get; set;	}

		public override void Init(NotificationIslandButtonView view)
		{
			base.Init(view);

			Refresh();
		}

		public override void Refresh()
		{
			SetEnabled(PhotoBookStateService.IsPhotobookAccessable());

			// E.g. tutorial not seen gives 1 regardless of puzzles; seen with 3 unfinished gives
			// 3.
			int value = TutorialStateService.HasSeenPhotobookTutorial() ? PhotoBookStateService.UnfinishedPuzzles : 1;
			notificationController.Display(value, true);
		}

		protected override void OnButtonClicked()
		{
			InjectionService.Inject(new OpenPhotobookCommand(view.ButtonTransform)).Execute();
		}
	}
}
