using System.Collections;
using Alsanor.Adv5.Services;

namespace Alsanor.Adv5.HiddenObject
{
	/// <summary>
	/// The end-of-round animation of a round that found the scene's clue: the clue's name and
	/// picture.
	/// </summary>
	public class ClueFoundViewController : SceneCompleteSubController
	{
		private ClueFoundView view;

		[Inject]
		public ClueImageService ClueImageService { private get; set; }

		public void Init(ClueFoundView view)
		{
			this.view = view;
			view.TitleText.text = LocalisationService.GetText("ho.endround.clue_found");
			base.Init(view.gameObject, view.AnimationEventDispatcher);
		}

		public override IEnumerator PlayAnimation(int sceneNumber, string clueName)
		{
			view.ClueText.text = LocalisationService.GetText(clueName);
			view.ClueImage.sprite = ClueImageService.GetClue(sceneNumber, clueName);
			return base.PlayAnimation(sceneNumber, clueName);
		}
	}
}
